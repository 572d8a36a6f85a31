// Stand-in for the Unity engine: rendering (materials with named properties, textures, meshes, renderers, camera, lights, render settings). Nothing is drawn; everything keeps the values it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Trilight = 1 }

	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
	public enum FogMode { Linear = 1, ExponentialSquared = 3 }

	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public enum TextureWrapMode { Clamp = 1 }

	public class Shader : Object { }

	// A shader's named properties: colours, floats (ints are kept as floats, as Unity does), textures and texture offsets.
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		internal Renderer owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		internal Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal Shader shader { get; }

		public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Vector2 mainTextureOffset { get { return Get<Vector2>("_MainTex_ST"); } set { properties["_MainTex_ST"] = value; } }

		T Get<T>(string name) { return properties.TryGetValue(name, out object v) ? (T)v : default(T); }

		public void SetColor(string name, Color value) { properties[name] = value; }

		public Color GetColor(string name) { return Get<Color>(name); }

		public void SetFloat(string name, float value) { properties[name] = value; }

		public void SetInt(string name, int value) { properties[name] = (float)value; }

		public void SetTexture(string name, Texture value) { properties[name] = value; }
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode { get; set; }
	}

	// Pixels are kept on the CPU side; Apply has no GPU to upload to.
	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly int width, height;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			name = "";
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height)
				pixels[y * width + x] = color;
		}

		public void Apply() { }
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object { }

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public Mesh() { name = ""; }

		// Setting the vertices recalculates the bounds, as Unity does.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = (Vector3[])value.Clone();
				Vector3 min = m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, max = min;
				foreach (Vector3 v in m_Vertices)
				{
					min = Vector3.Min(min, v);
					max = Vector3.Max(max, v);
				}
				bounds = new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// The triangles of each sub-mesh; setting triangles leaves one sub-mesh.
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public int[] triangles
		{
			get { return m_SubMeshes.SelectMany(t => t).ToArray(); }
			set { m_SubMeshes = new List<int[]> { (int[])value.Clone() }; }
		}

		public int subMeshCount { get { return m_SubMeshes.Count; } }

		public int vertexCount { get { return m_Vertices.Length; } }

		public Bounds bounds { get; set; }

		// Every mesh here is made from script, and such meshes are readable.
		public bool isReadable { get { return true; } }

		// The instances' vertices (moved by their matrices when useMatrices) one after another, and the
		// triangles of each instance's sub-mesh subMeshIndex: all in one sub-mesh when mergeSubMeshes,
		// else a sub-mesh for each instance.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			var subMeshes = new List<int[]>();
			foreach (CombineInstance ci in combine)
			{
				int offset = verts.Count;
				subMeshes.Add(ci.mesh.m_SubMeshes[ci.subMeshIndex].Select(t => t + offset).ToArray());
				foreach (Vector3 v in ci.mesh.m_Vertices)
					verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
			}
			vertices = verts.ToArray();
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { subMeshes.SelectMany(t => t).ToArray() } : subMeshes;
		}

		internal MeshFilter owner;

		internal Mesh CopyFor(MeshFilter filter)
		{
			return new Mesh { name = name + " Instance", vertices = m_Vertices, m_SubMeshes = new List<int[]>(m_SubMeshes), owner = filter };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// The first read gives this filter its own copy of the shared mesh, as Unity does.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && sharedMesh.owner != this)
					sharedMesh = sharedMesh.CopyFor(this);
				return sharedMesh;
			}
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		// Seen by an enabled camera: nothing is drawn, so only the renderer's position counts.
		public bool isVisible
		{
			get
			{
				if (!gameObject.activeInHierarchy)
					return false;
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.Sees(transform.position))
						return true;
				return false;
			}
		}

		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public bool receiveShadows { get; set; } = true;

		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }

		// Reading gives this renderer its own copies of the shared materials (named "NAME (Instance)"), as Unity does.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
					if (m_Materials[i] != null && m_Materials[i].owner != this)
						m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)", owner = this };
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); }
		}

		public Material material { get { Material[] all = materials; return all.Length > 0 ? all[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		readonly List<float> blendShapeWeights = new List<float>();

		public void SetBlendShapeWeight(int index, float value)
		{
			while (blendShapeWeights.Count <= index)
				blendShapeWeights.Add(0f);
			blendShapeWeights[index] = value;
		}
	}

	public class Camera : Behaviour
	{
		// Unity's default planes, and a landscape phone screen.
		const float NearClip = 0.3f, FarClip = 1000f, Aspect = 16f / 9f;

		public float fieldOfView { get; set; } = 60f;

		// Inside the view: between the planes and within the vertical field of view and the screen's width.
		internal bool Sees(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			float half = p.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return p.z > NearClip && p.z < FarClip && Mathf.Abs(p.y) <= half && Mathf.Abs(p.x) <= half * Aspect;
		}

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}
	}

	public class Skybox : Behaviour
	{
		public Material material { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;

		public float intensity { get; set; } = 1f;
	}

	public class LensFlare : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static AmbientMode ambientMode { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static float ambientIntensity { get; set; } = 1f;
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public static class Graphics
	{
		// Nothing is drawn: a blit copies no pixels.
		public static void Blit(Texture source, RenderTexture dest) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GUI
	{
		// Nothing is drawn.
		public static void Box(Rect position, string text) { }
	}
}
