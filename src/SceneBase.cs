using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

/// <summary>
/// Base of every page: its camera, the full-screen start that runs initGame, sounds, bursts, the
/// toolbar buttons, highlight frames and the shared capture.
/// </summary>
public class SceneBase : MonoBehaviour {
	// Kept across reloads of a page; the first toolbar toggle of the instruments page is "libre".
	public static string mode = "libre";
	public Camera camScene;
	private List<GameObject> carres = new List<GameObject>();

	public float screenRatio {
		get { return (float)Screen.height / Screen.width; }
	}

	public virtual void Awake() {
	}

	public virtual void Start() {
	}

	public virtual void Update() {
	}

	public virtual void initGame() {
	}

	public void fullScreen() {
		StartCoroutine(animSceneToFullScreen());
	}

	/// <summary>
	/// Waits one frame so the page's Start has finished, finds the page's camera, then runs initGame.
	/// </summary>
	public IEnumerator animSceneToFullScreen() {
		yield return null;
		camScene = GetComponentInChildren<Camera>();
		initGame();
	}

	public GameObject fic(string name) {
		return transform.Find("Canvas").Find(name).gameObject;
	}

	public GameObject findMovieClip(GameObject go)
	{        
		// GetComponentsInChildren includes go itself; the last match in hierarchy order is
		// returned, or null if none.
		GAFMovieClip[] componentMCs = go.GetComponentsInChildren<GAFMovieClip>();
		List<GameObject> listMC = new List<GameObject>();
		foreach (GAFMovieClip c in componentMCs)
		{
			if (c.name.IndexOf("_clip") != -1)
			{
				listMC.Add(c.gameObject);
			}
		}
		if (listMC.Count > 0)
		{
			return listMC[listMC.Count - 1];
		}
		return null;
	}

	public void sfx(string name, float volume = 1, bool loop = false) {
		ClipSon.create(name, "sfx", volume, loop);
	}

	public void good() {
		sfx("Commun_Bon_SFX");
	}

	public void bad() {
		sfx("Commun_Mauvais_SFX");
	}

	/// <summary>
	/// A burst at that screen point, gone after a second.
	/// </summary>
	public void pouf(Vector3 screenPoint, bool withSound) {
		GameObject p = new GameObject("pouf");
		p.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("textures/pouf");
		p.transform.position = camScene.ScreenToWorldPoint(screenPoint);
		Destroy(p, 1);
		if (withSound) {
			sfx("Commun_Pouf_SFX");
		}
	}

	public void trace(object message) {
		Debug.Log(message);
	}

	public void addBt(int slot, string sprite, string method) {
		if (interfGame.instance) {
			interfGame.instance.addBt(slot, sprite, gameObject, method);
		}
	}

	public void addBtToggle(int slot, string sprite, bool isOn, string method) {
		if (interfGame.instance) {
			interfGame.instance.addBtToggle(slot, sprite, isOn, gameObject, method);
		}
	}

	public void destroyAllCarres() {
		foreach (GameObject c in carres) {
			Destroy(c);
		}
		carres.Clear();
	}

	/// <summary>
	/// Puts a highlight frame on the button, larger than it by marge percent and raised by decalage.
	/// </summary>
	public void selectImageCarre(GameObject bt, int marge, int decalage) {
		GameObject carre = new GameObject("carre");
		carre.AddComponent<Image>().sprite = Resources.Load<Sprite>("textures/carre");
		carre.transform.SetParent(bt.transform);
		carre.transform.localPosition = new Vector3(0, decalage, 0);
		carre.transform.localScale = Vector3.one * (1 + marge / 100f);
		carres.Add(carre);
	}

	public void _shareScreen(string titre, string texte, Rect r) {
		StartCoroutine(shareScreenOk(titre, texte, r));
	}

	/// <summary>
	/// Captures the rect once the frame has rendered, writes it as a PNG and shares it.
	/// </summary>
	IEnumerator shareScreenOk(string titre, string texte, Rect r) {
		yield return new WaitForEndOfFrame();
		string filePath = Path.Combine(Application.persistentDataPath, "screenshot.png");
		Texture2D capture = new Texture2D((int)r.width, (int)r.height, TextureFormat.RGB24, false);
		capture.ReadPixels(r, 0, 0);
		capture.Apply();
		File.WriteAllBytes(filePath, capture.EncodeToPNG());
		Destroy(capture);

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + filePath);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), titre);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), texte);
		intent.Call<AndroidJavaObject>("setType", "image/*");
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", intent);
	}
}
