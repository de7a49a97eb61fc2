// Stand-in for the Unity engine (not the real engine): the UI, event-system and event types the scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public GameObject currentSelectedGameObject;
		/// <summary>
		/// This only stores the object. Unity's EventSystem also sends deselect and select events
		/// to the old and new objects.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public bool supportRichText = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
	}

	public class Selectable : EventSystems.UIBehaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		float v;
		public float minValue = 0, maxValue = 1;
		public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
	}
}
