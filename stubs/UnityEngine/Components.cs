// Stand-in for Unity's rendering, particle, animation, audio, camera and GUIElement components: they hold values; nothing is drawn or played.
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; renderQueue = source.renderQueue; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] Material instance;

		public Material material
		{
			get
			{
				if (instance == null) instance = sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return instance;
			}
			set { instance = sharedMaterial = value; }
		}

		/// <summary>
		/// Only one material is kept in this stub; Unity's renderers hold one per sub-mesh.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.FirstOrDefault(); } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f;
		public Vector3[] positions = new Vector3[0];
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	// Plays for `duration` seconds of game time (for ever when `loop`); playOnAwake starts it on each activation.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop, playOnAwake = true;
		bool playing;
		float started;

		internal override void Turn(bool on) { if (on && playOnAwake) Play(); }

		public bool isPlaying { get { return playing && (loop || Time.time - started < duration); } }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { playing = true; started = Time.time; }
		/// <summary>
		/// withChildren is ignored here: this stub plays this system and every one below it even
		/// when false, while Unity then plays only this one.
		/// </summary>
		public void Play(bool withChildren) { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.Play(); }
		public void Stop() { playing = false; }
		/// <summary>
		/// Like Play above, this stops the children too even when withChildren is false.
		/// </summary>
		public void Stop(bool withChildren) { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.Stop(); }
		/// <summary>
		/// Does nothing in this stub; Unity removes the particles already emitted.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	public class Animation : Behaviour
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool Play() { return playing = true; }
		/// <summary>
		/// The name is ignored, and both Play overloads always return true here; Unity returns
		/// false when no such clip can play.
		/// </summary>
		public bool Play(string animation) { return playing = true; }
		public void Stop() { playing = false; }
		public void Stop(string name) { playing = false; }
	}

	public class AudioClip : Object
	{
		public int samples = 44100, frequency = 44100, channels = 1;
		public float length { get { return (float)samples / frequency; } }
	}

	// Plays its clip for the clip's length of game time (for ever when `loop`).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		bool playing;
		float started;

		internal override void Turn(bool on) { if (on && playOnAwake && clip != null) Play(); }
		float Elapsed { get { return Time.time - started; } }
		public bool isPlaying { get { return playing && (loop || clip == null || Elapsed < clip.length); } }
		public int timeSamples
		{
			get { return clip == null || !isPlaying ? 0 : (int)(Elapsed * clip.frequency) % System.Math.Max(1, clip.samples); }
			set { if (clip != null) started = Time.time - (float)value / clip.frequency; }
		}
		public float time { get { return timeSamples / (float)(clip != null ? clip.frequency : 44100); } }

		public void Play() { playing = true; started = Time.time; }
		public void PlayDelayed(float delay) { playing = true; started = Time.time + delay; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Both PlayOneShot overloads do nothing in this stub, so isPlaying and timeSamples stay as
		/// they were; Unity plays the clip once over whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public bool orthographic;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				return Player.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return GetScreenRect(null); }

		public virtual Rect GetScreenRect(Camera camera)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w / 2, p.y * h - s.y * h / 2, s.x * w, s.y * h);
		}

		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return enabled && GetScreenRect(camera).Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Color color = Color.gray;
		public Rect pixelInset;
		public Texture texture;

		public override Rect GetScreenRect(Camera camera)
		{
			Rect r = base.GetScreenRect(camera);
			return new Rect(r.x + pixelInset.x, r.y + pixelInset.y, r.width + pixelInset.width, r.height + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Vector2 pixelOffset;
		public int fontSize;
		public Color color = Color.white;
		[System.NonSerialized] Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class GUILayer : Behaviour { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}
}
