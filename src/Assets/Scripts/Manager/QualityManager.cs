/*
 * Lazily picks a rendering quality tier from the device's system memory on the first read of
 * CurrentQuality and applies the matching shader LOD, texture limit, antialiasing and bone-weight
 * settings. The GPU-memory and screen-width checks are separate helpers. DetectScreenQuality
 * changes the tier without applying settings, and if it runs before the first read, that read
 * overwrites its result.
 */
using UnityEngine;


public class QualityManager{
	
	public static bool hasInit;
	
	private static Quality currentQuality = Quality.Low;

	public static Quality CurrentQuality{
		get{
			if(!hasInit){
				DetectQuality ();
				SetQuality();
			}
			return currentQuality;
		}
	}
	
	
	static void SetQuality(){
				switch (currentQuality) {
					case Quality.Low:
						Shader.globalMaximumLOD  = 201;
						QualitySettings.masterTextureLimit = 1;
						QualitySettings.antiAliasing = 1;
						QualitySettings.blendWeights = BlendWeights.OneBone;
						break;
				case Quality.Medium:
					Shader.globalMaximumLOD = 301;
					QualitySettings.masterTextureLimit = 0;
					QualitySettings.antiAliasing = 2;
					QualitySettings.blendWeights = BlendWeights.TwoBones;
						break;
				case Quality.High:
					Shader.globalMaximumLOD  = 401;
					QualitySettings.masterTextureLimit = 0;
						QualitySettings.blendWeights = BlendWeights.TwoBones;
					QualitySettings.antiAliasing = 2;
						break;	
					default:
						break;
					}
	}
	
	static void DetectQuality () {
		hasInit = true;
			
		currentQuality = GetMemoryQuality();
	}
	
	
	public static Quality GetMemoryQuality(){
		int memSize = SystemInfo.systemMemorySize;
		
		// Under 500 MB of system memory is Low, under 900 MB is Medium and the rest is High. For
		// example, 768 gives Medium.
		if(memSize < 500){
			return Quality.Low;
		}else if(memSize < 900){
			return Quality.Medium;
		}else{
			return Quality.High;
		}
	}
	
	public static Quality GetGMemoryQuality(){
		int gmemSize = SystemInfo.graphicsMemorySize;
		
		if(gmemSize < 130){
			return Quality.Low;
		}else if(gmemSize < 300){
			return Quality.Medium;
		}else{
			return Quality.High;
		}
	}
	
	public static void DetectScreenQuality(){
		if(Screen.width < 800){
			currentQuality = Quality.Low;
		}else if(Screen.width < 1000){
			currentQuality = Quality.Medium;
		}else{
			currentQuality = Quality.High;
		}
	}
}
