// Stand-in for the Unity engine's Material, Renderer and MeshRenderer (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	/// <summary>A placeholder asset: nothing is drawn, it is only passed around and compared.</summary>
	public class Material : Object
	{
		public Material() { name = "Material"; }
	}

	public class Renderer : Component
	{
		[SerializeField] private Material m_Material;

		/// <summary>Unity would hand out a per-renderer copy on read; here it is the assigned material.</summary>
		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public class MeshRenderer : Renderer { }
}
