using UnityEngine;

// A 2D particle effect on the UI (ShowBroken's bleeding, the lucky wheel's smoke): it plays while enabled; the art is absent, so it has no body.
public class Particle2D : MonoBehaviour
{
}
