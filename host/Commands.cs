using System;
using System.Globalization;
using System.Linq;
using GAF.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A person's typed commands, one a line: tap, drag, mouse, wait, show, enable, quit.
/// </summary>
public static class Commands {
	/// <summary>Runs one command; false once the person quits.</summary>
	public static bool run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		if (w[0] == "quit") {
			// As the engine does when the player quits: every object is destroyed, so each page's OnDestroy runs.
			Engine.Reset();
			return false;
		}
		if (w[0] == "wait") {
			wait(number(w[1]));
		} else if (w[0] == "mouse") {
			mouse(w[1], new Vector3(number(w[2]), number(w[3])));
		} else {
			GameObject go = find(w[1]);
			if (!go) {
				Console.WriteLine("no object " + w[1]);
			} else if ((w[0] == "tap" || w[0] == "drag") && !go.activeInHierarchy) {
				// The engine sends no pointer event to an object that is not shown.
				Console.WriteLine("hidden object " + w[1]);
			} else if (w[0] == "tap") {
				tap(go);
			} else if (w[0] == "drag") {
				drag(go, new Vector3(number(w[2]), number(w[3])));
			} else if (w[0] == "show") {
				show(go.transform, 0);
			} else if (w[0] == "enable") {
				go.GetComponent<Collider>().enabled = w[2] == "on";
				Engine.Frame();
			}
		}
		return true;
	}

	static float number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>A path as Transform.Find takes it, from a root object: "Page2/Canvas/bt3".</summary>
	public static GameObject find(string path) {
		string[] parts = path.Split('/', 2);
		GameObject root = Engine.root(parts[0]);
		if (!root || parts.Length == 1) return root;
		Transform t = root.transform.Find(parts[1]);
		return t ? t.gameObject : null;
	}

	public static void wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 30); i++) Engine.Frame();
	}

	static void send<T>(GameObject go, Action<T, PointerEventData> call, Vector3 position) {
		foreach (T handler in go.GetComponents<T>()) call(handler, new PointerEventData { position = position });
	}

	public static void tap(GameObject go) {
		Vector3 p = go.transform.position;
		send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e), p);
		send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e), p);
		send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e), p);
		send<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e), p);
		send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e), p);
		Engine.Frame();
	}

	public static void drag(GameObject go, Vector3 to) {
		send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e), go.transform.position);
		send<IDragHandler>(go, (h, e) => h.OnDrag(e), to);
		send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e), to);
		Engine.Frame();
	}

	/// <summary>The raw mouse for one frame: down, move or up at that screen point.</summary>
	public static void mouse(string what, Vector3 at) {
		Input.mousePosition = at;
		Input.buttonDown = what == "down";
		Input.buttonUp = what == "up";
		Engine.Frame();
		Input.buttonDown = Input.buttonUp = false;
	}

	/// <summary>Prints the object and all below it as a person would see them.</summary>
	static void show(Transform t, int depth) {
		string line = new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " at " + t.position;
		if (t.localRotation.eulerAngles.magnitude != 0) line += " rotation " + t.localRotation;
		if (t.localScale.x != 1) line += " scale " + t.localScale.x.ToString(CultureInfo.InvariantCulture);
		foreach (string part in t.gameObject.GetComponents<Component>().Select(describe).Where(d => d != null)) line += "; " + part;
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) show(t.GetChild(i), depth + 1);
	}

	static string describe(Component c) {
		switch (c) {
			case Image i: return "image " + i.sprite + (i.color != Color.white ? " " + i.color : "");
			case SpriteRenderer s: return "sprite " + s.sprite;
			case Toggle t: return "toggle " + (t.isOn ? "on" : "off");
			case GAFMovieClip m: return "clip " + (m.isPlaying() ? "playing" : "stopped") + " frame " + m.currentFrameNumber;
			case AudioSource a: return "sound " + a.clip + " volume " + a.volume.ToString(CultureInfo.InvariantCulture);
			case Collider k: return k.GetType().Name + (k.enabled ? " enabled" : " disabled");
			case CanvasGroup g: return "alpha " + g.alpha.ToString(CultureInfo.InvariantCulture);
			default: return null;
		}
	}
}
