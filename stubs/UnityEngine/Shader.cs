// Stand-in for Unity's UnityEngine.Shader: holds the global LOD the game sets.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}
}
