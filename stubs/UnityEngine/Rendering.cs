// Stand-in for the Unity engine's rendering, animation and audio: nothing is drawn and no sound is
// made. Components keep their settings; Texture2D keeps real pixels, and reading the screen reads a
// blank (black) screen. EncodeToPNG hands on to SixLabors.ImageSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Vector2 mainTextureOffset;
		Dictionary<string, float> Floats = new Dictionary<string, float>();
		Dictionary<string, Color> Colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : string.Empty; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			Floats = new Dictionary<string, float>(source.Floats);
			Colors = new Dictionary<string, Color>(source.Colors);
		}

		public void SetFloat(string property, float value) => Floats[property] = value;
		public float GetFloat(string property) => Floats.TryGetValue(property, out var f) ? f : 0;
		public void SetColor(string property, Color value) => Colors[property] = value;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] Shared = new Material[0];
		bool IsInstanced;

		public Material[] sharedMaterials
		{
			get => (Material[])Shared.Clone();
			set { Shared = (Material[])value.Clone(); IsInstanced = false; }
		}

		public Material sharedMaterial
		{
			get => Shared.Length > 0 ? Shared[0] : null;
			set { if (Shared.Length == 0) Shared = new Material[1]; Shared[0] = value; IsInstanced = false; }
		}

		/// <summary>The renderer's own copies of its materials, made on first use, as in the engine.</summary>
		public Material[] materials
		{
			get
			{
				if (!IsInstanced)
				{
					Shared = Shared.Select(m => m ? new Material(m) { name = m.name + " (Instance)" } : m).ToArray();
					IsInstanced = true;
				}
				return (Material[])Shared.Clone();
			}
			set { Shared = (Material[])value.Clone(); IsInstanced = true; }
		}

		public Material material
		{
			get => materials.FirstOrDefault();
			set => sharedMaterial = value;
		}

		internal override void OnCloned() => IsInstanced = false;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5;
		public float startWidth = 1;
		public float endWidth = 1;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public enum TextureFormat { ARGB32, RGB24, RGBA32 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		Color[] Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) => Reinitialize(width, height);

		public bool Reinitialize(int width, int height)
		{
			this.width = width;
			this.height = height;
			Pixels = new Color[width * height];
			return true;
		}

		public Color[] GetPixels() => (Color[])Pixels.Clone();

		public void SetPixels(Color[] colors) => Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));

		/// <summary>Outside the texture the nearest edge pixel answers, as with clamped textures.</summary>
		public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				Pixels[y * width + x] = color;
		}

		public void Apply() { }

		/// <summary>Copies from the screen, which is blank, so the area becomes opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		/// <summary>Row 0 is the bottom of the texture and the top of the PNG.</summary>
		public byte[] EncodeToPNG()
		{
			using var image = new Image<Rgba32>(width, height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = Pixels[y * width + x];
					image[x, height - 1 - y] = new Rgba32(Mathf.Clamp(c.r, 0, 1), Mathf.Clamp(c.g, 0, 1), Mathf.Clamp(c.b, 0, 1), Mathf.Clamp(c.a, 0, 1));
				}
			using var stream = new MemoryStream();
			image.SaveAsPng(stream);
			return stream.ToArray();
		}
	}

	public struct AnimatorStateInfo
	{
		internal string Name;
		public bool IsName(string name) => Name == name;
	}

	/// <summary>Keeps its parameters; with no clips it rests in the state named StateName.</summary>
	public class Animator : Behaviour
	{
		public string StateName = string.Empty;
		Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => Parameters[name] = value;
		public bool GetBool(string name) => Parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetTrigger(string name) => Parameters[name] = true;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { Name = StateName };
		internal override void OnCloned() => Parameters = new Dictionary<string, object>(Parameters);
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Makes no sound; it counts as playing for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		float PlayingUntil = -1;

		public bool isPlaying => Time.time < PlayingUntil;
		public void Play() => PlayingUntil = Time.time + (clip ? clip.length : 0);
		public void PlayOneShot(AudioClip shot) => PlayingUntil = Mathf.Max(PlayingUntil, Time.time + (shot ? shot.length : 0));
		public void Stop() => PlayingUntil = -1;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}
}
