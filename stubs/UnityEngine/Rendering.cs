// Stand-in for the Unity engine (UnityEngine): rendering, sound and camera types that hold their
// values; nothing is drawn or played. The camera maps screen pixels to world units.
namespace UnityEngine
{
	public class Texture : Object { }
	public enum TextureFormat { RGB24 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
	}
	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 textureOffset, textureScale = new Vector2(1, 1);
		public Material() { }
		internal Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; textureOffset = source.textureOffset; textureScale = source.textureScale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { textureScale = scale; }
	}

	public class Renderer : Component
	{
		internal Material shared;
		bool own;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; }
				return shared;
			}
			set { shared = value; own = true; }
		}
		internal override void Cloned() { own = false; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public float startDelay;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class TextMesh : Component { public string text = string.Empty; }

	/// <summary>Orthographic over a fixed screen of 1280 x 720 pixels: one scale and the camera's
	/// position map screen pixels to world units.</summary>
	public class Camera : Behaviour
	{
		const int pixelWidth = 1280, pixelHeight = 720;
		const float orthographicSize = 3.6f;
		float PixelsPerUnit { get { return pixelHeight / (2 * orthographicSize); } }
		/// <summary>The live camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera))) if (((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + pixelWidth / 2f, (p.y - c.y) * PixelsPerUnit + pixelHeight / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - pixelWidth / 2f) / PixelsPerUnit, c.y + (s.y - pixelHeight / 2f) / PixelsPerUnit, c.z + s.z);
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward); }
	}
}
