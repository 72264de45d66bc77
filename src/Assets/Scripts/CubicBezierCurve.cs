using UnityEngine;

public class CubicBezierCurve {
	public Vector2 p0 = new Vector2 ();
	public Vector2 p1 = new Vector2 ();
	public Vector2 p2 = new Vector2 ();
	public Vector2 p3 = new Vector2 ();
	//four control points
	
	//final position
	public void Interpolate (float t, out Vector2 point) {
		float tt0 = (t*t);
		float ttt0 = (tt0 * t);
		float u0 = (1.0f - t);
		float uu = (u0 * u0);
		float uuu = (uu * u0);

		point = (p0 * uuu);
		point += (3.0f * p1 * uu * t);	
		point += (3.0f * p2 * u0 * tt0);
		point += (p3 * ttt0);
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
			float t = (float)i / (linePointNum - 1);
			Interpolate(t, out point);
			lineRender.SetPosition(i, new Vector3 (point.x, 0.5f, point.y));
		}
	}
}
