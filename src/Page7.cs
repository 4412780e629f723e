/*
 * Shows a video page. Tapping one of two buttons silences narration, allows rotation, and plays a
 * bundled movie full screen, then forces portrait again. When no MainGame instance exists, Start
 * animates the scene to full screen itself; initGame plays the title and instruction clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Page7 : SceneBase
{
	GameObject canvas;
	ClipSonArray csa;

	public Page7()
	{

	}

	public override void Start ()
	{
		base.Start ();

		if (!MainGame.instance) {
			StartCoroutine (animSceneToFullScreen ());
		}
		canvas = transform.Find("Canvas").gameObject;
	}
	
	public override void initGame ()
	{
		base.initGame ();
		csa = ClipSonArray.create (new List<string> {
			"videos_titre",
			"delay1",
			"videos_instruction"
		});
		canvas.GetComponent<Canvas>().worldCamera = camScene;
	}

	public void playVideo1()
	{
		ClipSon.killVoix (false);
		// Autorotation is allowed so the movie can play in landscape.
		Screen.orientation = ScreenOrientation.AutoRotation;
		StartCoroutine (playVideo1Ok());
	}
	IEnumerator playVideo1Ok()
	{
		// On handheld platforms this call pauses Unity while the movie plays, so the following
		// frames run after playback.
		Handheld.PlayFullScreenMovie ("Video1.mp4", Color.black, FullScreenMovieControlMode.Minimal, FullScreenMovieScalingMode.AspectFit);
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		// Restores portrait after the two-frame wait.
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public void playVideo2()
	{
		ClipSon.killVoix (false);
		Screen.orientation = ScreenOrientation.AutoRotation;
		StartCoroutine (playVideo2Ok ());
	}
	IEnumerator playVideo2Ok()
	{
		Handheld.PlayFullScreenMovie ("Video2.mp4", Color.black, FullScreenMovieControlMode.Minimal, FullScreenMovieScalingMode.AspectFit);
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		Screen.orientation = ScreenOrientation.Portrait;
	}
}
