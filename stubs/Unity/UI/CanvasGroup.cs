// Stand-in for the Unity engine's CanvasGroup (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	/// <summary>Keeps its values; Selectable.IsInteractable reads interactable from the groups above it.</summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;

		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}
}
