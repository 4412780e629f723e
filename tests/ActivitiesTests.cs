/*
 * Each test starts a Session on one page and drives it with text commands such as wait, tap, mouse
 * down, move and up, drag and enable. It then checks two things: the lines that run returns, and
 * the state of objects looked up by path. The stubs print a line for each sound, film, orientation
 * change and Android call, so those lines show what the page did. The shared helper checks a share
 * in two ways: it reads screenshot.png from Application.persistentDataPath, and it looks for the
 * intent lines in the printed output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The activities of Page4, Page6, Page7, Page9 and the collider component, run through the host.</summary>
public class ActivitiesTests {
	static bool active(string path) {
		return Commands.find(path).activeSelf;
	}

	/// <summary>The capture written as a PNG of that size, and the share intent sent with it.</summary>
	static void shared(string printed, string subject, int width, int height) {
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"));
		// A PNG starts with its signature and then the IHDR chunk, which has a 4-byte length and a
		// 4-byte type. The big-endian width is therefore at bytes 16 to 19 and the height at bytes
		// 20 to 23. For example, a width of 752 is stored as 0, 0, 2, 240.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.Equal(width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		Assert.Equal(height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		Assert.Contains("putExtra(EXTRA_STREAM, android.net.Uri.parse(file://", printed);
		Assert.Contains("putExtra(EXTRA_SUBJECT, " + subject + ")", printed);
		Assert.Contains("startActivity(android.content.Intent)", printed);
	}

	[Fact]
	public void Page4PortraitPartsImagesDeleteAndPhoto() {
		Session s = new Session("Page4");
		s.run("wait 1", "tap Page4/Canvas/toggleimage/image1");
		// After image1 is tapped, only the first of the five head variants is active.
		Assert.Equal(new[] { true, false, false, false, false }, Enumerable.Range(1, 5).Select(i => active("Page4/Canvas/tete/tete" + i)));
		Assert.False(active("Page4/Canvas/pointille"));
		s.run("tap Page4/Canvas/toggleparts/nez");
		// Resources.Load names each placeholder after its path, so the sprite's name shows which
		// texture the part toggle loaded into the third image button.
		Assert.Equal("textures/arsimboldo/nez3", Session.get<Image>("Page4/Canvas/toggleimage/image3").sprite.name);
		s.run("tap Page4/Canvas/toggleimage/image2");
		Assert.True(active("Page4/Canvas/nez/nez2"));
		s.run("tap Page4/Canvas/toggleimage/delete");
		// Delete hides all five nose variants but keeps the head that was chosen earlier.
		Assert.DoesNotContain(Enumerable.Range(1, 5), i => active("Page4/Canvas/nez/nez" + i));
		Assert.True(active("Page4/Canvas/tete/tete1"));
		// The wait runs frames after the share tap, and only then is the file read and the intent
		// lines checked.
		shared(s.run("tap interfGame/bt3", "wait 0.1"), "Mon super portrait", 752, 918);
	}

	/// <summary>
	/// The button goes down and up at the same point with no move in between, so it counts as a
	/// click rather than a drag.
	/// </summary>
	static string click(Session s, int x, int y) {
		return s.run("mouse down " + x + " " + y, "mouse up " + x + " " + y);
	}

	[Fact]
	public void Page6PointTakesTheCubesThenTheChiselTheBust() {
		Session s = new Session("Page6");
		// The tool bar starts hidden. It shows only after the horizontal drag from x 240 to 400
		// has turned the bust about y.
		Assert.Equal(0, Session.get<CanvasGroup>("Page6/Canvas/toggleOutils").alpha);
		s.run("wait 3.2", "mouse down 240 600", "mouse move 400 600", "mouse up 400 600", "wait 0.5");
		Assert.NotEqual(0, Commands.find("Page6/nefertiti").transform.rotation.eulerAngles.y);
		Assert.Equal(1, Session.get<CanvasGroup>("Page6/Canvas/toggleOutils").alpha);
		Assert.Contains("start: sons/sculpture_erreur1", s.run("tap Page6/Canvas/toggleOutils/ciseau"));
		// While the chisel is chosen too early, clicking on the bust plays no sculpting sound at
		// all.
		Assert.DoesNotContain("sculpture_", click(s, 240, 600));
		string printed = s.run("tap Page6/Canvas/toggleOutils/pointe");
		foreach (int x in new[] { 240, 440, 640, 840 }) printed += click(s, x, 600);
		// Splitting on the sound name gives one more part than there are matches, so Length - 1
		// counts them. Four clicks give 5 parts, which gives 4.
		Assert.Equal(4, printed.Split("start: sons/sculpture_masse_pointe").Length - 1);
		Assert.Contains("start: sons/sculpture_instructions2", printed);
		Assert.True(Engine.root("poussiere(Clone)"));
		Assert.DoesNotContain("erreur", s.run("tap Page6/Canvas/toggleOutils/ciseau"));
		// Once the point stage is over, choosing the chisel prints no error. Switching to the
		// point and then back to the chisel prints the second error sound.
		Assert.Contains("start: sons/sculpture_erreur2", s.run("tap Page6/Canvas/toggleOutils/pointe", "tap Page6/Canvas/toggleOutils/ciseau"));
		printed = click(s, 540, 1300);
		foreach (int x in new[] { 340, 540, 740 }) printed += click(s, x, 1000);
		// Of the four clicks, one at y 1300 and three at y 1000, exactly three give a chisel
		// sound.
		Assert.Equal(3, printed.Split("start: sons/sculpture_ciseau").Length - 1);
		// The conclusion may print during the clicks or during the wait after them, so both
		// outputs are joined before the check.
		Assert.Contains("start: sons/sculpture_conclusion", printed + s.run("wait 0.1"));
		Transform buste = Commands.find("Page6/nefertiti/nefertiti").transform;
		// A child count other than one gives null here, so the check fails unless the bust holds
		// exactly that one model.
		Assert.Equal("Nefertiti_LOD2", buste.childCount == 1 ? buste.GetChild(0).name : null);
		Assert.Equal(0, Session.get<CanvasGroup>("Page6/Canvas/toggleOutils").alpha);
		shared(s.run("tap interfGame/bt3", "wait 0.1"), "L'imagerie des arts interactive", 918, 918);
	}

	[Fact]
	public void Page7ButtonsPlayTheirFilmsWithRotationUnlocked() {
		Session s = new Session("Page7");
		s.run("wait 0.5");
		string[] lines = { "sound stop: sons/videos_titre", "screen orientation: AutoRotation", "film: Video1.mp4", "screen orientation: Portrait" };
		// The first tap must print exactly these four lines in this order: the title sound stops,
		// rotation unlocks, the film plays, and portrait is set again.
		Assert.Equal(lines, s.run("tap Page7/Canvas/bt1", "wait 0.1").Trim().Split('\n').Select(l => l.Trim()));
		// The title sound is already stopped, so the second button prints only the last three
		// lines, with 1 replaced by 2, for example "film: Video2.mp4".
		Assert.Equal(lines.Skip(1).Select(l => l.Replace('1', '2')), s.run("tap Page7/Canvas/bt2", "wait 0.1").Trim().Split('\n').Select(l => l.Trim()));
	}

	[Fact]
	public void Page9PiecesSnapNearTheirPlaceElseSlideBack() {
		Session s = new Session("Page9");
		s.run("wait 0.5", "tap Page9/CanvasPuzzle/boutons/medium");
		// Once a level is picked, tapping another level button only reports that it is hidden.
		Assert.Equal("hidden object Page9/CanvasPuzzle/boutons/easy\n", s.run("tap Page9/CanvasPuzzle/boutons/easy"));
		Transform envrac = Commands.find("Page9/CanvasPuzzle/medium/envrac").transform;
		Transform[] pieces = Enumerable.Range(1, 6).Select(i => envrac.Find("p" + i)).ToArray();
		// Sorted x positions are compared, so the six pieces must sit on the six e slots in any
		// order.
		Assert.Equal(Enumerable.Range(1, 6).Select(i => envrac.Find("e" + i).position.x).OrderBy(x => x), pieces.Select(p => p.position.x).OrderBy(x => x));
		Assert.All(pieces, p => Assert.True(p.localScale.x == 0.7f && p.rotation.eulerAngles.z < 30));
		Vector3 slot = pieces[0].position;
		// A piece dropped far from its place plays the plop sound, and half a second later it is
		// back at its earlier position.
		Assert.Contains("start: sons/Commun_Plop_SFX", s.run("drag Page9/CanvasPuzzle/medium/envrac/p1 800 800", "wait 0.5"));
		Assert.Equal(slot, pieces[0].position);
		string printed = "";
		foreach (Transform p in pieces) {
			// Each piece is dropped 30 units off its target in both x and y. It must still end
			// exactly at its initialPosition.
			Vector3 to = p.GetComponent<DestinationProperties>().initialPosition + new Vector3(30, 30);
			printed += s.run("drag Page9/CanvasPuzzle/medium/envrac/" + p.name + " " + to.x + " " + to.y);
			Assert.Equal(p.GetComponent<DestinationProperties>().initialPosition, p.localPosition);
		}
		// The wait is counted too, so sounds that play after the last snap still count toward the
		// nine.
		printed += s.run("wait 1.2");
		Assert.Equal(9, printed.Split("start: sons/magie").Length - 1);
		Assert.Contains("start: sons/puzzle_conclusion", printed);
		// A placed piece loses its DragHandler, so it can no longer be dragged.
		Assert.Null(pieces[0].GetComponent<DragHandler>());
		shared(s.run("tap Page9/CanvasPuzzle/btShare", "wait 0.5"), "Un joli coloriage !", 972, 1117);
	}

	[Fact]
	public void MeshColliderFollowsTheParentsBoxEachFrame() {
		new Session("Collider");
		// Switching the Collider object off and on must switch its child's MeshCollider to match.
		Commands.run("enable Collider off");
		Assert.False(Session.get<MeshCollider>("Collider/mesh").enabled);
		Commands.run("enable Collider on");
		Assert.True(Session.get<MeshCollider>("Collider/mesh").enabled);
	}

	[Fact]
	public void ReferenceColliderOnTheObjectWinsAndAPresetOneIsKept() {
		new Session("Collider");
		GameObject own = new GameObject("own");
		own.transform.SetParent(Commands.find("Collider").transform);
		SphereCollider sphere = own.AddComponent<SphereCollider>();
		own.AddComponent<MeshCollider>();
		own.AddComponent<AlphaMeshColliderCopyColliderEnabled>();
		// The own object sets no reference collider. The preset copier on mesh is given the
		// capsule explicitly, even though the capsule belongs to another object.
		AlphaMeshColliderCopyColliderEnabled preset = Commands.find("Collider/mesh").AddComponent<AlphaMeshColliderCopyColliderEnabled>();
		CapsuleCollider capsule = own.AddComponent<CapsuleCollider>();
		preset.mReferenceCollider = capsule;
		sphere.enabled = false;
		capsule.enabled = false;
		// Both candidate references are disabled, so after 0.1 seconds of frames each MeshCollider
		// must have copied a disabled state.
		Commands.wait(0.1f);
		Assert.False(Session.get<MeshCollider>("Collider/own").enabled);
		Assert.False(Session.get<MeshCollider>("Collider/mesh").enabled);
	}
}
