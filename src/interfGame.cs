using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toolbar over a page: slots 1 to 3, each a button or a toggle of one group that calls the named
/// method on the page. It stays when the page reloads.
/// </summary>
public class interfGame : MonoBehaviour {
	public static interfGame instance;
	private ToggleGroup groupe;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		groupe = gameObject.AddComponent<ToggleGroup>();
	}

	public void addBt(int slot, string sprite, GameObject page, string method) {
		newSlot(slot, sprite).AddComponent<Button>().onClick.AddListener(() => page.SendMessage(method));
	}

	/// <summary>
	/// Setting the first state calls nothing; turning it on later calls the method.
	/// </summary>
	public void addBtToggle(int slot, string sprite, bool isOn, GameObject page, string method) {
		Toggle t = newSlot(slot, sprite).AddComponent<Toggle>();
		t.group = groupe;
		t.isOn = isOn;
		t.onValueChanged.AddListener(on => {
			if (on) page.SendMessage(method);
		});
	}

	private GameObject newSlot(int slot, string sprite) {
		Transform old = transform.Find("bt" + slot);
		if (old) {
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}
		GameObject bt = new GameObject("bt" + slot);
		bt.transform.SetParent(transform);
		bt.AddComponent<Image>().sprite = Resources.Load<Sprite>("textures/interface/" + sprite);
		return bt;
	}
}
