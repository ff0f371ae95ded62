// Stand-in for Unity 4's scene components (UnityEngine): Renderer, Collider, Material, Texture2D, Camera, Physics,
// Animation, AudioSource and TextMesh. There is no renderer: pixels read from the screen are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps scene components as plain fields and dictionaries, with no drawing, sound or
	/// animation, and answers bounds and raycasts from each transform's unit cube.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }

		// the unit cube of the transform
		public Bounds bounds { get { return transform.box; } }

		internal override Component CloneFor(GameObject owner)
		{
			Renderer copy = (Renderer)base.CloneFor(owner);
			copy.shared = new Material(material);
			return copy;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return transform.box; } }
	}

	public class Material
	{
		readonly Dictionary<string, object> properties;

		public Material() { properties = new Dictionary<string, object>(); }
		public Material(Material source) { properties = new Dictionary<string, object>(source.properties); }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string name) { object v; return properties.TryGetValue(name, out v) ? (T)v : default(T); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return properties.ContainsKey(name) ? Get<Color>(name) : new Color(1, 1, 1); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// RGBA pixels, bottom row first as in Unity
	public class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try {
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch(Exception) {
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = Flip(image.Data);
			return true;
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Flip(pixels), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		byte[] Flip(byte[] rows)
		{
			byte[] flipped = new byte[rows.Length];
			for(int y = 0; y < height; y++)
				Array.Copy(rows, y * width * 4, flipped, (height - 1 - y) * width * 4, width * 4);
			return flipped;
		}

		public void SetPixel(int x, int y, Color c)
		{
			int i = (y * width + x) * 4;
			pixels[i] = (byte)(c.r * 255);
			pixels[i + 1] = (byte)(c.g * 255);
			pixels[i + 2] = (byte)(c.b * 255);
			pixels[i + 3] = (byte)(c.a * 255);
		}

		public Color GetPixel(int x, int y)
		{
			int i = (Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)) * 4;
			return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color a = GetPixel(x0, y0), b = GetPixel(x0 + 1, y0), c = GetPixel(x0, y0 + 1), d = GetPixel(x0 + 1, y0 + 1);
			Func<float, float, float, float, float> mix = (p, q, r, s) => (p * (1 - fx) + q * fx) * (1 - fy) + (r * (1 - fx) + s * fx) * fy;
			return new Color(mix(a.r, b.r, c.r, d.r), mix(a.g, b.g, c.g, d.g), mix(a.b, b.b, c.b, d.b), mix(a.a, b.a, c.a, d.a));
		}

		// nothing is rendered: the screen reads as blank
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for(int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
				for(int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
					SetPixel(x, y, new Color(0, 0, 0, 0));
		}

		/// <summary>
		/// Does nothing here; in Unity it uploads the changed pixels to the texture's copy on the
		/// GPU.
		/// </summary>
		public void Apply() { }
	}

	// one orthographic camera looking toward -z: a larger z is nearer
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The first live camera here, rather than, as in Unity, the enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(); } }

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, c.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z), new Vector3(0, 0, -1));
		}
	}

	public static class Physics
	{
		// the nearest enabled collider whose box the ray crosses; there is one layer, so the mask is not read
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float nearest = distance;
			foreach(Collider c in Engine.Live<Collider>()) {
				float t;
				if(c.enabled && Crosses(ray, c.transform.box, out t) && t <= nearest) {
					nearest = t;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		static bool Crosses(Ray r, Bounds b, out float enter)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for(int i = 0; i < 3; i++) {
				if(d[i] == 0) {
					if(o[i] < lo[i] || o[i] > hi[i]) {
						enter = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			enter = near;
			return near <= far;
		}
	}

	public class AnimationClip
	{
		public string name;
	}

	public class AnimationState
	{
		public float speed, normalizedTime;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clipName] {
			// An unknown name makes a new state here; Unity returns null for a clip the Animation
			// does not hold.
			get {
				if(!states.ContainsKey(clipName))
					states[clipName] = new AnimationState();
				return states[clipName];
			}
		}

		/// <summary>
		/// Empty body here; in Unity this plays the default clip.
		/// </summary>
		public void Play() { }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Empty body here; in Unity this plays the assigned clip.
		/// </summary>
		public void Play() { }
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
