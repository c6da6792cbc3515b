// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.Events): plain state, no drawing.
// ScrollRect stands for the engine's scroll view with its drag events (EventTrigger).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { listeners.Add(a); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }
	public class RawImage : Graphic { public Texture texture; }

	public class Selectable : Behaviour { public bool interactable = true; }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public UnityEvent onBeginDrag = new UnityEvent(), onEndDrag = new UnityEvent();
	}
}
