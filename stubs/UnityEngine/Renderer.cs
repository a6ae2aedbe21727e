// Stand-in for UnityEngine's Shader, Material, Renderer, Collider and TextMesh: values only, nothing is drawn or hit.
namespace UnityEngine
{
	/// <summary>
	/// Material keeps floats in a dictionary that its copy constructor duplicates, and Renderer
	/// makes a Material with no shader when material is first read unset.
	/// </summary>
	public sealed class Shader : Object
	{
	}

	public class Material : Object
	{
		private readonly System.Collections.Generic.Dictionary<string, float> _floats = new System.Collections.Generic.Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			_floats = new System.Collections.Generic.Dictionary<string, float>(source._floats);
		}

		public Shader shader { get; private set; }

		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value)
		{
			_floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return _floats.TryGetValue(name, out value) ? value : 0f;
		}
	}

	public class Renderer : Component
	{
		private Material _material;

		public Renderer()
		{
			enabled = true;
		}

		public bool enabled { get; set; }

		public Material material
		{
			get { return _material ?? (_material = new Material((Shader)null)); }
			set { _material = value; }
		}
	}

	public class Collider : Component
	{
		public Collider()
		{
			enabled = true;
		}

		public bool enabled { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}
}
