/*
 * Builds a face from picture choices. One toggle group picks the face part, whose name is also the
 * name of a container under the canvas. The other group shows up to five pictures for that part,
 * and choosing one shows the matching child of the container. A "delete" toggle hides every child
 * of the part. Start hides all parts and selects the first part without sound. A share button,
 * added only with interfGame.instance, sends a cropped square of the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Page4 : SceneBase {

	GameObject canvas;
	GameObject content;

	Transform tete,oreilles,bouche,yeux,nez,cheveux,moustache;

	private ToggleGroup toggleParts;
	private ToggleGroup toggleImage;

	private bool inited = false;
	private string currentPart = "tete";
	private string currentTete = string.Empty;


	public override void Start()
	{
		base.Start();


		canvas = transform.Find ("Canvas").gameObject;

		tete = canvas.transform.Find ("tete");
		oreilles = canvas.transform.Find ("oreilles");
		bouche = canvas.transform.Find ("bouche");
		yeux = canvas.transform.Find ("yeux");
		nez = canvas.transform.Find ("nez");
		cheveux = canvas.transform.Find ("cheveux");
		moustache = canvas.transform.Find ("moustache");

		deactivateAllChilds(tete);
		deactivateAllChilds(oreilles);
		deactivateAllChilds(bouche);
		deactivateAllChilds(yeux);
		deactivateAllChilds(nez);
		deactivateAllChilds(cheveux);
		deactivateAllChilds(moustache);

		toggleParts = canvas.transform.Find ("toggleparts").gameObject.GetComponent<ToggleGroup>();
		toggleImage = canvas.transform.Find ("toggleimage").gameObject.GetComponent<ToggleGroup>();


		// Selects the initial part without the click sound and fills the picture toggles for it.
		_selectPart (true, false);

		if (interfGame.instance != null)  {
			addBt(3,"BoutonPhoto","shareScreen");
		}
		fullScreen ();
	}

	public override void initGame()
	{
		base.initGame ();

		canvas.GetComponent<Canvas>().worldCamera = camScene;

		ClipSonArray.create(new List<string>{"arcimboldo_titre","delay1","arcimboldo_instruction"});
	}

	/// <summary>
	/// Reacts only when a toggle turns on, so the matching turn-off event does nothing. It reads
	/// the first active toggle in the group.
	/// </summary>
	public void selectImage(bool s) {		
		if (s) {
			sfx("commun_clic");
			IEnumerator<Toggle> enumerator = toggleImage.ActiveToggles().GetEnumerator();
			enumerator.MoveNext();
			if (enumerator.Current.name == "delete") {
				deactivateAllChilds (canvas.transform.Find(currentPart));
			} else {
				if (!inited) {
					inited = true;
					// The dotted outline is hidden at the first real picture choice and never
					// shown again.
					canvas.transform.Find("pointille").gameObject.SetActive(false);
				}
				int num = enumerator.Current.transform.GetSiblingIndex();
				activateAtIndex (canvas.transform.Find (currentPart), num);
			}
		}
	}

	void setPartsPos(Transform tete) {
		Transform t,t2;
		for (int i=0; i<tete.childCount; i++) {
			t2 = tete.GetChild(i);
			t = canvas.transform.Find(t2.name);
			if (t != null) {
				t.position = t2.position;
			}
		}
	}

	void setImages(string partName) {
		// Expects at least five toggles; for part "nez" it loads nez1 to nez5, using defaultPart
		// for any missing sprite.
		Toggle[] tgs = toggleImage.GetComponentsInChildren<Toggle> ();
		for (int i=0; i<5; i++) {
			Sprite s = Resources.Load<Sprite> ("textures/arsimboldo/"+partName+(i+1));
			if(s == null) s = Resources.Load<Sprite> ("textures/arsimboldo/defaultPart");
			tgs [i].GetComponent<Image>().sprite = s;
		}
	}

	public void selectPart(bool selected) {
		_selectPart (selected, true);
	}

	public void _selectPart(bool selected,bool sound) {
		if (selected) {
			if (sound) {
				sfx("Commun_Plop_SFX");
			}
			IEnumerator<Toggle> enumerator = toggleParts.ActiveToggles().GetEnumerator();
			enumerator.MoveNext();
			// The toggle's GameObject name must match a child of the canvas, since selectImage
			// finds the part by it.
			currentPart = enumerator.Current.gameObject.name;
			setImages (currentPart);
		}

	}

	void deactivateAllChilds(Transform t) {
		for (int i = 0; i < t.childCount; i++) {
			t.GetChild(i).gameObject.SetActive(false);
		}
	}

	Transform activateAtIndex(Transform t, int i) { // je suis obligé d'utiliser le siblingIndex car c'est ainsi que je retrouve l'image dans la liste des morceaux du visage.

		// Out-of-range indexes clamp to the last child before the index is reversed. With 5
		// children, index 0 shows child 4, and index 7 clamps to 4 and shows child 0.
		if (t.childCount <= i) {
			i = t.childCount -1;
		}
		i = t.childCount - i - 1;

		deactivateAllChilds (t);

		t.GetChild(i).gameObject.SetActive(true);
		return t.GetChild(i);
	}

	public override void Update()
	{
		base.Update ();

	}

	/// <summary>
	/// Crops a square of 85% of the screen width, trimmed to 82% wide. On a 1000×1500 screen:
	/// largeur 850, x = 89, y = 750 + 595 − 850 − 59.5 = 435.5, width 697.
	/// </summary>
	public void shareScreen() {
		int largeur = (int)(Screen.width * 0.85f);
		int hauteur = largeur;
		Rect r = new Rect ((int)(Screen.width*0.09f)-1, (int)(Screen.height*0.5f+largeur*0.7f)-hauteur, largeur*0.82f, hauteur);
		r.y -= hauteur*0.07f;
		_shareScreen ("Mon super portrait","Regarde le joli portrait en fruits et légumes que j'ai fait avec l'application de l'Imagerie des Arts !",r);
	}
}
