namespace AnimationOrTween
{
	/// <summary>
	/// What events will trigger the animation to happen.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values follow declaration order from zero, so inserting or reordering an entry renumbers
		/// every later one.
		/// </summary>
		OnClick,			// NGUI only
		OnHover,			// NGUI only
		OnPress,			// NGUI only
		OnHoverTrue,		// NGUI only
		OnHoverFalse,		// NGUI only
		OnPressTrue,		// NGUI only
		OnPressFalse,		// NGUI only
		OnActivate,			// NGUI only
		OnActivateTrue,		// NGUI only
		OnActivateFalse,	// NGUI only
		OnDoubleClick,		// NGUI only

		OnSelect,			// NGUI v2.5 and up
		OnSelectTrue,		// NGUI v2.5 and up
		OnSelectFalse,		// NGUI v2.5 and up
	}
}
