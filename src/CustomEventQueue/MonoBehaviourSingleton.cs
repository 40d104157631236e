using UnityEngine;

namespace CustomEventQueue {

	/// <summary>
	/// Instance is the component found in the scene, or a new one on its own GameObject when there
	/// is none.
	/// </summary>
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();
					if (instance == null) {
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return instance;
			}
		}
	}
}
