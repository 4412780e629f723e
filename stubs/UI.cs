// Stand-in for the game engine's (Unity's) UI, events, pointer events and scene loading: plain versions
// of what the pages and host/ call. A tap reaches these through the pointer interfaces, as host/ sends it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	public class UnityEvent {
		UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}

	public class UnityEvent<T> {
		UnityAction<T> listeners;

		public void AddListener(UnityAction<T> call) { listeners += call; }
		public void Invoke(T arg) { listeners?.Invoke(arg); }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector3 position;
	}

	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Mask : Behaviour {
	}

	public class Selectable : MonoBehaviour {
		public enum Transition { None, ColorTint }

		public Transition transition = Transition.ColorTint;
	}

	public class Button : Selectable, IPointerClickHandler {
		public UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData) {
			onClick.Invoke();
		}
	}

	/// <summary>Turning one on in a group turns the others off first; a click can't turn off one in a group.</summary>
	public class Toggle : Selectable, IPointerClickHandler {
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		ToggleGroup toggleGroup;
		bool on;

		public ToggleGroup group {
			get { return toggleGroup; }
			set {
				toggleGroup = value;
				value.toggles.Add(this);
			}
		}

		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (on && toggleGroup) {
					foreach (Toggle t in toggleGroup.ActiveToggles().Where(t => t != this).ToList()) t.isOn = false;
				}
				onValueChanged.Invoke(on);
			}
		}

		public void OnPointerClick(PointerEventData eventData) {
			if (!(on && toggleGroup)) isOn = !on;
		}
	}

	public class ToggleGroup : Behaviour {
		internal List<Toggle> toggles = new List<Toggle>();

		public IEnumerable<Toggle> ActiveToggles() {
			return toggles.Where(t => t && t.isOn && t.gameObject.activeInHierarchy);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static string active = "";

		public static Scene GetActiveScene() {
			return new Scene { name = active };
		}

		/// <summary>At the end of the frame, every object not kept is destroyed and the host builds the scene.</summary>
		public static void LoadScene(string name) {
			active = name;
			Engine.loadScene(name);
		}
	}
}
