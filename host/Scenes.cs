/*
 * Builds one page's objects for the host and starts a run on it. start clears the engine,
 * registers build as the engine's scene loader, creates the toolbar and asks for the page. build
 * then runs inside Engine.Frame, after the old page's objects are gone. Each page gets a root
 * named after it, holding a Camera and, except Collider, a Canvas; its helper adds the objects
 * under the paths the page script looks up, then the script, which goes before any toggle or
 * button that must call it.
 */
using System.IO;
using GAF.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each page's objects as the page's code looks them up, with the wiring that its scene holds,
/// then adds the page's script, as the engine does when it loads a scene. Art is a blank placeholder.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Program accepts only these names as its argument, and build has a case for each of them.
	/// </summary>
	public static readonly string[] names = { "Page1", "Page2", "Page4", "Page5", "Page6", "Page7", "Page8", "Page9", "Page10", "Collider" };

	// Each song's notes as pastille numbers, (type - 1) * 7 + couleur.
	static readonly int[][] chansons = {
		new[] { 1, 1, 1, 2, 3, 2, 1, 3, 2, 2, 1 },
		new[] { 1, 2, 3, 1, 1, 2, 3, 1, 3, 4, 5, 3, 4, 5 },
		new[] { 1, 1, 5, 5, 6, 6, 5, 4, 4, 3, 3, 2, 2, 1 },
	};

	/// <summary>Starts afresh with the toolbar and the named page, up to its initGame.</summary>
	public static void start(string name) {
		Engine.Reset();
		// This must be set before LoadScene, because Engine.Frame calls sceneLoader with the
		// pending name at the end of a frame.
		Engine.sceneLoader = build;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pages-data");
		Directory.CreateDirectory(Application.persistentDataPath);
		// The toolbar is created before the page is loaded; SceneBase.addBt and addBtToggle need
		// interfGame's static instance, or they do nothing.
		new GameObject("interfGame").AddComponent<interfGame>();
		SceneManager.LoadScene(name);
		// 0.1 s at 30 frames a second rounds to three Engine.Frame calls: the first builds the
		// page at its end, the second runs the new scripts' Start and Update, and the third runs
		// their next frame.
		Commands.wait(0.1f);
	}

	/// <summary>
	/// Called by Engine.Frame after every root not kept across loads is destroyed; the root carries
	/// the page's name, so Commands.find paths such as Page2/Canvas/bt3 begin with it.
	/// </summary>
	static void build(string name) {
		GameObject page = new GameObject(name);
		obj("Camera", page.transform).AddComponent<Camera>();
		// Collider has no Canvas and gets null; the other pages get the child named Canvas that
		// SceneBase.fic searches.
		Transform canvas = name == "Collider" ? null : canvasOf("Canvas", page.transform);
		switch (name) {
			case "Page1": page1(page, canvas); break;
			case "Page2": page2(page, canvas); break;
			case "Page4": page4(page, canvas); break;
			case "Page5": buttons(canvas, "bt", 1, 3); page.AddComponent<Page5>(); break;
			case "Page6": page6(page, canvas); break;
			case "Page7": page7(page, canvas); break;
			case "Page8": page8(page, canvas); break;
			case "Page9": page9(page, canvas); break;
			case "Page10": page10(page, canvas); break;
			case "Collider": collider(page); break;
		}
	}

	static GameObject obj(string name, Transform parent, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static Transform canvasOf(string name, Transform parent) {
		GameObject go = obj(name, parent);
		go.AddComponent<Canvas>();
		return go.transform;
	}

	static Image image(string name, Transform parent, float x = 0, float y = 0) {
		Image i = obj(name, parent, x, y).AddComponent<Image>();
		// The object's name is also its sprite path: touche3 loads textures/touche3.
		i.sprite = Resources.Load<Sprite>("textures/" + name);
		return i;
	}

	static void button(string name, Transform parent, UnityAction click = null, float x = 0, float y = 0) {
		Button b = image(name, parent, x, y).gameObject.AddComponent<Button>();
		if (click != null) b.onClick.AddListener(click);
	}

	static void buttons(Transform parent, string prefix, int from, int to) {
		// From and to are both included, on one row at y 300 with x = 150 * i: buttons(canvas,
		// "btStyle", 0, 5) gives btStyle0 at x 0 through btStyle5 at x 750.
		for (int i = from; i <= to; i++) button(prefix + i, parent, null, 150 * i, 300);
	}

	static void toggle(string name, Transform parent, ToggleGroup group, bool isOn, UnityAction<bool> changed) {
		Toggle t = image(name, parent).gameObject.AddComponent<Toggle>();
		t.group = group;
		// isOn is set before the listener is added, so the starting state does not call changed;
		// only later changes do.
		t.isOn = isOn;
		t.onValueChanged.AddListener(changed);
	}

	/// <summary>A figure whose movie clip is the child named NAME_clip.</summary>
	static void clip(string name, Transform parent) {
		// The child's name ends in _clip, which is what SceneBase.findMovieClip searches for.
		obj(name + "_clip", obj(name, parent).transform).AddComponent<GAFMovieClip>();
	}

	static void page1(GameObject page, Transform canvas) {
		Transform couv = obj("couv", page.transform).transform;
		foreach (string f in new[] { "Danse", "Violon", "Peinture", "Archi", "Cont", "Palette" }) {
			button("bt" + f, canvas);
			clip(f.ToLower(), couv);
		}
		page.AddComponent<Page1>();
	}

	static void page2(GameObject page, Transform canvas) {
		buttons(canvas, "bt", 1, 7);
		Transform instruments = obj("instruments", canvas).transform;
		for (int i = 1; i <= 7; i++) clip("i" + i, instruments);
		Transform piano = canvasOf("piano", page.transform);
		Transform clavier = obj("clavier", piano).transform;
		Transform touches = obj("touches", clavier).transform;
		// 25 keys 40 apart at y 200, from x 40 to x 1000, fully transparent.
		for (int i = 1; i <= 25; i++) image("touche" + i, touches, 40 * i, 200).color = new Color32(255, 255, 255, 0);
		Transform pastilles = obj("pastilles", clavier).transform;
		for (int np = 1; np <= 15; np++) note("note" + np, pastilles, np);
		for (int c = 1; c <= 3; c++) {
			Transform notes = obj("notes", obj("partition" + c, piano).transform).transform;
			// Song c's notes go under partitionC/notes as n1, n2 and so on, each with its pastille
			// number from chansons; song 1 has 11 notes, songs 2 and 3 have 14.
			for (int n = 0; n < chansons[c - 1].Length; n++) note("n" + (n + 1), notes, chansons[c - 1][n]);
			image("btChanson" + c, piano);
		}
		image("btLumiere", piano);
		page.AddComponent<Page2>();
	}

	/// <summary>A note of pastille np: its three shapes and their highlights.</summary>
	static void note(string name, Transform parent, int np) {
		GameObject go = obj(name, parent);
		foreach (string shape in new[] { "carre", "rond", "penta", "carreS", "rondS", "pentaS" }) image(shape, go.transform);
		uneNote n = go.AddComponent<uneNote>();
		// These two lines undo (type - 1) * 7 + couleur: np 9 gives type 2 and couleur 2, np 15
		// gives type 3 and couleur 1, np 7 gives type 1 and couleur 7.
		n.type = (np - 1) / 7 + 1;
		n.couleur = (np - 1) % 7 + 1;
	}

	static void page4(GameObject page, Transform canvas) {
		string[] parts = { "tete", "oreilles", "bouche", "yeux", "nez", "cheveux", "moustache" };
		foreach (string part in parts) {
			Transform t = obj(part, canvas).transform;
			// Page4 reads a toggle's index reversed, so the scene lists the pieces from the last.
			for (int i = 5; i >= 1; i--) image(part + i, t);
		}
		image("pointille", canvas);
		ToggleGroup partsGroup = obj("toggleparts", canvas).AddComponent<ToggleGroup>();
		ToggleGroup imagesGroup = obj("toggleimage", canvas).AddComponent<ToggleGroup>();
		// The script is added before the toggles because its selectPart and selectImage are their
		// listeners.
		Page4 p = page.AddComponent<Page4>();
		foreach (string part in parts) toggle(part, partsGroup.transform, partsGroup, part == "tete", p.selectPart);
		for (int i = 1; i <= 5; i++) toggle("image" + i, imagesGroup.transform, imagesGroup, false, p.selectImage);
		toggle("delete", imagesGroup.transform, imagesGroup, false, p.selectImage);
	}

	static void page6(GameObject page, Transform canvas) {
		Transform outils = obj("toggleOutils", canvas).transform;
		outils.gameObject.AddComponent<CanvasGroup>();
		ToggleGroup group = outils.gameObject.AddComponent<ToggleGroup>();
		image("Image", canvas);
		Transform nefertiti = obj("nefertiti", page.transform).transform;
		Transform cubes = obj("cubes", nefertiti).transform;
		for (int i = 0; i < 4; i++) obj("cube" + (i + 1), cubes, 200 * i + 240, 600);
		Transform buste = obj("nefertiti", nefertiti).transform;
		for (int i = 0; i < 3; i++) obj("piece" + (i + 1), buste, 200 * i + 340, 1000);
		obj("Nefertiti_LOD2", buste, 540, 1300);
		GameObject animPointe = obj("animPointe", page.transform);
		animPointe.AddComponent<Animator>();
		obj("pointe", animPointe.transform).AddComponent<SpriteRenderer>();
		obj("masse", animPointe.transform).AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("textures/sculpture/masse");
		GameObject poussiere = obj("poussiere", page.transform, -1000, -1000);
		poussiere.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("textures/sculpture/poussiere");
		// The fields are set right after AddComponent, before any Engine.Frame can run the
		// script's Start.
		Page6 p = page.AddComponent<Page6>();
		p.pointe = Resources.Load<Sprite>("textures/sculpture/pointe");
		p.ciseau = Resources.Load<Sprite>("textures/sculpture/ciseau");
		p.poussiere = poussiere;
		toggle("pointe", outils, group, true, p.onPointe);
		toggle("ciseau", outils, group, false, p.onCiseau);
	}

	static void page7(GameObject page, Transform canvas) {
		Page7 p = page.AddComponent<Page7>();
		button("bt1", canvas, p.playVideo1);
		button("bt2", canvas, p.playVideo2);
	}

	static void page8(GameObject page, Transform canvas) {
		buttons(canvas, "btImage", 1, 3);
		buttons(canvas, "btStyle", 0, 5);
		image("imgBig", canvas);
		page.AddComponent<Page8>();
	}

	static void page9(GameObject page, Transform canvas) {
		Transform puzzle = canvasOf("CanvasPuzzle", page.transform);
		image("puzzlefull", puzzle, 540, 1200);
		Transform boutons = obj("boutons", puzzle).transform;
		string[] levels = { "easy", "medium", "hard" };
		foreach (string d in levels) button(d, boutons);
		for (int i = 1; i <= 3; i++) obj("pouf" + i, puzzle, 270 * i, 1500);
		int[] columns = { 2, 3, 3 }, counts = { 4, 6, 9 };
		for (int d = 0; d < 3; d++) {
			GameObject container = obj(levels[d], puzzle);
			// Each level starts inactive, so Commands refuses to tap or drag its pieces until the
			// page shows it.
			container.SetActive(false);
			obj("fond", container.transform, 540, 1200);
			Transform ordonned = obj("ordonnedPieces", container.transform).transform;
			Transform envrac = obj("envrac", container.transform).transform;
			for (int i = 0; i < counts[d]; i++) {
				// Piece i sits in a grid from x 340, y 1400, 200 apart, with 2, 3 and 3 columns by
				// level: hard p5 (i = 4) is column 1, row 1, at x 540, y 1200. Loose pieces e1 to
				// eN lie on one row at y 300, 110 apart.
				image("p" + (i + 1), ordonned, 340 + 200 * (i % columns[d]), 1400 - 200 * (i / columns[d]));
				obj("e" + (i + 1), envrac, 100 + 110 * i, 300);
			}
		}
		Page9 p = page.AddComponent<Page9>();
		button("btShare", puzzle, p.shareColoriage);
	}

	static void page10(GameObject page, Transform canvas) {
		buttons(canvas, "bt", 1, 6);
		for (int i = 1; i <= 6; i++) obj("style" + i, canvas).AddComponent<GAFMovieClip>();
		page.AddComponent<Page10>();
	}

	/// <summary>A box collider on the parent, and below it the mesh collider that follows it.</summary>
	static void collider(GameObject page) {
		// Commands' enable command reaches this BoxCollider through GetComponent<Collider> on the
		// root, which holds no other collider.
		page.AddComponent<BoxCollider>();
		GameObject mesh = obj("mesh", page.transform);
		mesh.AddComponent<MeshCollider>();
		mesh.AddComponent<AlphaMeshColliderCopyColliderEnabled>();
	}
}
