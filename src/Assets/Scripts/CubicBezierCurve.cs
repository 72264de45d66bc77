/*
 * Evaluates a cubic Bézier curve defined by four 2D control points and draws it as a LineRenderer
 * polyline.
 */
using UnityEngine;

public class CubicBezierCurve {
	public Vector2 p0 = new Vector2 ();
	public Vector2 p1 = new Vector2 ();
	public Vector2 p2 = new Vector2 ();
	public Vector2 p3 = new Vector2 ();
	//four control points
	
	//final position
	public void Interpolate (float t, out Vector2 point) {
		// Bernstein form: t = 0 gives p0, t = 1 gives p3, and t = 0.5 weights the four points
		// 0.125, 0.375, 0.375 and 0.125.
		float tt = (t*t);
		float ttt = (tt * t);
		float u = (1.0f - t);
		float uu = (u * u);
		float uuu = (uu * u);

		point = (p0 * uuu);
		point += (3.0f * p1 * uu * t);	
		point += (3.0f * p2 * u * tt);
		point += (p3 * ttt);
	}	

	public void DrawCurve(LineRenderer lineRender)
	{
		if (lineRender == null)
						return;
		
		Vector2 point;
		int linePointNum = 100;

		lineRender.SetWidth (0.2f, 0.2f);
		lineRender.SetVertexCount(linePointNum);
		for(int i = 0; i < linePointNum; i ++)
		{
			// Dividing by 99 makes the first sample t = 0 and the last t = 1; the curve's y
			// becomes world z at height 0.5.
			float t = (float)i / (linePointNum - 1);
			Interpolate(t, out point);
			lineRender.SetPosition(i, new Vector3 (point.x, 0.5f, point.y));
		}
	}
}
