// Stand-in for the engine's UI (UnityEngine.UI): Graphic with its colour, Text, Image, Button.
// Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			private readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action listener) => listeners.Add(listener);
			public void Invoke() => listeners.ForEach(l => l());
		}
	}
}
