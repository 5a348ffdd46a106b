// Stands in for Unity's rendering types (renderers, materials, sprites, textures, text meshes, canvases): they keep what is set; nothing is drawn.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material own;
		/// This renderer's own material, made on first use.
		public Material material { get { return own ?? (own = new Material { name = "material" }); } set { own = value; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object {
		public Color color = Color.white;
		public Material() {}
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Sprite : Object {
		public Rect rect;
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect, texture = texture }; }
	}

	public enum FilterMode { Bilinear, Trilinear }
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture : Object {
		public int width, height;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		byte[] image;
		public Texture2D() {}
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}
		/// Keeps the bytes (no decoding); the encoders hand them back.
		public bool LoadImage(byte[] data) { image = data; return true; }
		public byte[] EncodeToJPG(int quality) { return image ?? new byte[4]; }
		public byte[] EncodeToPNG() { return image ?? new byte[4]; }
		public void ReadPixels(Rect source, int destX, int destY) {}
		public void Apply() {}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public struct CharacterInfo {}

	public class Font : Object {
		public string[] fontNames { get { return new[] { name }; } }
		public CharacterInfo[] characterInfo = new CharacterInfo[0];
	}

	public class ParticleSystem : Component {
		public float emissionRate = 10;
		public void Emit(int count) {}
	}

	public static class StaticBatchingUtility {
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) {}
	}

	public static class RectTransformUtility {
		/// The child's rect corners in root's local space.
		public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child) {
			RectTransform rt = child as RectTransform;
			Rect r = rt != null ? rt.rect : new Rect(0, 0, 0, 0);
			Vector3 s = child.lossyScale, o = child.position;
			Vector3 a = root.InverseTransformPoint(new Vector3(o.x + r.xMin * s.x, o.y + r.yMin * s.y, o.z));
			Vector3 b = root.InverseTransformPoint(new Vector3(o.x + r.xMax * s.x, o.y + r.yMax * s.y, o.z));
			Vector3 min = new Vector3(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y), 0);
			Vector3 max = new Vector3(System.Math.Max(a.x, b.x), System.Math.Max(a.y, b.y), 0);
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class Canvas : Behaviour {
		public Camera worldCamera;
	}

	public class CanvasGroup : Component {
		public bool interactable = true, blocksRaycasts = true;
	}

	public class CanvasRenderer : Component {
		float alpha = 1;
		public void SetAlpha(float alpha) { this.alpha = alpha; }
		public float GetAlpha() { return alpha; }
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
		public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
	}
}
