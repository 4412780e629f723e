/*
 * Lets the user pick one of three paintings and one of six styles and shows the matching large
 * picture. initGame gives the image buttons ids 1–3 and the style buttons ids 0–5. Each click
 * stops the narration, stores the choice and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Page8 : SceneBase
{
	GameObject animMC;
	GameObject canvas;
	/// <summary>
	/// Starts at 0, so the first display uses style 0.
	/// </summary>
	int selectedEffect;
	int selectedImage = 1;
	
	public Page8()
	{

	}
	
	public override void Start ()
	{
		base.Start ();

		fullScreen ();
		canvas = transform.Find("Canvas").gameObject;
	}
	
	public override void initGame ()
	{
		base.initGame ();
		canvas.GetComponent<Canvas>().worldCamera = camScene;

		GameObject bt = null;

		for (int i = 1; i < 4; i++) {
			bt = fic ("btImage" + i);
			SimpleUiButton.CreateComponent(bt, i).onBtUp = clicImage;
		}
		for (int i = 0; i < 6; i++) {
			bt = fic ("btStyle" + i);
			SimpleUiButton.CreateComponent(bt, i).onBtUp = clicEffect;
		}

		displayImageBig ();
		
		ClipSonArray.create (new List<string> {
			"peintre_titre",
			"delay0.5",
			"peintre_intoduction",
			"delay0.5",
			"peintre_instruction"
		});
	}

	void clicImage (object _num)
	{
		// Stops any narration still playing so the click is not talked over.
		ClipSonArray.kill ();
		int num = Convert.ToInt32 (_num);
		selectedImage = num;
		displayImageBig();
		sfx ("Bouton", 1, false);
	}

	void clicEffect (object _num)
	{
		ClipSonArray.kill ();
		int num = Convert.ToInt32 (_num);
		selectedEffect = num;
		displayImageBig();
		sfx ("Bouton", 1, false);
	}

	void displayImageBig()
	{
		Image imgBig = fic ("imgBig").GetComponent<Image>();
		// For example, image 2 with style 4 loads "textures/peinture/bigi2s4".
		imgBig.sprite = Resources.Load<Sprite> ("textures/peinture/bigi" + selectedImage + "s" + selectedEffect);

		// Clears previous highlight squares before marking the selected image and style buttons,
		// so only the current pair stays highlighted.
		destroyAllCarres ();
		selectImageCarre (fic ("btImage" + selectedImage), 20, 0);
		selectImageCarre (fic ("btStyle" + selectedEffect), 20, 0);

	}
}
