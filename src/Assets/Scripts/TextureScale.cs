/*
 * On wake, calls GlobalDefine.init() and then scales this GUITexture's pixel inset position and
 * size by GlobalDefine.MinScale, e.g. a width of 100 at scale 0.5 becomes 50.
 */
using UnityEngine;

public class TextureScale : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		#region 改变图片缩放
		GlobalDefine.init ();
		Rect rect;
		rect = new Rect ();
		GUITexture t = guiTexture;
		rect.x = GlobalDefine.MinScale * t.pixelInset.x;//得到图片显示的坐标
		rect.y = GlobalDefine.MinScale * t.pixelInset.y;
		rect.width = GlobalDefine.MinScale * t.pixelInset.width;//得到图片的大小
		rect.height = GlobalDefine.MinScale * t.pixelInset.height;
		t.pixelInset = rect;
		#endregion
	}
}
