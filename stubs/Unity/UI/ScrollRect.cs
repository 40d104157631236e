// Stand-in for the Unity engine's ScrollRect and HorizontalLayoutGroup (UnityEngine.UI), written from the game's calls; not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// The scroll position is a plain value (no content or viewport is measured) and the velocity is
	/// what was last set (zero unless set): a drag ends as a finger that stops before lifting.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		private float m_HorizontalNormalizedPosition;
		private Vector2 m_Velocity;

		public float horizontalNormalizedPosition { get { return m_HorizontalNormalizedPosition; } set { m_HorizontalNormalizedPosition = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
	}

	/// <summary>Arranges nothing; the game only turns it on and off.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class HorizontalLayoutGroup : UIBehaviour { }
}
