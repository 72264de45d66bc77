/*
 * On start, writes the device's processor count, memory, graphics memory, fill rate, shader level
 * and its render texture and image effect support into a label, one item per line.
 */
using UnityEngine;

public class TestSystemInfo : MonoBehaviour
{
	public UILabel label;
	
	void Start ()
	{
		label.text = "PCount   :" + SystemInfo.processorCount + 
											"\nMemory : " + SystemInfo.systemMemorySize  +
											"\ng   Size : " + SystemInfo.graphicsMemorySize + 
											"\nPixelrate : " + SystemInfo.graphicsPixelFillrate +
											"\nShaderLv: " + SystemInfo.graphicsShaderLevel +
											"\n RenderTextures: " + SystemInfo.supportsRenderTextures +
											"\n ImageEffects: " + SystemInfo.supportsImageEffects;
	}
	
}
