/*
 * Runs an image quiz of three rounds over five shuffled subjects. Each question shows three
 * pictures and plays a question clip, and a correct click advances to the next question. Start
 * shuffles the subject list and five 1–3 orders, then fills the buttons. After the intro clips,
 * initGame calls askQuestion. clicBt plays an answer clip whose end calls suite, which advances
 * the counters and either sets up the next question or ends the game after fifteen questions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Page5 : SceneBase
{
	GameObject canvas;
	List<int> quizList;
	List<int> ordre1;
	List<int> ordre2;
	List<int> ordre3;
	List<int> ordre4;
	List<int> ordre5;
	List<List<int>> ordres;
	int numSuperQuestion = 1;
	int numQuestion = 1;
	/// <summary>
	/// While true, clicks are ignored; it starts true so buttons do nothing during the intro, and
	/// it is set again after a correct answer so the answer clip cannot be interrupted by repeat
	/// clicks.
	/// </summary>
	bool kill = true;
	
	
	public Page5()
	{
		this.quizList = new List<int> { 1, 2, 3, 4, 5 };
		this.ordre1 = new List<int> { 1, 2, 3 };
		this.ordre2 = new List<int> { 1, 2, 3 };
		this.ordre3 = new List<int> { 1, 2, 3 };
		this.ordre4 = new List<int> { 1, 2, 3 };
		this.ordre5 = new List<int> { 1, 2, 3 };
	}
	


	public override void Start ()
	{
		base.Start ();
		
		fullScreen();
		canvas = transform.Find("Canvas").gameObject;
		
		quizList.Shuffle();
		ordre1.Shuffle();
		ordre2.Shuffle();
		ordre3.Shuffle();
		ordre4.Shuffle();
		ordre5.Shuffle();
		
		// Picture orders are picked by the round number in setUpEcran and by the question number
		// in askQuestion and clicBt, so all five are kept in one indexable list.
		ordres = new List<List<int>>{ordre1,ordre2,ordre3,ordre4,ordre5}; 
		
		setUpEcran();
	}

	public override void initGame ()
	{
		base.initGame ();

		canvas.GetComponent<Canvas>().worldCamera = camScene;
		GameObject bt;
		
		for (int i = 1; i < 4; i++)
		{
			bt = fic("bt" + i);
			SimpleUiButton.CreateComponent(bt, i).onBtUp = clicBt;
		}
		
		ClipSonArray.create(new List<string> {
			"architecture_titre",
			"delay0.5",
			"architecture_instruction"
		}).finSon = askQuestion;
	}

	void setUpEcran()
	{
		// For example, with quizList[0] = 4 and ordres[0] = {2, 3, 1}, bt1 gets
		// "textures/archi/img4_2", bt2 "img4_3" and bt3 "img4_1".
		canvas.transform.Find ("bt1").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("textures/archi/img" + quizList [numQuestion - 1] + "_" + ordres [numSuperQuestion - 1] [0]);
		canvas.transform.Find ("bt2").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("textures/archi/img" + quizList [numQuestion - 1] + "_" + ordres [numSuperQuestion - 1] [1]);
		canvas.transform.Find ("bt3").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("textures/archi/img" + quizList [numQuestion - 1] + "_" + ordres [numSuperQuestion - 1] [2]);
	}

	void askQuestion ()
	{
		// Reopens clicks only once the question is asked.
		kill = false;
		ClipSonArray.create(new List<string> {
			"architecture_question_" + quizList[numQuestion-1] + "_" + ordres[numQuestion-1][numSuperQuestion-1],
		});
	}
	
	void clicBt (object _num) {
		if (kill) {
			return;
		}
		int num = Convert.ToInt32 (_num);
		// The button id (1–3) picks which shuffled picture number that button shows; it is right
		// when that equals the value askQuestion used to name the question clip.
		if (ordres [numQuestion - 1] [numSuperQuestion - 1] == ordres [numSuperQuestion - 1] [num-1]) {
			kill = true;
			good ();
			pouf (Vector3.zero, true);
			
			ClipSonArray.create (new List<string> {
				"architecture_reponse_" + quizList [numQuestion - 1] + "_" + ordres [numQuestion - 1] [numSuperQuestion - 1]
			}).finSon = suite;
		} else {
			bad ();
		}	
		
	}
	
	void suite()
	{
		numQuestion++;
		// quizList holds five entries, so numQuestion reaching 6 closes a round; numSuperQuestion
		// reaching 4 means three rounds are done.
		if (numQuestion == quizList.Count + 1) {
			numSuperQuestion++;
			if (numSuperQuestion == 4) {
				trace ("fini");
				for (int i = 1; i < 4; i++) {
					// Removing both button components leaves the pictures visible but no longer
					// clickable.
					Destroy (fic("bt"+i).GetComponent<SimpleUiButton>());
					Destroy (fic("bt"+i).GetComponent<Button>());
				}
				ClipSonArray.create (new List<string> {
					"architecture_conclusion",
					"Rejouer"
				});
			} else {
				numQuestion = 1;
				setUpEcran ();
				askQuestion ();
			}
			
		} else {
			setUpEcran();
			askQuestion();
		}
	}
}
