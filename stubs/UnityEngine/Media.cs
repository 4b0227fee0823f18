// Stand-in for the Unity engine (not Unity): sound, materials, textures, animations and particles.
// Nothing is heard or drawn: each keeps the state it is given, textures keep their pixels.
using System.Collections;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity media types by keeping the state they are given: playback is timed by the
	/// clip's length, materials hold named textures and floats, and textures are pixel arrays.
	/// Blit, DrawTexture and ReadPixels copy these arrays between textures, and GL's matrix maps
	/// DrawTexture's rects onto the target.
	/// </summary>
	public class AudioClip : Object {
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Play makes isPlaying true for the clip's length (a clip of no length, one frame).</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f, volume = 1f;
		public bool playOnAwake = true;
		float end = -1f;
		int frame = -1;

		public bool isPlaying { get { return frame == Time.frameCount || Time.realtimeSinceStartup < end; } }

		public void Play () { PlayDelayed(0f); }

		public void PlayDelayed (float delay) {
			frame = Time.frameCount;
			end = Time.realtimeSinceStartup + delay + (clip != null ? clip.length : 0f);
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
		public static bool pause;
	}

	public class Shader : Object {
		static List<Shader> made = new List<Shader>();
		/// <summary>A shader the host makes, which Find then finds.</summary>
		public Shader (string name) { this.name = name; made.Add(this); }
		/// <summary>
		/// Finds only shaders built with this constructor, whereas Unity's Shader.Find looks up the
		/// project's shaders and Unity gives Shader no public constructor.
		/// </summary>
		public static Shader Find (string name) { return made.FirstOrDefault(s => s.name == name); }
	}

	public class Material : Object {
		public Shader shader;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material (Shader shader) { this.shader = shader; }

		public Material (Material source) {
			shader = source.shader;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture (string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture (string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat (string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat (string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool instanced;

		/// <summary>The renderer's own copy of the shared material, made on first use.</summary>
		public Material material {
			get {
				if (!instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
		}
	}

	/// <summary>Pixels, row by row from the bottom left; coordinates out of range wrap (Repeat).</summary>
	public class Texture : Object {
		public int width { get; private set; }
		public int height { get; private set; }
		internal Color[] pixels;

		protected Texture (int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		internal int Index (int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		internal Color Sample (float u, float v) { return pixels[Index((int)(u * width), (int)(v * height))]; }
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) : base(width, height) {}

		public void SetPixel (int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color GetPixel (int x, int y) { return pixels[Index(x, y)]; }
		public Color32[] GetPixels32 () { return pixels.Select(c => (Color32)c).ToArray(); }
		public void SetPixels32 (Color32[] colors) { pixels = colors.Select(c => (Color)c).ToArray(); }
		/// <summary>
		/// Does nothing here, because the pixels are read straight from the array; in Unity, Apply
		/// uploads SetPixel changes to the GPU.
		/// </summary>
		public void Apply () {}

		/// <summary>Copies pixels of RenderTexture.active from source to (destX, destY).</summary>
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps = true) {
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, from.pixels[from.Index((int)source.x + x, (int)source.y + y)]);
		}
	}

	public enum RenderTextureFormat { ARGB32 }

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture (int width, int height, int depth) : base(width, height) {}
		public static RenderTexture GetTemporary (int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer); }
		/// <summary>
		/// Empty: nothing is pooled here, and GetTemporary always makes a new texture, whereas
		/// Unity reuses released temporaries.
		/// </summary>
		public static void ReleaseTemporary (RenderTexture temp) {}
	}

	public static class Graphics {
		public static void Blit (Texture source, RenderTexture dest) {
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
					dest.pixels[y * dest.width + x] = source.Sample((x + 0.5f) / dest.width, (y + 0.5f) / dest.height);
		}

		/// <summary>Draws the texture scaled into the rect, given in GL's matrix, of RenderTexture.active, blending by alpha.</summary>
		public static void DrawTexture (Rect rect, Texture texture) {
			RenderTexture dest = RenderTexture.active;
			Rect m = GL.matrix;
			Rect screenRect = new Rect((rect.x - m.x) * dest.width / m.width, (rect.y - m.y) * dest.height / m.height, rect.width * dest.width / m.width, rect.height * dest.height / m.height);
			for (int y = System.Math.Max(0, (int)screenRect.y); y < System.Math.Min(dest.height, (int)(screenRect.y + screenRect.height)); y++)
				for (int x = System.Math.Max(0, (int)screenRect.x); x < System.Math.Min(dest.width, (int)(screenRect.x + screenRect.width)); x++) {
					Color c = texture.Sample((x - screenRect.x) / screenRect.width, (y - screenRect.y) / screenRect.height);
					int i = y * dest.width + x;
					dest.pixels[i] = Color.Lerp(dest.pixels[i], new Color(c.r, c.g, c.b, 1f), c.a);
				}
		}
	}

	/// <summary>The matrix that DrawTexture's rects are in, as left, bottom, width and height: unless a pixel matrix is loaded, -1 to 1 across the target.</summary>
	public static class GL {
		internal static Rect matrix = new Rect(-1f, -1f, 2f, 2f);
		static Stack<Rect> saved = new Stack<Rect>();
		public static void PushMatrix () { saved.Push(matrix); }
		public static void PopMatrix () { matrix = saved.Pop(); }
		public static void LoadPixelMatrix (float left, float right, float bottom, float top) { matrix = new Rect(left, bottom, right - left, top - bottom); }
	}

	public class AnimationClip : Object {
		public AnimationClip (string name) { this.name = name; }
	}

	public class AnimationState {
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool isPlaying;

		/// <summary>
		/// newName is ignored, so states can't be looked up by name as they can in Unity.
		/// </summary>
		public void AddClip (AnimationClip clip, string newName) { states.Add(new AnimationState { clip = clip }); }
		public int GetClipCount () { return states.Count; }
		public bool Play () { isPlaying = clip != null; return isPlaying; }
		public IEnumerator GetEnumerator () { return states.GetEnumerator(); }
	}

	public class Animator : Behaviour {
		/// <summary>The last trigger set.</summary>
		public string trigger;
		public void SetTrigger (string name) { trigger = name; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class TextAsset : Object {
		public string text { get; private set; }
		public TextAsset (string text) { this.text = text; }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos {
		public static Color color;
		public static void DrawWireSphere (Vector3 center, float radius) {}
	}
}
