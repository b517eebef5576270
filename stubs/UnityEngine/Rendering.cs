// Stand-in for Unity's rendering, animation and audio types (headless engine replacement): nothing is
// drawn or played; each type keeps the state its callers read, cameras cast screen rays, IMGUI calls
// are recorded per frame and played sounds are reported by clip name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine.Headless
{
	/// <summary>One IMGUI draw of this frame: a texture or a label, with the GUI colour it used.</summary>
	public struct GuiCall
	{
		public Rect position;
		public Texture texture;
		public string text;
		public Color color;
	}
}

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public int cullingMask { get; set; } = -1;
		/// <summary>
		/// Read-only here and always the screen's width over height, unlike Unity, where aspect can
		/// also be set to override the screen ratio.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get { return Engine.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		/// <summary>Camera-space point for a screen point at depth z in front of the camera.</summary>
		Vector3 ViewPoint(Vector3 screen, float z)
		{
			float nx = 2f * screen.x / Screen.width - 1f, ny = 2f * screen.y / Screen.height - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * t * aspect * z, ny * t * z, z);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 near = transform.position + transform.rotation * ViewPoint(pos, nearClipPlane);
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}

		/// <summary>Screen pixels of a world point, z its depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float sx = orthographic ? orthographicSize * aspect : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * aspect;
			float sy = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((v.x / sx + 1f) * 0.5f * Screen.width, (v.y / sy + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// An unknown name creates and caches a new shader under that name, so this never gives
			// null, unlike Unity, which gives null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? string.Empty : shader.name; }
		public Material(Material source) { CopyFrom(source); }

		void CopyFrom(Material m)
		{
			name = m.name;
			shader = m.shader;
			mainTexture = m.mainTexture;
			colors = new Dictionary<string, Color>(m.colors);
			offsets = new Dictionary<string, Vector2>(m.offsets);
		}

		internal override Object CloneAsset()
		{
			Material copy = new Material(this);
			copy.name = name + "(Clone)";
			return copy;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool instanced;

		public bool enabled { get; set; } = true;

		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }

		/// <summary>As in Unity, the first read gives this renderer its own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					mats = mats.Select(m => m == null ? null : (Material)m.CloneAsset()).ToArray();
					instanced = true;
				}
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); instanced = true; }
		}

		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		/// <summary>
		/// With no mesh set, a new empty one is made and kept, as in Unity, but a mesh that was set
		/// comes back as the same object, whereas Unity hands out a copy of it on first access.
		/// </summary>
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The format and mip chain arguments are dropped here, unlike Unity, whose texture keeps
		/// the format it was created with.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Nothing reads pixels headless, so writes and screen reads (of a blank screen) keep none.</summary>
		public void SetPixel(int x, int y, Color color) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		/// <summary>A texture sized from a PNG or JPEG header; other data gives Unity's 8x8 placeholder.</summary>
		internal static Texture2D FromImage(byte[] b)
		{
			int w = 8, h = 8;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
			}
			else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				for (int i = 2; i + 8 < b.Length; )
				{
					if (b[i] != 0xFF) { i++; continue; }
					int marker = b[i + 1];
					if (marker == 0xC0 || marker == 0xC2)
					{
						h = (b[i + 5] << 8) | b[i + 6];
						w = (b[i + 7] << 8) | b[i + 8];
						break;
					}
					i += 2 + ((b[i + 2] << 8) | b[i + 3]);
				}
			}
			return new Texture2D(w, h, TextureFormat.RGBA32, false);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot arguments are ignored, so the sprite keeps only its texture and
			// name, unlike Unity, where a sprite holds its rect and pivot.
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class ParticleSystem : Component
	{
		bool particles;
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; particles = true; }
		/// <summary>Stopping lets the emitted particles live on until Clear.</summary>
		public void Stop() { isPlaying = false; }
		public void Clear() { particles = false; }
		public bool IsAlive() { return isPlaying || particles; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip current;
		float startTime;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		/// <summary>True while the last clip started has not run its length.</summary>
		public bool isPlaying { get { return current != null && Time.time - startTime < current.length; } }

		/// <summary>
		/// The fade length is ignored and the clip starts at once, unlike Unity, which blends into
		/// it over that time; a name that was never added leaves the current clip as it is.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			if (!clips.TryGetValue(animation, out AnimationClip clip)) return;
			current = clip;
			startTime = Time.time;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		/// <summary>
		/// Both calls do nothing here, so no state changes or transitions happen, unlike Unity,
		/// where they start the named state on the given layer.
		/// </summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		/// <summary>A clip named after its file, its length read from a WAV header when there is one.</summary>
		internal static AudioClip FromSound(string name, byte[] b)
		{
			AudioClip clip = new AudioClip { name = name };
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data" && byteRate > 0) { clip.length = (float)size / byteRate; break; }
				i += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		float startTime;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return playing && (loop || clip == null || clip.length <= 0 || Time.time - startTime < clip.length); } }

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Engine.Report("sound", clip == null ? "(none)" : clip.name);
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Engine.Report("sound", clip == null ? "(none)" : clip.name);
		}
	}

	public class Canvas : Behaviour { }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		internal static readonly List<GuiCall> calls = new List<GuiCall>();
		/// <summary>What OnGUI drew this frame (read by the host).</summary>
		public static IReadOnlyList<GuiCall> Drawn { get { return calls; } }

		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		public static void DrawTexture(Rect position, Texture image)
		{
			calls.Add(new GuiCall { position = position, texture = image, color = color });
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			calls.Add(new GuiCall { position = position, text = text, color = style.normal.textColor });
		}
	}
}
