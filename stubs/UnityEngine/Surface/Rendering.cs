// Stand-in for Unity's renderers, materials, textures, sprites and meshes: they keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		internal Renderer owner;
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader pShader) { shader = pShader; name = pShader != null ? pShader.name : ""; }
		public Material(Material pSource)
		{
			name = pSource.name;
			shader = pSource.shader;
			floats = new Dictionary<string, float>(pSource.floats);
			colors = new Dictionary<string, Color>(pSource.colors);
			textures = new Dictionary<string, Texture>(pSource.textures);
			offsets = new Dictionary<string, Vector2>(pSource.offsets);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetFloat(string pName, float pValue) { floats[pName] = pValue; }
		public void SetColor(string pName, Color pValue) { colors[pName] = pValue; }
		public void SetTexture(string pName, Texture pValue) { textures[pName] = pValue; }
		public Texture GetTexture(string pName) { Texture v; return textures.TryGetValue(pName, out v) ? v : null; }
		public void SetTextureOffset(string pName, Vector2 pValue) { offsets[pName] = pValue; }
		public Vector2 GetTextureOffset(string pName) { Vector2 v; return offsets.TryGetValue(pName, out v) ? v : Vector2.zero; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int pWidth, int pHeight) { width = pWidth; height = pHeight; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Renderer : Component
	{
		private Material _material = new Material((Shader)null) { name = "Default-Material" };

		public bool enabled = true;

		public Material sharedMaterial { get { return _material; } set { _material = value; } }

		public Material material
		{
			get
			{
				if (_material != null && _material.owner != this)
				{
					_material = new Material(_material) { name = _material.name + " (Instance)" };
					_material.owner = this;
				}
				return _material;
			}
			set
			{
				_material = value;
				if (value != null) value.owner = this;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		/// <summary>
		/// This starts as a blank sprite, whereas Unity's SpriteRenderer starts with no sprite, so
		/// here sprite is not null until code sets it to null.
		/// </summary>
		public Sprite sprite = new Sprite() { name = "blank", texture = new Texture2D(2, 2) };
	}

	public class Mesh : Object
	{
		private Color[] _colors = new Color[0];

		public Vector3[] vertices = new Vector3[0];
		public int vertexCount { get { return vertices.Length; } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
