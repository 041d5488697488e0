// Stand-in for the engine's event system (UnityEngine.EventSystems): RaycastAll answers the UI
// objects that the host put under the pointer for this frame.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get; private set; }

		void Awake() {
			current = this;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
			foreach (GameObject o in Engine.pointed)
				raycastResults.Add(new RaycastResult { gameObject = o });
		}
	}

	public class PointerEventData {
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}
}
