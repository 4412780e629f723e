/*
 * Drives a sculpting page where the user rotates a model by dragging and removes pieces by tapping
 * with one of two tools. In step 1, pieces under "cubes" are tapped away with the first tool; in
 * step 2, pieces under "nefertiti" are removed with the second. Start deactivates all pieces and
 * gives them mesh colliders. The end of the title clip calls showBloc, which reveals them. Update
 * does both the drag rotation and the tap raycast. After each qualifying tap, testEnd checks
 * whether the current step is finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Page6 : SceneBase
{
	public Sprite pointe;
	public Sprite ciseau;
    public GameObject poussiere;
    private GameObject canvas;
	GameObject nefertiti;

	/// <summary>
	/// True from a press until the pointer moves more than 1% of the screen height; only a
	/// near-stationary press and release counts as a tap.
	/// </summary>
	bool canSculpt;
	bool canRotate;
	Vector3 clickPos;
	Vector3 lastMouse;
	Vector3 currentMouse;
	/// <summary>
	/// Eased between 0 and 1 each frame; it scales the rotation so a drag starts smoothly and
	/// coasts to a stop.
	/// </summary>
	float rotateSpeed;
	/// <summary>
	/// Normalises drag deltas to a 1024-pixel-tall screen, e.g. 0.5 on a 2048-pixel-tall screen.
	/// </summary>
	float speedCoef;
    /// <summary>
    /// 1 while removing "cubes" pieces, 2 while removing "nefertiti" pieces.
    /// </summary>
    int step;

	GameObject animPointe;
	/// <summary>
	/// 0 means no tool; 1 is the point-and-mallet tool and 2 the chisel.
	/// </summary>
	int currentTool;

	ClipSonArray csa;
	private bool consigneOk;
	
	public Page6()
	{

	}

	public override void Awake ()
	{
		base.Awake ();

	}
	
	public override void Start ()
	{
		base.Start ();
		
		canvas = transform.Find("Canvas").gameObject;
		nefertiti = transform.Find("nefertiti").gameObject;
		animPointe = transform.Find ("animPointe").gameObject;

		consigneOk = false;
        step = 1;
		rotateSpeed = 0;
		speedCoef = 1024.0f / Screen.height;
        canSculpt = false;
        canRotate = false;
		currentTool = 0;

		_onPointe ();
		setCollider (nefertiti.transform.GetChild (0));
		setCollider (nefertiti.transform.GetChild (1));
		activeOutils (false);
		fullScreen ();
		if (interfGame.instance) {
			addBt (3, "BoutonPhoto", "shareScreen");
		}

		StartCoroutine(waitOneFrame());
	}
		
	/// <summary>
	/// Waits until the end of the frame before asking a parent to hide the page background.
	/// </summary>
	IEnumerator waitOneFrame()
	{
		yield return new WaitForEndOfFrame();
		SendMessageUpwards ("hideBgPage", SendMessageOptions.DontRequireReceiver);
	}

	void activeOutils(bool b)
	{
		if (b) {
			canvas.transform.Find ("toggleOutils").GetComponent<CanvasGroup> ().alpha = 1;
		} else {
			canvas.transform.Find ("toggleOutils").GetComponent<CanvasGroup>().alpha = 0;
		}
	}

	public override void initGame ()
	{
		base.initGame ();
		csa = ClipSonArray.create (new List<string> {
			"sculpture_titre",
			"delay2"
		});
		csa.finSon = showBloc;
		SendMessageUpwards ("hideBgPage", SendMessageOptions.DontRequireReceiver);
		canvas.GetComponent<Canvas>().worldCamera = camScene;
	}

	void setCollider (Transform container)
	{
		GameObject child;
		// Colliders are needed for the raycast in Update; pieces start hidden until showBloc
		// reactivates them.
		for (int i = 0; i < container.childCount; i++) {
			child = container.GetChild(i).gameObject;
			if (child.name != "Nefertiti_LOD2") {
				child.AddComponent<MeshCollider> ();
				child.SetActive (false);
			} else {
				child.AddComponent<MeshCollider> ();
				child.SetActive (false);
			}		
		}
	}

	void showBloc()
	{
		ClipSonArray.create (new List<string> {
			"sculpture_instructions"
		});
		consigneOk = true;
		activeOutils (true);
		canvas.transform.Find ("Image").gameObject.SetActive (false);
		activeChildren (nefertiti.transform.GetChild (0)); 
		activeChildren (nefertiti.transform.GetChild (1));
	}

	void activeChildren (Transform container)
	{
		GameObject child;
		for (int i = 0; i < container.childCount; i++) {
			child = container.GetChild (i).gameObject;
			child.SetActive (true);
			
		}
	}
		
	public override void Update ()
	{
		base.Update ();
		if (!camScene) {
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			clickPos = Input.mousePosition;
			lastMouse = clickPos;
			canSculpt = true;
			canRotate = true;
		}
		// A drag beyond 1% of screen height turns the press into a rotation only.
		if ((Input.mousePosition-clickPos).magnitude > Screen.height/100.0f) {
			canSculpt = false;
		}

		if (canRotate) {
			currentMouse = Input.mousePosition;
			// Moves 20% of the remaining distance each frame. After release it decays as 0.8ⁿ and
			// drops below the 0.05 threshold after about 14 frames.
			rotateSpeed += (1 - rotateSpeed) * 0.2f;
		} else {
			rotateSpeed += (0 - rotateSpeed) * 0.2f;
		}
		if (rotateSpeed > 0.05f) {
			// Horizontal drag spins around the model's own up axis, and vertical drag tilts around
			// the world X axis. After release, the last frame's delta keeps being applied while
			// rotateSpeed decays, because lastMouse stops updating.
			nefertiti.transform.Rotate (new Vector3 (0, -(currentMouse.x - lastMouse.x) * 0.3f * speedCoef * rotateSpeed, 0), Space.Self);
			nefertiti.transform.Rotate (new Vector3 ((currentMouse.y - lastMouse.y) * 0.3f * speedCoef * rotateSpeed, 0, 0), Space.World);
		}
		if (Input.GetMouseButtonUp (0)) {

			if (canSculpt && currentTool > 0) {
				Ray ray = camScene.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
					// Only direct grandchildren of the model count, and the piece named
					// Nefertiti_LOD2 can never be removed.
					if (hit.collider.gameObject.transform.parent.parent == nefertiti.transform && hit.collider.name != "Nefertiti_LOD2") {
						// A tap counts only when the tool matches the step and the piece belongs
						// to that step's group.
						if ((step == 1 && hit.collider.gameObject.transform.parent.name == "cubes" && currentTool == 1) || (step == 2 && hit.collider.gameObject.transform.parent.name == "nefertiti" && currentTool == 2)) {
							if (currentTool == 2) {
								sfx ("sculpture_ciseau", 1.0f, false);
							}
							if (currentTool == 1) {
								sfx ("sculpture_masse_pointe", 1.0f, false);
							}
							if (consigneOk) {
								ClipSon.killVoix(true);
							}
							Instantiate (poussiere, hit.point, new Quaternion ());
							Vector3 hitScreenPos = camScene.WorldToScreenPoint (hit.point);
							// Re-projects the hit onto the depth of the world origin seen from the
							// camera, so the tool animation appears where the user tapped.
							hitScreenPos = camScene.ScreenToWorldPoint (new Vector3 (hitScreenPos.x, hitScreenPos.y, -camScene.transform.position.z));
							animPointe.transform.position = hitScreenPos;
							animPointe.GetComponent<Animator> ().SetTrigger ("toc");
							Destroy (hit.collider.gameObject);
						}
						// Runs after any hit on a removable piece, even when the tool or group did
						// not match.
						StartCoroutine(testEnd());

					}
				}

			}
			canSculpt = false;
            canRotate = false;
		}

		// Updated last, so next frame's delta covers exactly one frame of movement.
		if (canRotate) {
			lastMouse = Input.mousePosition;
		}

	}

	public void onCiseau(bool newvalue)
	{	
		if (newvalue) {
			sfx ("commun_clic", 1, false);
			if (step == 1) {
				// Choosing the chisel during step 1 plays a warning but still switches the tool.
				ClipSon cs = ClipSon.create ("sculpture_erreur1", "voix", 1, false);
				cs.transform.SetParent (transform);
			}
			currentTool = 2;
			animPointe.transform.Find ("pointe").gameObject.SetActive (true);
			animPointe.transform.Find ("masse").gameObject.SetActive (false);
			animPointe.transform.Find ("pointe").GetComponent<SpriteRenderer> ().sprite = ciseau;
			animPointe.transform.Find ("pointe").localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		}
	}

	public void onPointe(bool newvalue)
	{
		if (newvalue) {
			sfx ("commun_clic", 1, false);
			if (step == 2) {
				ClipSon cs = ClipSon.create ("sculpture_erreur2", "voix", 1, false);
				cs.transform.SetParent (transform);
			}

			_onPointe ();
		}
	}
	void _onPointe()
	{
		currentTool = 1;
		animPointe.transform.Find ("pointe").gameObject.SetActive (true);
		animPointe.transform.Find ("masse").gameObject.SetActive (true);
		animPointe.transform.Find("pointe").GetComponent<SpriteRenderer> ().sprite = pointe;
		// The mallet is shown only for this tool; the chisel hides it.
		animPointe.transform.Find ("pointe").localScale = new Vector3 (0.8f, 0.8f, 0.8f);
	}

    IEnumerator testEnd()
    {
		// Object.Destroy takes effect after the current frame's updates, so waiting lets
		// childCount reflect the piece just removed.
		yield return new WaitForEndOfFrame ();
		Transform container;
		if (step == 1) {
			container = nefertiti.transform.Find ("cubes");
		} else {
			container = nefertiti.transform.Find ("nefertiti");
			
		}
		// Step 2 finishes when one child is left under "nefertiti", which matches the un-removable
		// LOD2 piece if it sits there.
		if ((container.childCount == 0 && step == 1) || (container.childCount == 1 && step == 2)) {
			if (step == 1) {
				ClipSonArray.create (new List<string> {
					"sculpture_instructions2"
				});
				step = 2;
			} else {
				Debug.Log ("end");
				canvas.transform.Find ("toggleOutils").GetComponent<CanvasGroup> ().alpha = 0;
				ClipSonArray.create (new List<string> {
					"sculpture_conclusion"
				});
				animPointe.SetActive(false);
			}
		}
    }

    public void shareScreen()
    {
        int width = (int)(Screen.width * 0.85f);
        int height = width;
        // Builds a square crop 85% of the screen width wide. For a 1000×2000 screen this gives
        // width 850, x = 89, and y = 1000 + 637 − 850 = 787, reduced by 59.5 on the next line to
        // 727.5.
        Rect rectScreen = new Rect((int)(Screen.width * 0.09f) - 1, (int)(Screen.height * 0.5f + width * 3.0f / 4.0f) - height, width, height);
        rectScreen.y -= height * 0.07f;
		_shareScreen ("L'imagerie des arts interactive", "Regarde la jolie sculpture de Nerfertiti que j'ai faite avec l'application de l'Imagerie des Arts !", rectScreen);
    }
	

}
