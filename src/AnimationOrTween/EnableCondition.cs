namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the animation is triggered while disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so it is the default value of this enum.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
