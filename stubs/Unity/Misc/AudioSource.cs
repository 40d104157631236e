// Stand-in for the Unity engine's AudioSource (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	/// <summary>Silent: keeps the pitch and volume that the game sets.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private float m_Volume = 1f;

		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public float volume { get { return m_Volume < 0f ? 0f : m_Volume > 1f ? 1f : m_Volume; } set { m_Volume = value; } }
	}
}
