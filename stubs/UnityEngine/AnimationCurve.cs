// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: Evaluate interpolates linearly between keys.
namespace UnityEngine
{
	public struct Keyframe
	{
		/// <summary>
		/// The tangents are stored, but Evaluate in this stub never reads them; Unity shapes the
		/// curve between keys with them.
		/// </summary>
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		Keyframe[] curveKeys;

		public AnimationCurve() { keys = null; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])curveKeys.Clone(); }
			set { curveKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); System.Array.Sort(curveKeys, (p, q) => p.time.CompareTo(q.time)); }
		}

		public int length { get { return curveKeys.Length; } }

		public float Evaluate(float time)
		{
			int n = curveKeys.Length;
			if (n == 0) return 0f;
			if (time <= curveKeys[0].time) return curveKeys[0].value;
			if (time >= curveKeys[n - 1].time) return curveKeys[n - 1].value;
			int i = 1;
			while (curveKeys[i].time < time) i++;
			Keyframe a = curveKeys[i - 1], b = curveKeys[i];
			float span = b.time - a.time;
			return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
		}
	}
}
