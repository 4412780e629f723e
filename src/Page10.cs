/*
 * Runs a listening quiz: four tunes are each played in six styles, and the player clicks the
 * picture of the style heard. initGame plays an intro sequence, and startGame then wires six
 * numbered buttons and shuffles the tune and style orders. askQuestion plays the music, clicImage
 * checks the answer, and clicImageGoodSuite advances after each right answer until all 24 are
 * done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GAF.Core;
using static SceneBase;
using static ListShufflerExtensionMethods;
using static ClipSon;


public class Page10 : SceneBase {
   /// <summary>
   /// Set after a right answer so that clicks are ignored until askQuestion clears it.
   /// </summary>
   private bool kill;
   private int idAir = 1;
   private int idStyle = 1;
   private GameObject animMC;

   private GameObject canvas;

   private List<int> listAir;
   private List<int> listStyles;
   /// <summary>
   /// indexZik indexes listAir from 0; indexStyle runs from 1 to 6 and starts at 0, so the first
   /// askQuestion moves it to 1.
   /// </summary>
   private int indexZik;
   private int indexStyle;



   public override void Start() {
      base.Start();
      fullScreen();
      canvas = transform.Find("Canvas").gameObject;
   }

   public override void initGame() {
      base.initGame();

      ClipSonArray sonarr = ClipSonArray.create(new List<string>() { "styles_titre", "delay1", "styles_instruction" });
      // The buttons are wired only after the intro sequence finishes.
      sonarr.finSon = startGame;




      camScene.targetTexture = null;
      camScene.orthographic = true;
      camScene.orthographicSize = 0.298f + 0.11f * ((screenRatio - 4.0f / 3.0f) / (1.775f - 4.0f / 3.0f));
      canvas.GetComponent<Canvas>().worldCamera = camScene;
      cutGaf();
   }

   private void startGame() {
      for(int i = 1; i < 7; i++) {
         GameObject bt = fic("bt" + i);
         // Each button carries its number, which clicImage receives and compares to idStyle.
         SimpleUiButton s = SimpleUiButton.CreateComponent(bt, i, Selectable.Transition.ColorTint);
         s.onBtUp = clicImage;
      }

      listAir = new List<int>() { 1, 2, 3, 4 };
      listStyles = new List<int>() { 1, 2, 3, 4, 5, 6 };
      listAir.Shuffle(5);
      listStyles.Shuffle(5);
      askQuestion();
   }

   private void askQuestion() {
      // After the sixth question of a tune, indexStyle wraps from 7 to 1 and indexZik moves to the
      // next tune; the shuffled style order is the same for every tune.
      indexStyle++;
      if(indexStyle == 7) {
         indexStyle = 1;
         indexZik++;
      }
      idAir = listAir[indexZik];
      idStyle = listStyles[indexStyle - 1];
      kill = false;

      // The first style of each tune announces which tune it is, then plays the music after a
      // half-second delay.
      if(indexStyle == 1) {
         ClipSonArray sonarr = ClipSonArray.create(new List<string>() { "styles_air_" + idAir, "delay0.5" });
         sonarr.finSon = () => {
            joueMusique("musique_" + idAir + "_s" + idStyle);
         };
      }
      else {
         joueMusique("musique_" + idAir + "_s" + idStyle);
      }
   }

   private void clicImage(object _num) {
      if(kill) {
         return;
      }
      int num = Convert.ToInt32(_num);
      if(num == idStyle) {
         pouf(new Vector3(), true);
         kill = true;
         // Leaves four seconds for the style animation and the effect before moving on.
         Invoke("clicImageGoodSuite", 4);
         fic("style" + num).GetComponent<GAFMovieClip>().play();
      }
      else {
         bad();
      }
   }

   private void clicImageGoodSuite() {
      ClipSon.killSFX(true);
      cutGaf();
      // indexStyle 6 with indexZik 3 is the sixth style of the fourth tune, the 24th and last
      // question, so the buttons are removed.
      if(indexStyle == 6 && indexZik == 3) {
         ClipSonArray.create(new List<string>() { "styles_conclusion" });
         for(int i = 1; i < 7; i++) {
            GameObject bt = fic("bt" + i);
            Destroy(bt.GetComponent<Button>());
            Destroy(bt.GetComponent<SimpleUiButton>());
         }
      }
      else {
         Invoke("askQuestion", 1);
      }
   }



   private void joueMusique(string s) {
      trace("on joue : musique_" + idAir + "_s" + idStyle);
      // For example, idAir 2 with idStyle 5 plays musiques/musique_2_s5 on the sfx channel, which
      // killSFX stops.
      ClipSon.create("musiques/" + s, "sfx", 1f, false);
   }

   /// <summary>
   /// Halts all six style animations, before the first question and after each right answer.
   /// </summary>
   private void cutGaf() {
      for(int i = 1; i < 7; i++) {
         GameObject bt = fic("style" + i);
         bt.GetComponent<GAFMovieClip>().stop();
      }
   }
}
