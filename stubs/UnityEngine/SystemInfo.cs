// Stand-in for Unity's UnityEngine.SystemInfo: fixed values of a mid-range phone.
namespace UnityEngine
{
	public static class SystemInfo
	{
		/// <summary>
		/// Unity reads these from the device; here they never change.
		/// </summary>
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsPixelFillrate { get { return 2000; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int processorCount { get { return 4; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static int systemMemorySize { get { return 2048; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }
	}
}
