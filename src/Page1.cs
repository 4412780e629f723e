/*
 * Runs a cover page where six GAF animations play one at a time in a fixed ring: violon, peinture,
 * archi, cont, palette, danse, then violon again. Each click method clears everything through
 * stopAll, plays its own clip and hooks the next method to that clip's on_stop_play, so the end of
 * one clip starts the next. Buttons jump into the ring at any picture, and initGame starts the
 * ring at violon after four seconds. A looping ambience and a spoken instruction play over it.
 */
using UnityEngine;
using GAF.Core;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static SceneBase;
using static ClipSon;
using static ListShufflerExtensionMethods;


public class Page1 : SceneBase {
   private GameObject animMC;
   private GameObject btDanse;
   private GameObject btViolon;
   private GameObject btPeinture;
   private GameObject btArchi;
   private GameObject btCont;
   private GameObject btPalette;
   private GameObject archi;
   private GameObject cont;
   private GameObject danse;
   private GameObject violon;
   private GameObject palette;
   private GameObject peinture;
   private GAFMovieClip clip;
   private GameObject canvas;
   public bool zikPlaying = false;


   /// <summary>
   /// Finds the canvas, the buttons and the six animation children; initGame and every click method
   /// use these fields, so Start must run first.
   /// </summary>
   public override void Start() {
      base.Start();
      fullScreen();

      canvas = transform.Find("Canvas").gameObject;
      animMC = transform.Find("couv").gameObject;

      btDanse = canvas.transform.Find("btDanse").gameObject;
      btViolon = canvas.transform.Find("btViolon").gameObject;
      btPeinture = canvas.transform.Find("btPeinture").gameObject;
      btArchi = canvas.transform.Find("btArchi").gameObject;
      btCont = canvas.transform.Find("btCont").gameObject;
      btPalette = canvas.transform.Find("btPalette").gameObject;

      archi = animMC.transform.Find("archi").gameObject;
      cont = animMC.transform.Find("cont").gameObject;
      danse = animMC.transform.Find("danse").gameObject;
      violon = animMC.transform.Find("violon").gameObject;
      palette = animMC.transform.Find("palette").gameObject;
      peinture = animMC.transform.Find("peinture").gameObject;

      // Once mode makes each clip play a single pass and stop, and that stop is what on_stop_play
      // uses to hand over to the next clip.
      findMovieClip(archi).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);
      findMovieClip(cont).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);
      findMovieClip(danse).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);
      findMovieClip(violon).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);
      findMovieClip(palette).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);
      findMovieClip(peinture).GetComponent<GAFMovieClip>().setAnimationWrapMode(GAFWrapMode.Once);

      // Leaves every clip halted and unhooked until lanceAnims or a button starts the ring.
      stopAll();
   }

   /// <summary>
   /// Resets the page: voice and effects are killed, any pending autostart is cancelled, every
   /// chain handler is detached and every clip is stopped. Handlers come off before the clips stop,
   /// so these stops cannot fire a chained call, and each click method then adds exactly one
   /// handler with no duplicates piling up.
   /// </summary>
   private void stopAll() {
      ClipSon.killVoix(true);
      ClipSon.killSFX(true);
      CancelInvoke("lanceAnims");
      findMovieClip(archi).GetComponent<GAFMovieClip>().on_stop_play -= clicCont;
      findMovieClip(cont).GetComponent<GAFMovieClip>().on_stop_play -= clicPalette;
      findMovieClip(danse).GetComponent<GAFMovieClip>().on_stop_play -= clicViolon;
      findMovieClip(violon).GetComponent<GAFMovieClip>().on_stop_play -= clicPeinture;
      findMovieClip(palette).GetComponent<GAFMovieClip>().on_stop_play -= clicDanse;
      findMovieClip(peinture).GetComponent<GAFMovieClip>().on_stop_play -= clicArchi;

      findMovieClip(archi).GetComponent<GAFMovieClip>().stop();
      findMovieClip(cont).GetComponent<GAFMovieClip>().stop();
      findMovieClip(danse).GetComponent<GAFMovieClip>().stop();
      findMovieClip(violon).GetComponent<GAFMovieClip>().stop();
      findMovieClip(palette).GetComponent<GAFMovieClip>().stop();
      findMovieClip(peinture).GetComponent<GAFMovieClip>().stop();

   }

   public override void initGame() {
      base.initGame();
      canvas.GetComponent<Canvas>().worldCamera = camScene;

      // Autostarts the ring four seconds in; any click before then cancels this through stopAll.
      Invoke("lanceAnims", 4);

      // Each button enters the ring at its own picture, and the chain carries on from there by
      // itself.
      btDanse.GetComponent<Button>().onClick.AddListener(() => { clicDanse(); });
      btViolon.GetComponent<Button>().onClick.AddListener(() => { clicViolon(); });
      btPeinture.GetComponent<Button>().onClick.AddListener(() => { clicPeinture(); });
      btArchi.GetComponent<Button>().onClick.AddListener(() => { clicArchi(); });
      btCont.GetComponent<Button>().onClick.AddListener(() => { clicCont(); });
      btPalette.GetComponent<Button>().onClick.AddListener(() => { clicPalette(); });

      camScene.targetTexture = null;
      camScene.orthographic = true;
      // Interpolates the orthographic size linearly on screenRatio: 0.298 at 4:3 (1.333) and 0.408
      // at 1.775. For example, a ratio of 1.554 gives 0.298 + 0.11 * 0.5 = 0.353, and ratios
      // outside that range extrapolate past both ends.
      camScene.orthographicSize = 0.298f + 0.11f * ((screenRatio - 4.0f / 3.0f) / (1.775f - 4.0f / 3.0f));
      musique(true);


      // The instruction plays on the voix channel, which stopAll clears with killVoix, so it stops
      // when the first animation starts.
      create("Couverture_Instruction", "voix", 1f, false);
   }


   /// <summary>
   /// Called by name through Invoke and CancelInvoke, so a rename must also change those strings.
   /// </summary>
   public void lanceAnims() {
      clicViolon();
   }

   /// <summary>
   /// The optional clip parameter lets this serve both as an on_stop_play handler, which passes the
   /// finished clip, and as a no-argument button call; the argument is not used.
   /// </summary>
   public void clicViolon(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(violon).GetComponent<GAFMovieClip>().play();
      // Violon ending leads to peinture; stopAll has just removed every other chain handler, so
      // this is the only live one.
      findMovieClip(violon).GetComponent<GAFMovieClip>().on_stop_play += clicPeinture;
      killSFX(true);
      sfx("couverture_violon", 0.5f, false);
   }

   public void clicPalette(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(palette).GetComponent<GAFMovieClip>().play();
      // Palette leads to danse, and danse leads back to violon, which closes the ring.
      findMovieClip(palette).GetComponent<GAFMovieClip>().on_stop_play += clicDanse;
      sfx("couverture_palette", 0.7f, false);
   }

   public void clicArchi(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(archi).GetComponent<GAFMovieClip>().play();
      // Archi leads to cont.
      findMovieClip(archi).GetComponent<GAFMovieClip>().on_stop_play += clicCont;
      sfx("couverture_temple", 0.7f, false);
   }

   public void clicPeinture(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(peinture).GetComponent<GAFMovieClip>().play();
      findMovieClip(peinture).GetComponent<GAFMovieClip>().on_stop_play += clicArchi;
      sfx("couverture_peinture", 0.7f, false);
   }


   public void clicDanse(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(danse).GetComponent<GAFMovieClip>().play();
      findMovieClip(danse).GetComponent<GAFMovieClip>().on_stop_play += clicViolon;
      sfx("couverture_danseuse", 0.7f, false);
   }

   public void clicCont(IGAFMovieClip _Clip = null) {
      stopAll();
      findMovieClip(cont).GetComponent<GAFMovieClip>().play();
      findMovieClip(cont).GetComponent<GAFMovieClip>().on_stop_play += clicPalette;
      sfx("couverture_chat", 0.7f, false);
   }

   /// <summary>
   /// Starts the looping ambience at most once, guarded by zikPlaying; passing false clears the
   /// flag and kills effects.
   /// </summary>
   public void musique(bool launch) {
      if(launch) {
         if(!zikPlaying) {
            zikPlaying = true;
            create("BoucleMusiqueImageries", "ambiance", 0.05f, true);
         }
      }
      else {
         zikPlaying = false;
         killSFX(true);
      }
   }
   public override void Update() {
      base.Update();
   }


   /// <summary>
   /// Cancels an autostart that is still pending and stops the music when the page goes away.
   /// </summary>
   public void OnDestroy() {
      CancelInvoke("lanceAnims");
      musique(false);
   }
}
