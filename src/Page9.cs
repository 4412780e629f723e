/*
 * Runs a jigsaw page: initGame wires three difficulty buttons, and the chosen one names the child
 * container whose pieces initPuzzle builds. Each piece masks its own copy of the full picture, so
 * it shows only its own part of the image, and is then scattered into a shuffled slot. Dragging
 * and releasing a piece either snaps it home and locks it, or tweens it back to its scattered
 * spot. numOk counts locked pieces, and once it reaches envracList.Count the closing effects and
 * sound play. A separate screenshot path saves part of the screen to a PNG and hands it to an
 * Android share intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using GAF.Core;
using System.IO;

public class Page9 : SceneBase
{
    private Canvas canvasPuzzle;
    private Image puzzleFull;

    private List<GameObject> envracList;
    private GameObject puzzleContainer;
    private GameObject boutons;
    private int numOk;

    private GAFMovieClip anim;
    private bool sonJoue;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        fullScreen();
    }

    public override void initGame()
    {
        base.initGame();
        // Queues the title, a delay and the instructions, which selectDifficulty or a piece press
        // cuts off with ClipSonArray.kill.
        ClipSonArray.create(new List<string> { "puzzle_titre", "delay1", "puzzle_instruction" });

        numOk = 0;
        canvasPuzzle = transform.Find("CanvasPuzzle").GetComponent<Canvas>();
        canvasPuzzle.worldCamera = camScene;
        puzzleFull = canvasPuzzle.transform.Find("puzzlefull").GetComponent<Image>();
        boutons = canvasPuzzle.transform.Find("boutons").gameObject;
        
        Button easyButton = boutons.transform.Find("easy").GetComponent<Button>();
        Button mediumButton = boutons.transform.Find("medium").GetComponent<Button>();
        Button hardButton = boutons.transform.Find("hard").GetComponent<Button>();
        
        // Each button passes its own name as the argument, and initPuzzle looks up a container
        // child by that exact name.
        SimpleUiButton.CreateComponent(easyButton.gameObject, "easy", Selectable.Transition.ColorTint).onBtUp = selectDifficulty;
        SimpleUiButton.CreateComponent(mediumButton.gameObject, "medium", Selectable.Transition.ColorTint).onBtUp = selectDifficulty;
        SimpleUiButton.CreateComponent(hardButton.gameObject, "hard", Selectable.Transition.ColorTint).onBtUp = selectDifficulty;
    }

    private void selectDifficulty(object _difficulty)
    {
        ClipSonArray.kill();
        sfx("demiBouton");
        
        string difficulty = (string)_difficulty;

        puzzleFull.gameObject.SetActive(false);        
        boutons.SetActive(false);

        initPuzzle(difficulty);
    }

    private void initPuzzle(string difficulty)
    {
        // The container must hold "fond", "ordonnedPieces" and "envrac" children.
        puzzleContainer = canvasPuzzle.transform.Find(difficulty).gameObject;
        puzzleContainer.SetActive(true);

        // Moving the hidden full image onto "fond" sets the world position that every masked copy
        // below inherits.
        puzzleFull.transform.position = puzzleContainer.transform.Find("fond").position;

        GameObject ordonnedPieces = puzzleContainer.transform.Find("ordonnedPieces").gameObject;
        GameObject envracContainer = puzzleContainer.transform.Find("envrac").gameObject;

        // Needs at least as many slots under envrac as there are pieces, or GetChild throws.
        int max = ordonnedPieces.transform.childCount;
        envracList = new List<GameObject>();
        for (int i = 0; i < max; i++)
        {
            envracList.Add(envracContainer.transform.GetChild(i).gameObject);
        }

        envracList.Shuffle(5);

        for (int i = 0; i < max; i++)
        {
            // Always child 0, because each piece leaves ordonnedPieces further down, so the next
            // one moves up to index 0.
            Image piece = ordonnedPieces.transform.GetChild(0).GetComponent<Image>();
            // Created while the piece still sits at its solved place, before any move; onUpPiece
            // reads its initial values as the snap target.
            DestinationProperties.CreateComponent(piece.gameObject);

            // The Mask clips the child copy of the full image to this piece's shape.
            piece.gameObject.AddComponent<Mask>();

            GameObject newPuzzleFullPiece = Instantiate(puzzleFull).gameObject;
            newPuzzleFullPiece.SetActive(true);
            newPuzzleFullPiece.transform.position = puzzleFull.transform.position;
            // SetParent keeps the world position here, so the copy stays lined up with "fond" and
            // the mask shows the matching region.
            newPuzzleFullPiece.transform.SetParent(piece.transform);

            // The int overload of Random.Range excludes the upper bound, so the tilt is 0 to 29
            // degrees.
            piece.transform.rotation = Quaternion.Euler(new Vector3(0,0,Random.Range(0,30)));
            // Parenting to the shuffled slot and zeroing the local position puts the piece on that
            // slot, and the second SetParent keeps that world spot under the envrac container.
            piece.transform.SetParent(envracList[i].transform);
            piece.transform.localPosition = new Vector3();
            piece.transform.SetParent(envracContainer.transform);

            newPuzzleFullPiece.transform.localScale = new Vector3(1, 1, 1);
            piece.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            
            // Created after scattering, so it records the spot a wrongly dropped piece tweens back
            // to.
            InitialProperties.CreateComponent(piece.gameObject);

            piece.gameObject.AddComponent<DragHandler>().IsDragable = true;
            SimpleUiButton button = SimpleUiButton.CreateComponent(piece.gameObject, piece.gameObject, Selectable.Transition.ColorTint);
            button.onBtUp = onUpPiece;
            button.onBtDown = onDownPiece;
        }
    }

    /// <summary>
    /// SetAsLastSibling draws the held piece above the others, and it loses its tilt and 0.7 scale
    /// while dragged.
    /// </summary>
    private void onDownPiece(object piece)
    {
        ClipSonArray.kill();
        sfx("demiBouton");
        (piece as GameObject).transform.SetAsLastSibling();
        (piece as GameObject).transform.localRotation = Quaternion.Euler(new Vector3());
        (piece as GameObject).transform.localScale = new Vector3(1, 1, 1);
    }

    private void onUpPiece(object piece)
    {
        DestinationProperties destP = (piece as GameObject).GetComponent<DestinationProperties>();

        // Compares local positions, so a drop within 100 units of the stored target counts as
        // correct.
        float distance = (destP.initialPosition - (piece as GameObject).transform.localPosition).magnitude;
        if (distance < 100)
        {
            (piece as GameObject).transform.localPosition = destP.initialPosition;
            (piece as GameObject).transform.localRotation = destP.initialRotation;
            (piece as GameObject).transform.localScale = destP.initialScale;

            // Removing the drag and button components locks a placed piece, so each one can add to
            // numOk only once.
            Destroy((piece as GameObject).GetComponent<DragHandler>());
            Destroy((piece as GameObject).GetComponent<SimpleUiButton>());

            numOk++;
            pouf(new Vector3(), true);
            sfx("magie");

            if (numOk >= envracList.Count)
            {
                StartCoroutine(megaPouf());
            }
        }
        else
        {
            sfx("Commun_Plop_SFX");
            InitialProperties initP = (piece as GameObject).GetComponent<InitialProperties>();
            (piece as GameObject).transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            // Scale resets at once, but the tilt is restored only when the 0.2 second tween ends.
            LeanTween.moveLocal((piece as GameObject), initP.initialPosition, 0.2f).setOnComplete(() =>
            {
                (piece as GameObject).transform.localRotation = initP.initialRotation;
            }).setEase(LeanTweenType.easeInOutCubic);
        }
    }

    /// <summary>
    /// Three bursts 0.1 seconds apart at the pouf1 to pouf3 markers, converted to screen
    /// coordinates, then the conclusion clip after 0.7 seconds.
    /// </summary>
    private IEnumerator megaPouf()
    {
        yield return new WaitForSeconds(0.1f);
        sfx("magie");

        pouf(camScene.WorldToScreenPoint(canvasPuzzle.transform.Find("pouf1").position), true);

        yield return new WaitForSeconds(0.1f);
        sfx("magie");
        pouf(camScene.WorldToScreenPoint(canvasPuzzle.transform.Find("pouf2").position), true);

        yield return new WaitForSeconds(0.1f);
        sfx("magie");
        pouf(camScene.WorldToScreenPoint(canvasPuzzle.transform.Find("pouf3").position), true);
        yield return new WaitForSeconds(0.7f);

        ClipSonArray.create(new List<string> { "puzzle_conclusion" });
    }

    public override void Update()
    {
        // Falling below frame 35 re-arms the flag, so the sound fires once per pass through frame
        // 36 or later.
        if (anim && findMovieClip(anim.gameObject).GetComponent<GAFMovieClip>().currentFrameNumber < 35)
        {
            sonJoue = false;
        }

        if (anim && sonJoue == false)
        {
            if (findMovieClip(anim.gameObject).GetComponent<GAFMovieClip>().currentFrameNumber >= 36) {
                sonJoue = true;
                sfx("Produits-Vache");
            }
        }        
    }

    public void shareColoriage()
    {
        StartCoroutine(ShareScreenShot());
    }

    private IEnumerator ShareScreenShot()
    {
        {
            var filePath = Path.Combine(Application.persistentDataPath, "screenshot.png");
            // Removes the previous capture and waits until it is gone, so the share cannot pick up
            // an old image.
            File.Delete(filePath);

            while (File.Exists(filePath))
            {
                yield return null;
            }

            // ReadPixels has to run after rendering finishes, which is why the capture waits for
            // the end of the frame.
            yield return new WaitForEndOfFrame();
            captureScreenshot(filePath);

            // Waits seven more frames after the file write before the Android intent is built.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            filePath = Path.Combine(Application.persistentDataPath, "screenshot.png");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePath);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Un joli coloriage !");

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Je t'envoie un joli coloriage réalisé avec l'application Imagerie de l'éveil interactive !");

            intentObject.Call<AndroidJavaObject>("setType", "image/*");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
        }
        Debug.Log("fin screenshot");
    }

    private void captureScreenshot(string path)
    {
        Debug.Log("capture " + path);
        // The width is 90% of the screen and the height is 1.15 times that; on a 1000 by 2000
        // screen that gives 900 by 1035.
        int w = (int)(Screen.width * 0.9f);
        int h = (int)(w * 1.15f);
        Texture2D capture = new Texture2D(w,h,TextureFormat.RGB24,false);
        // For that screen, x is 50 - 1 = 49 and y is (int)(1000 - 465.75) = 534, a 5% side margin
        // with the rect centred vertically.
        capture.ReadPixels(new Rect((int)(Screen.width * 0.05f) - 1, (int)(Screen.height*0.5f - h*0.45f), w, h), 0, 0);
        capture.Apply();

        var bytes = capture.EncodeToPNG();
        // The texture is destroyed right after encoding, and only the PNG bytes are written.
        Destroy(capture);

        File.WriteAllBytes(path, bytes);
    }
}
