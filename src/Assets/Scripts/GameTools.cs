/*
 * NGUI helpers: one scrolls a clipped panel so a child sits at its centre, and the others resize
 * sprites to keep their atlas aspect ratio within height or width limits.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class GameTools
{

	public GameTools ()
	{

	}

	/// <summary>
	/// Moves the Target GameObject to Center of Screen.
	/// </summary>
	/// <param name="go">Go.</param>
	public static void MoveToCenter (GameObject go)
	{
		// Only panels with clipping are moved. The target is the negated child position in panel
		// space; an axis the scroll view cannot move keeps its current position, and SpringPanel
		// then animates to the target.
		UIPanel p = NGUITools.FindInParents<UIPanel> (go);
		if (p != null && p.clipping != UIDrawCall.Clipping.None) {
			UIScrollView sv = p.GetComponent<UIScrollView> ();
			Vector3 pos = -p.cachedTransform.InverseTransformPoint (go.transform.position);
			if (!sv.canMoveHorizontally)
				pos.x = p.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically)
				pos.y = p.cachedTransform.localPosition.y;
			
			SpringPanel.Begin (p.cachedGameObject, pos, 6f);
		}

	}

	public static void SpriteFitHeight (UISprite sp, float fitHeight)
	{
		UISpriteData data = sp.GetAtlasSprite ();
		if (data == null) {
			Debug.LogError (sp.spriteName);
			return;
		}
		float width, height;
		// Keeps the atlas aspect ratio: a 200×100 sprite fitted to height 50 becomes 100×50.
		width = fitHeight / data.height * data.width;	
		height = fitHeight;
		sp.SetDimensions ((int)width, (int)height);

	}

	public static void AdjustSprite (UISprite sp, float maxH = 800f)
	{
		UISpriteData data = sp.GetAtlasSprite ();
		if (data == null) {
			Debug.LogError (sp.spriteName);
			return;
		}
		float width = data.width, height = data.height;
		// Only shrinks: a 400×1600 sprite with maxH 800 becomes 200×800, while a shorter sprite
		// keeps its size.
		if (height > maxH) {
			width /= (height / maxH);
			height = maxH;
		}
		sp.SetDimensions ((int)width, (int)height);
	}

	public static void AdjustSprite (UISprite sp, float maxH, float maxW)
	{
		UISpriteData data = sp.GetAtlasSprite ();
		if (data == null) {
			Debug.LogError (sp.spriteName);
			return;
		}
		float width = data.width, height = data.height;
		// Sprites wider than the box's aspect ratio are limited by width, others by height: a
		// 1000×500 sprite in maxW 400, maxH 800 becomes 400×200. Sizes are truncated to int.
		if (width / height > maxW/maxH) {
						if (width > maxW) {
								height /= (width / maxW);
			width = maxW;
						}
				} 
		else {
				if (height > maxH) {
								width /= (height / maxH);
								height = maxH;
				}
		}
		sp.SetDimensions ((int)width, (int)height);
	}
}
