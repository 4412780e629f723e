/*
 * Runs a music page with three modes chosen by the static SceneBase.mode. In free mode, tapping
 * one of seven instrument buttons switches that instrument's track on or off. In quiz mode, each
 * question plays a mix of tracks and the player must tap every audible instrument; 17 questions
 * run in five levels. Any other mode opens a 25-key piano that, with lights on, highlights the
 * next note of one of three songs. Start builds the question list and toolbar, then initGame sets
 * up the camera and enters the mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GAF.Core;

public class Page2 : SceneBase {
	/// <summary>
	/// While true, quiz taps are ignored. It is set during instructions and the praise after a
	/// finished phrase, and changeNiveau clears it.
	/// </summary>
	private bool kill;
	private GameObject animMC;
	private GameObject canvas;
	private GameObject piano;
	private ClipSon son1;
	private ClipSon son2;
	private ClipSon son3;
	private ClipSon son4;
	private ClipSon son5;
	private ClipSon son6;
	private ClipSon son7;

	/// <summary>
	/// 1-based index into tabPhrases; level announcements in askQuestion depend on its exact
	/// values.
	/// </summary>
	private int numQuestion = 1;
	/// <summary>
	/// Each entry lists the instrument numbers (1 to 7) audible in one question, all levels in play
	/// order.
	/// </summary>
	private List<List<int>> tabPhrases;
	/// <summary>
	/// Instruments already found for the current question; changeNiveau recreates it before any tap
	/// is accepted.
	/// </summary>
	private List<int> tabTrouves;
	/// <summary>
	/// Button i drives sons[i-1], so the order set in launchSounds must match the buttons.
	/// </summary>
	private List<ClipSon> sons;

	private GameObject clavier;
	private GameObject partition;
	private GameObject partition1;
	private GameObject partition2;
	private GameObject partition3;

	private int currentPartition = 0;
	/// <summary>
	/// Key numbers of the black keys; every other key from 1 to 25 is white and is reached through
	/// getNumTouche.
	/// </summary>
	private List<int> noires = new List<int>{2,4,7,9,11,14,16,19,21,23};

	private uneNote[] notesListe;
	/// <summary>
	/// 1-based position of the lit note in notesListe; 0 means no note has been lit since the last
	/// reset.
	/// </summary>
	private int numNote;
	private bool chansonEnded = false;

	private bool lumiereActive = false;

	public override void Start()
	{
		base.Start();

		fullScreen ();
	
		canvas = transform.Find("Canvas").gameObject;

		piano = transform.Find("piano").gameObject;

		// Tableaux

		tabPhrases = new List<List<int>> ();
		// Question counts per level are 7, 4, 3, 2 and 1, so there are 17 questions in all.
		List<List<int>> niveau1 = new List<List<int>> ();
        niveau1.Add(new List<int>{1});
        niveau1.Add(new List<int>{2});
        niveau1.Add(new List<int>{3});
        niveau1.Add(new List<int>{4});
        niveau1.Add(new List<int>{5});
        niveau1.Add(new List<int>{6});
        niveau1.Add(new List<int>{7});
		
		List<List<int>> niveau2 = new List<List<int>> ();
        niveau2.Add(new List<int>{6,7});
        niveau2.Add(new List<int>{4,5});
        niveau2.Add(new List<int>{1,2});
        niveau2.Add(new List<int>{3,5});
		
		List<List<int>> niveau3 = new List<List<int>>();
        niveau3.Add(new List<int>{4,2,7});
        niveau3.Add(new List<int>{1,3,6});
		niveau3.Add(new List<int>{4,5,6});
		
		List<List<int>> niveau4 = new List<List<int>> ();
        niveau4.Add(new List<int>{4,2,3,6});
        niveau4.Add(new List<int>{1,4,5,7});

		List<List<int>> niveau5 = new List<List<int>> ();
        niveau5.Add(new List<int>{1,2,3,4,5,6,7});

		// on mélange
		niveau1.Shuffle (5);
		niveau2.Shuffle (5);
		niveau3.Shuffle (5);
		niveau4.Shuffle (5);

		// Levels are appended in order, so any reordering from Shuffle stays inside its level.
		// niveau5 has a single entry and is not shuffled.
		tabPhrases.AddRange (niveau1);
		tabPhrases.AddRange (niveau2);
		tabPhrases.AddRange (niveau3);
		tabPhrases.AddRange (niveau4);
		tabPhrases.AddRange (niveau5);
		
		// Each toggle starts on only for the current mode; the string names the method the toggle
		// calls.
		addBtToggle(1,"BoutonInstruments1",(SceneBase.mode == "libre"),"setModeLibre");
		addBtToggle(2,"BoutonInstruments2",(SceneBase.mode == "quiz"),"setModeQuiz");
		addBtToggle(3,"BoutonInstruments3",(SceneBase.mode == "guide"),"setModeGuide");

		stopAllZikos();
	}

	public override void initGame()
	{
		base.initGame ();
				
		camScene.targetTexture = null;
		camScene.orthographic = true;
		// Zoom is interpolated on the screen ratio: at 4:3 the size is 0.298, at 16:9 it is 0.298
		// + 0.11 = 0.408, and ratios in between fall linearly between the two.
		camScene.orthographicSize = 0.298f+0.11f*((screenRatio-4f/3f)/(16f/9-4f/3));
		
		piano.GetComponent<Canvas>().worldCamera = camScene;
		canvas.GetComponent<Canvas>().worldCamera = camScene;
		
		for (int i=1;i<=7;i++) {
			SimpleUiButton.CreateComponent(fic("bt"+i), i, SimpleUiButton.Transition.ColorTint).onBtUp = clicInstru;
		}
		// Without interfGame.instance, free mode is not offered and the page always opens in quiz.
		if (!interfGame.instance) {
			mode = "quiz";
		}

		// Any other value, including "guide", opens the piano.
		if(mode == "libre")
			modeLibre();
		else if(mode == "quiz") {
			modeQuiz();
		} else {
			modePiano();
		}
		
	}

	/// <summary>
	/// Kills current SFX first so replaying a question does not stack a second set of tracks; each
	/// track is parented to this page.
	/// </summary>
	void launchSounds() {
		ClipSon.killSFX(true);
		son1 = ClipSon.create("instruments_trompette","sfx",0,true);
		son2 = ClipSon.create("instruments_batterie","sfx",0,true);
		son3 = ClipSon.create("instruments_flute","sfx",0,true);
		son4 = ClipSon.create("instruments_guitare","sfx",0,true);
		son5 = ClipSon.create("instruments_violon","sfx",0,true);
		son6 = ClipSon.create("instruments_contrebasse","sfx",0,true);
		son7 = ClipSon.create("instruments_piano","sfx",0,true);
		
		// List order fixes which track each button number controls: 1 trumpet through 7 piano.
		sons =  new List<ClipSon>{son1,son2,son3,son4,son5,son6,son7};
		son1.transform.SetParent (transform);
		son2.transform.SetParent (transform);
		son3.transform.SetParent (transform);
		son4.transform.SetParent (transform);
		son5.transform.SetParent (transform);
		son6.transform.SetParent (transform);
		son7.transform.SetParent (transform);
	}

	void modeLibre() {
		mode = "libre";
		canvas.SetActive(true);
		piano.SetActive(false);
		ClipSonArray.create(new List<string>{"instruments_titre1","delay0.5","instruments_introduction1","delay0.5","instruments_instruction1"});

		launchSounds ();		
	}

	/// <summary>
	/// kill blocks answers until the instructions and any level announcement finish and changeNiveau
	/// sets the question's mix.
	/// </summary>
	void modeQuiz() {
		kill = true;
		mode = "quiz";
		canvas.SetActive(true);
		piano.SetActive(false);
		ClipSonArray csa = ClipSonArray.create(new List<string>{"instruments_titre2","delay0.5","instruments_instruction2"});
		csa.finSon = askQuestion;
	}

	/// <summary>
	/// Tracks are recreated and animations stopped for every question. When a new level begins, its
	/// announcement plays first and changeNiveau runs when it ends; otherwise changeNiveau runs at
	/// once.
	/// </summary>
	void askQuestion() {
		launchSounds ();
		stopAllZikos ();
		ClipSonArray csa = null;
		// These numbers are the first question of each level: 1, 1+7=8, 8+4=12, 12+3=15 and
		// 15+2=17.
		if (numQuestion == 1) {
			csa = ClipSonArray.create (new List<string>{ "instruments_n1" });
		} else if (numQuestion == 8) {
			csa = ClipSonArray.create (new List<string>{ "instruments_n2" });
		} else if (numQuestion == 12) {
			csa = ClipSonArray.create (new List<string>{ "instruments_n3" });
		} else if (numQuestion == 15) {
			csa = ClipSonArray.create (new List<string>{ "instruments_n4" });
		} else if (numQuestion == 17) {
			csa = ClipSonArray.create (new List<string>{ "instruments_n5" });
		}
		if (csa != null) {
			csa.finSon = changeNiveau;
		} else {
			changeNiveau();
		}

	}

	void changeNiveau() {
		// Only listed instruments stay audible; for {6,7}, sons[5] and sons[6] get volume 1 and
		// the other five get 0.
		List<int> couleurs = tabPhrases[numQuestion-1];
		for (int i=1; i<8; i++) {
			if (couleurs.IndexOf (i) != -1) {
				sons[i-1].setVolume(1);
			} else {
				sons[i-1].setVolume(0);
			}
		}
		tabTrouves = new List<int>();
		kill = false;
	}

	void clicInstru(object _num) {
		if (mode == "libre") {
			clicInstruLibre (_num);
		} else {
			clicInstruQuiz (_num);
		}
	}

	void clicInstruLibre(object _num) {
		ClipSonArray.kill ();
		int num = Convert.ToInt32 (_num);
		// The volume is read back as the on/off state, so any volume other than 1 counts as off.
		ClipSon s = sons [num-1];
		if (s.volume == 1) {
			s.setVolume(0);
			findMovieClip(canvas.transform.Find("instruments").Find("i"+num).gameObject).GetComponent<GAFMovieClip>().stop();
		} else {
			s.setVolume(1);
			findMovieClip(canvas.transform.Find("instruments").Find("i"+num).gameObject).GetComponent<GAFMovieClip>().play();
		}
	}
	
	void stopAllZikos() {
		for (int i=1; i<8; i++) {
			findMovieClip(canvas.transform.Find("instruments").Find("i"+i).gameObject).GetComponent<GAFMovieClip>().stop();
		}
	}


	void clicInstruQuiz(object _num) {
		// kill also guards tabTrouves, which does not exist until the first changeNiveau.
		if (kill) return;
		int num = Convert.ToInt32 (_num);
		List<int> couleurs = tabPhrases[numQuestion-1];
		// A second tap on an instrument already found fails this test and counts as a wrong
		// answer.
		if (couleurs.IndexOf(num) != -1 && tabTrouves.IndexOf(num) == -1) {
			tabTrouves.Add(num);
			good ();
			pouf (new Vector3(), true);
			findMovieClip(canvas.transform.Find("instruments").Find("i"+num).gameObject).GetComponent<GAFMovieClip>().play();

			if (tabTrouves.Count == couleurs.Count) {
				// phrase finie
				kill = true;
				// coupeSFX, set as the sequence's event handler, silences the tracks during the
				// praise; a new question starts only when the sequence ends.
				ClipSonArray csa = ClipSonArray.create (new List<string>{ "delay1.5", "evenementcoupeSFX", SoundsUtils.randomBravo(), "delay1"});
				csa.evenement = coupeSFX;
				// After question 17 the count equals tabPhrases.Count, so fin runs instead of
				// another question.
				if (numQuestion < tabPhrases.Count) {
					numQuestion ++;
					csa.finSon = askQuestion;
				} else {
					Debug.Log ("fini");
					csa.finSon = fin;
				}
			}
		} else {
			bad ();
		}
	}

	// The toolbar's three toggles: each sets the mode and reloads the page in it.
	void setModeLibre() {
		mode = "libre";
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	void setModeQuiz() {
		mode = "quiz";
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	void setModeGuide() {
		mode = "guide";
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The event name is not used; every event kills all SFX.
	/// </summary>
	void coupeSFX(string name) {
		ClipSon.killSFX (true);
	}

	void fin() {
		ClipSonArray.create (new List<string>{ "instruments_conclusion2" });
		kill = true;
		stopAllZikos ();

	}

	#region PIANO

	/// <summary>
	/// Hides the instrument canvas, wires three song buttons, the lights button and the 25 keys,
	/// then loads song 1.
	/// </summary>
	void modePiano() {
		ClipSon.killSFX (true);
		mode = "piano";
		canvas.SetActive(false);
		piano.SetActive(true);

		clavier = fip ("clavier");
		partition1 = fip ("partition1");
		partition2 = fip ("partition2");
		partition3 = fip ("partition3");

		SimpleUiButton.CreateComponent(fip("btChanson1"), 1, SimpleUiButton.Transition.ColorTint).onBtUp = selectChanson;	
		SimpleUiButton.CreateComponent(fip("btChanson2"), 2, SimpleUiButton.Transition.ColorTint).onBtUp = selectChanson;
		SimpleUiButton.CreateComponent(fip("btChanson3"), 3, SimpleUiButton.Transition.ColorTint).onBtUp = selectChanson;

		SimpleUiButton.CreateComponent(fip("btLumiere"), null, SimpleUiButton.Transition.ColorTint).onBtUp = changeOption;
		
		GameObject t;
		// Keys are numbered 1 to 25. A key plays on onBtEnter, and exitTouche handles onBtExit.
		for (int i = 1; i < 26; i++) {
			t = clavier.transform.Find ("touches").Find ("touche" + i).gameObject;
			SimpleUiButton.CreateComponent(t, i, SimpleUiButton.Transition.ColorTint).onBtEnter = clicTouche;
			SimpleUiButton.CreateComponent(t, i, SimpleUiButton.Transition.ColorTint).onBtExit = exitTouche;
		}
		// This also sets currentPartition, which changeOption later reloads.
		selectChanson (1);

		ClipSonArray.create(new List<string>{"instruments_titre3","delay0.5","instruments_instruction3"});
	}

	/// <summary>
	/// Shows only the chosen score and marks its button. It then collects the score's notes and
	/// restarts the song from the beginning.
	/// </summary>
	void selectChanson(object _num) {
		int num = Convert.ToInt32(_num);
		currentPartition = num;
		ClipSonArray.create (new List<string>{"instruments_chanson"+num});

		if(num == 1) {
			partition = partition1;
			fip("btChanson1").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson1_On");
			fip("btChanson2").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson2_Off");
			fip("btChanson3").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson3_Off");
			partition1.SetActive(true);
			partition2.SetActive(false);
			partition3.SetActive(false);
		} else if(num == 2) {
			partition = partition2;
			fip("btChanson2").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson2_On");
			fip("btChanson1").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson1_Off");
			fip("btChanson3").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson3_Off");
			partition1.SetActive(false);
			partition2.SetActive(true);
			partition3.SetActive(false);
		} else if(num == 3) {
			partition = partition3;
			fip("btChanson3").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson3_On");
			fip("btChanson1").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson1_Off");
			fip("btChanson2").GetComponent<Image>().sprite = Resources.Load<Sprite>("hd/Pianoseb/BoutonChanson2_Off");
			partition1.SetActive(false);
			partition2.SetActive(false);
			partition3.SetActive(true);
		}

		// Note order is the order of uneNote children under "notes", and nextNote steps through it
		// in that order.
		notesListe = partition.transform.Find("notes").GetComponentsInChildren<uneNote> ();

		resetAll ();
		// The first nextNote raises numNote from 0 to 1 and lights note 1 if lights are on.
		Invoke ("nextNote", 0.1f);

		
	}

	/// <summary>
	/// Each press plays its note. With lights on and a song running, pressing the key of the lit
	/// note unlights it and lights the next one 0.3 s later.
	/// </summary>
	void clicTouche(object _num) {
		resetTouches ();
		ClipSonArray.kill ();
		int num = Convert.ToInt32 (_num);
		int numNoteAttendue = 0;
		// numNote is 0 until the song's first note is lit.
		if (!chansonEnded && lumiereActive && numNote > 0) {
			// A note's pad number is (type - 1) * 7 + couleur; type 2 with couleur 3 gives pad 10,
			// which getNumTouche maps to key 17.
			numNoteAttendue = getNumTouche ((notesListe [numNote-1].type - 1) * 7 + notesListe [numNote-1].couleur);
			if (num == numNoteAttendue) {
				// Passing false unlights the score and pads but keeps numNote and chansonEnded, so
				// the song moves on instead of restarting.
				resetAll(false);
			}
		}
				
		sfx ("PianoNote" + num);
	

		GameObject t = clavier.transform.Find ("touches").Find ("touche" + num).gameObject;

		// The pressed key is shown fully opaque: dark grey for black keys, white for white keys.
		if (noires.IndexOf(num) != -1) {
			t.GetComponent<Image>().color = new Color32(80,80,80,255);
		} else {
			t.GetComponent<Image>().color = new Color32(255,255,255,255);
		}

		// With lights off numNoteAttendue stays 0, which is no key, so a song never advances from
		// presses.
		if (!chansonEnded && lumiereActive && num == numNoteAttendue) {
			Invoke ("nextNote", 0.3f);
		}

	}

	/// <summary>
	/// Only black keys are made transparent again on exit; white keys stay pressed until the next
	/// resetTouches.
	/// </summary>
	void exitTouche(object _num) {

		int num = Convert.ToInt32 (_num);
		if (noires.IndexOf(num) == -1) {
			return;
		}

		

		GameObject t = clavier.transform.Find ("touches").Find ("touche" + num).gameObject;

		t.GetComponent<Image>().color = new Color32(80,80,80,0);
	}

	void nextNote() {
		// A second call still pending, from a key pressed twice or a song restarted, would skip a note.
		CancelInvoke ("nextNote");
		numNote ++;
		// Finishes once past the last note; an empty score ends on the first call.
		if (numNote == notesListe.Length+1) {
			finChanson();
			return;
		}
		// With lights off the counter still advances once per selectChanson, but nothing is lit;
		// turning lights on restarts from 0.
		if (!lumiereActive)
			return;

		notesListe [numNote-1].select (true);
		int np = (notesListe [numNote-1].type - 1) * 7 + notesListe [numNote-1].couleur;
		GameObject p = clavier.transform.Find ("pastilles").Find ("note"+np).gameObject;
		p.GetComponent<uneNote> ().select (true);
		GameObject t = clavier.transform.Find ("touches").Find ("touche" + getNumTouche(np)).gameObject;
		// This exact tint marks the expected key; resetTouches skips any key with it, so both
		// values must change together.
		t.GetComponent<Image>().color = new Color32(208,239,252,200);
		
	}

	void finChanson() {
		Debug.Log ("fin");
		chansonEnded = true;
		ClipSonArray.create (new List<string>{"delay0.5","instruments_conclusion3"});
	}

	/// <summary>
	/// Switching lights on reloads the current song, replaying its title sound and starting at note
	/// 1. Switching off only clears the highlights.
	/// </summary>
	void changeOption(object obj) {
		lumiereActive = !lumiereActive;
		resetAll ();
		if (lumiereActive) {
			fip ("btLumiere").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("hd/Pianoseb/BoutonLumieres_On");
			selectChanson (currentPartition);
		} else {
			fip ("btLumiere").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("hd/Pianoseb/BoutonLumieres_Off");
		}
	}

	void resetTouches() {
		// Pads 1 to 15 map to the 15 white keys, so black keys are not touched here.
		for (int o = 1; o < 16; o++) {
			GameObject t = clavier.transform.Find ("touches").Find ("touche" + getNumTouche (o)).gameObject;
			if (t.GetComponent<Image> ().color == new Color32 (208, 239, 252, 200)) {
				continue;
			}
			t.GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
		}
	}

	void resetAll(bool fin = true) {

		foreach (uneNote o in notesListe) {
			o.select(false);
		}
		for (int o = 1; o < 16; o++) {
			clavier.transform.Find ("pastilles").Find ("note"+o).gameObject.GetComponent<uneNote> ().select (false);
		}
		resetTouches ();
		if (fin == true) {
			chansonEnded = false;
			numNote = 0;
			// Restarting also unlights the key that resetTouches keeps for the expected note.
			for (int o = 1; o < 16; o++) {
				clavier.transform.Find ("touches").Find ("touche" + getNumTouche (o)).gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			}
		}
	}

	/// <summary>
	/// Maps pads 1 to 15 to the white-key numbers in rising order, skipping the keys listed in
	/// noires. Any other pad gives key 1.
	/// </summary>
	int getNumTouche(int numPastille) {
		int num;

		switch(numPastille) {
		case 1: num= 1;break;
		case 2: num= 3;break;
		case 3: num= 5;break;
		case 4: num= 6;break;
		case 5: num= 8;break;
		case 6: num= 10;break;
		case 7: num= 12;break;
		case 8: num= 13;break;
		case 9: num= 15;break;
		case 10: num= 17;break;
		case 11: num= 18;break;
		case 12: num= 20;break;
		case 13: num= 22;break;
		case 14: num= 24;break;
		case 15: num= 25;break;
		default: num=1;break;
		}
		return num;
	}

	/// <summary>
	/// Finds a direct child of the piano root by name.
	/// </summary>
	public GameObject fip(string name){
		return piano.transform.Find (name).gameObject;
	}

	#endregion
}
