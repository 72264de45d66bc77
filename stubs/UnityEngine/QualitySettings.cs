// Stand-in for Unity's UnityEngine.QualitySettings: holds the values the game sets.
namespace UnityEngine
{
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
		public static int masterTextureLimit { get; set; }
	}
}
