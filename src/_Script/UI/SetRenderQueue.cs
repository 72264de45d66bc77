/*
 * Sets this renderer's material render queue to renderQueueV once, at start.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{

    public int renderQueueV = 3100;
	void Start ()
    {
        renderer.material.renderQueue = renderQueueV;
	}

}
