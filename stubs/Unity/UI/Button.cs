// Stand-in for the Unity engine's Selectable and Button (UnityEngine.UI), written from the game's calls; not Unity's code.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// <summary>
		/// The target graphic as an Image. Left unassigned, it is the Graphic on the same object, as the
		/// editor assigns it when a Button is added to an Image.
		/// </summary>
		public Image image
		{
			get
			{
				if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
				return m_TargetGraphic as Image;
			}
			set { m_TargetGraphic = value; }
		}

		/// <summary>Its own flag, and no CanvasGroup on it or above it with interactable off.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (g.enabled && !g.interactable) return false;
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		// Not serialized: listeners are added at run time and, as in Unity, a clone does not keep them.
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		/// <summary>A tap: calls onClick only when the button is active, enabled and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}
}
