// Stand-in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems) and UnityEvents
// (UnityEngine.Events): plain components that keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	// Persistent listeners are the ones a scene sets up; each can be switched off.
	public abstract class UnityEventBase
	{
		internal readonly List<System.Delegate> persistent = new List<System.Delegate>();
		internal readonly List<UnityEventCallState> states = new List<UnityEventCallState>();
		internal readonly List<System.Delegate> runtime = new List<System.Delegate>();
		public int GetPersistentEventCount() { return persistent.Count; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { states[index] = state; }
		protected IEnumerable<System.Delegate> Calls()
		{
			for (int i = 0; i < persistent.Count; i++) if (states[i] != UnityEventCallState.Off) yield return persistent[i];
			foreach (System.Delegate d in runtime.ToArray()) yield return d;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void Invoke() { foreach (System.Delegate d in Calls()) ((UnityAction)d)(); }
	}

	/// <summary>
	/// This stub has no AddListener or Invoke, unlike Unity's generic UnityEvent, so listeners
	/// cannot be added or called through it.
	/// </summary>
	public class UnityEvent<T0> : UnityEventBase { }
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Select, Submit, Cancel }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
		public int resizeTextMaxSize = 40;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor;
	}

	public class Selectable : UIBehaviour
	{
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f),
			pressedColor = new Color(0.78f, 0.78f, 0.78f) };
		public bool interactable = true;
		// whether the pointer is over it, as the pointer events tell
		public bool isPointerInside { get; private set; }
		/// <summary>
		/// Reads only the interactable field; Unity also turns this false when a parent CanvasGroup
		/// blocks interaction.
		/// </summary>
		public bool IsInteractable() { return interactable; }
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		/// <summary>
		/// Nothing here invokes onClick on a click or submit, as Unity's Button does; it runs only
		/// when Invoke is called.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class InputField : Selectable
	{
		public bool isFocused { get; private set; }
		/// <summary>
		/// Focus takes effect at once here, whereas Unity's InputField applies activation on its
		/// next update.
		/// </summary>
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class LayoutElement : UIBehaviour
	{
		public float preferredHeight = -1f;
	}

	public class Outline : UIBehaviour { }
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
