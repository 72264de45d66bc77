// Paints the car's body: the colour of its renderers' materials (a story chapter's colour, CarManager.LoadCars).
using UnityEngine;

public class SetCarColor : MonoBehaviour
{
	public void SetColor (float r, float g, float b) {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.color = new Color(r, g, b, 1);
		}
	}
}
