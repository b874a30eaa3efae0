// Stand-in for the engine's renderers, materials, meshes and texts (not the real engine): plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class RenderTexture : Texture { }

	public class Texture2D : Texture
	{
		Dictionary<long, Color> m_pixels = new Dictionary<long, Color>();
		public int width;
		public int height;
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void SetPixel(int x, int y, Color color) { m_pixels[((long)x << 32) | (uint)y] = color; }
		/// <summary>
		/// Apply has an empty body here, so the pixels only stay in the dictionary above; in Unity,
		/// Apply uploads the pixel changes to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			m_properties = new Dictionary<string, object>(source.m_properties);
		}

		T Get<T>(string property, T fallback)
		{
			object value;
			return m_properties.TryGetValue(property, out value) ? (T)value : fallback;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// This is true only for a name that was set on this object; Unity checks whether the
		/// material's shader declares the property.
		/// </summary>
		public bool HasProperty(string property) { return m_properties.ContainsKey(property); }
		public void SetColor(string property, Color value) { m_properties[property] = value; }
		public Color GetColor(string property) { return Get(property, Color.white); }
		public void SetFloat(string property, float value) { m_properties[property] = value; }
		public float GetFloat(string property) { return Get(property, 0f); }
		public void SetTexture(string property, Texture value) { m_properties[property] = value; }
		public Texture GetTexture(string property) { return Get<Texture>(property, null); }
		public void SetTextureOffset(string property, Vector2 value) { m_properties[property + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string property) { return Get(property + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string property, Vector2 value) { m_properties[property + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string property) { return Get(property + "_ST.scale", Vector2.one); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;

		public Material sharedMaterial { get { return material; } set { m_material = value; } }
		/// <summary>
		/// Unlike Unity, the first read here does not copy the shared material, so a change made
		/// through material also reaches sharedMaterial and any renderer sharing it.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_material == null) m_material = new Material { name = name };
				return m_material;
			}
			set { m_material = value; }
		}
		/// <summary>
		/// Unity gives the world-space box around the rendered mesh; this stub gives a box centred
		/// on the transform, sized by its lossy scale.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override void OnCloned(Component source)
		{
			Material m = ((Renderer)source).m_material;
			m_material = m == null ? null : new Material(m);
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] m_positions = new Vector3[2];
		public float m_startWidth;
		public float m_endWidth;
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		/// <summary>
		/// Empty body: Unity computes the normals from the vertices and triangles, while here the
		/// mesh is left as it is.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unlike Unity, reading mesh does not copy the shared mesh first, so an edit made through
		/// it changes sharedMesh as well.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Font : Object { }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.grey;
		public Rect pixelInset;
		// a hit inside the texture's rectangle on the screen
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			float x = screenPosition.x - p.x * Screen.width - pixelInset.x;
			float y = screenPosition.y - p.y * Screen.height - pixelInset.y;
			return x >= 0f && y >= 0f && x < pixelInset.width && y < pixelInset.height;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A new camera in Unity starts out in perspective mode; here it starts out orthographic.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public Texture targetTexture;

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float HalfHeight(float depthFromCamera)
		{
			return orthographic ? orthographicSize : depthFromCamera * (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float half = HalfHeight(local.z);
			float x = (local.x / (half * aspect) + 1f) * 0.5f * Screen.width;
			float y = (local.y / half + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float half = HalfHeight(screen.z);
			Vector3 local = new Vector3((screen.x / Screen.width * 2f - 1f) * half * aspect, (screen.y / Screen.height * 2f - 1f) * half, screen.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}
}
