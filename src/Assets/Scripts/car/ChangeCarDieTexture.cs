// Burns the car's body when it dies (its renderers' material colour goes dark) and gives its colours back on respawn.
using UnityEngine;

public class ChangeCarDieTexture : MonoBehaviour
{
	public Color dieColor = new Color(0.15f, 0.15f, 0.15f, 1);

	private Renderer[] renderers;
	private Color[] colors;

	public void CarDie () {
		if (colors != null) return;
		renderers = GetComponentsInChildren<Renderer>();
		colors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++) {
			colors[i] = renderers[i].material.color;
			renderers[i].material.color = dieColor;
		}
	}

	public void CarRespawn () {
		if (colors == null) return;
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.color = colors[i];
		}
		colors = null;
	}
}
