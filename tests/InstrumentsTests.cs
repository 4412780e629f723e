/*
 * Starts Page2 in each of its modes, set through the static SceneBase.mode before the Session
 * starts the page, and checks sound output, loop volumes, clip playback and piano key colours. The
 * helpers take a button number from 1 to 7 and read the matching instrument loop's volume and the
 * matching clip's playing state. The lit colour is the one a highlighted piano key must have. A
 * final test reloads the scene through the toolbar toggles and checks which title plays.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GAF.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Page2's activities, run through the host: free mode, quiz, piano and the mode switch.</summary>
public class InstrumentsTests {
	/// <summary>
	/// The order must match the button numbers: bt1 maps to trompette, bt3 to flute and so on,
	/// through index i - 1.
	/// </summary>
	static readonly string[] instruments = { "trompette", "batterie", "flute", "guitare", "violon", "contrebasse", "piano" };

	static float volume(int i) {
		return Session.get<ClipSon>("Page2/instruments_" + instruments[i - 1]).volume;
	}

	static bool animated(int i) {
		return Session.get<GAFMovieClip>("Page2/Canvas/instruments/i" + i + "/i" + i + "_clip").isPlaying();
	}

	/// <summary>
	/// Compared by equality with the key Image colours, so it must match the page's highlight
	/// colour exactly.
	/// </summary>
	static readonly Color lit = new Color32(208, 239, 252, 200);

	[Fact]
	public void FreeModeTurnsEachInstrumentOnAndOff() {
		SceneBase.mode = "libre";
		Session s = new Session("Page2");
		// All seven loops start at once but muted; tapping a button toggles its loop between
		// volume 0 and 1 and its clip on and off, so bt1 tapped twice ends muted.
		Assert.Equal(7, Regex.Matches(s.run("wait 0.5"), "start: sons/instruments_\\w+ \\(loop\\)").Count);
		Assert.All(Enumerable.Range(1, 7), i => Assert.Equal(0, volume(i)));
		s.run("tap Page2/Canvas/bt3", "tap Page2/Canvas/bt1", "tap Page2/Canvas/bt1");
		Assert.Equal(1, volume(3));
		Assert.True(animated(3));
		Assert.Equal(0, volume(1));
		Assert.False(animated(1));
		// Free mode plays no introduction voice.
		Assert.DoesNotContain("instruments_introduction1", s.run("wait 3"));
	}

	[Fact]
	public void QuizAsksSeventeenMixesEachInstrumentFoundOnce() {
		SceneBase.mode = "quiz";
		Session s = new Session("Page2");
		string all = s.run("wait 2.7");
		// Taps made before the intro ends print nothing.
		Assert.Empty(s.run(Enumerable.Range(1, 7).Select(i => "tap Page2/Canvas/bt" + i).ToArray()));
		int[] sizes = new int[17];
		for (int q = 0; q < 17; q++) {
			all += s.run("wait 1.3");
			// An instrument counts as part of the mix when its loop volume is 1.
			int[] audible = Enumerable.Range(1, 7).Where(i => volume(i) == 1).ToArray();
			sizes[q] = audible.Length;
			int found = 0;
			// Tries buttons from 1 upward until every audible instrument is found, expecting the
			// right sound on a hit and the wrong sound on a miss.
			for (int i = 1; found < audible.Length; i++) {
				bool right = audible.Contains(i);
				Assert.Contains(right ? "Commun_Bon_SFX" : "Commun_Mauvais_SFX", s.run("tap Page2/Canvas/bt" + i));
				// Tapping an instrument already found counts as wrong and leaves its clip playing;
				// the last find ends the round, so it is not tapped again.
				if (right && ++found < audible.Length) {
					Assert.True(animated(i));
					Assert.Contains("Commun_Mauvais_SFX", s.run("tap Page2/Canvas/bt" + i));
				}
			}
			string bravo = s.run("wait 3.6");
			// The piano loop must stop before the bravo sound starts.
			Assert.True(bravo.IndexOf("stop: sons/instruments_piano") < bravo.IndexOf("start: sons/Commun_Bravo"));
			all += bravo;
		}
		// The mix sizes grow over the quiz: seven single instruments, then four pairs, three
		// triples, two of four, and all seven last.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 4, 4, 7 }, sizes);
		Assert.Equal(new[] { "n1", "n2", "n3", "n4", "n5" }, Regex.Matches(all, "(?<=start: sons/instruments_)n\\d").Select(m => m.Value));
		Assert.Contains("start: sons/instruments_conclusion2", all);
	}

	[Fact]
	public void PianoGuideMarksEachNoteAndMovesOnWhenItsKeyIsPlayed() {
		SceneBase.mode = "guide";
		Session s = new Session("Page2");
		Transform touches = Commands.find("Page2/piano/clavier/touches").transform;
		// Before a song is chosen a key plays its note, but no key is lit.
		Assert.Contains("start: sons/PianoNote7", s.run("wait 3", "tap Page2/piano/clavier/touches/touche7"));
		Assert.DoesNotContain(Enumerable.Range(0, 25), k => touches.GetChild(k).GetComponent<Image>().color == lit);
		// Choosing song 2 hides partition1 and shows song 2's button in its on state.
		s.run("tap Page2/piano/btChanson2", "wait 0.2", "tap Page2/piano/btLumiere", "tap Page2/piano/clavier/touches/touche1", "wait 0.2");
		Assert.Equal("hd/Pianoseb/BoutonChanson2_On", Session.get<Image>("Page2/piano/btChanson2").sprite.name);
		Assert.False(Commands.find("Page2/piano/partition1").activeSelf);
		string printed = "";
		for (int n = 1; n <= 14; n++) {
			// Only the current note's carreS frame is shown in the song-2 score.
			Assert.Equal(new[] { n }, Enumerable.Range(1, 14).Where(i => Commands.find("Page2/piano/partition2/notes/n" + i + "/carreS").activeSelf));
			Transform key = Enumerable.Range(0, 25).Select(touches.GetChild).Single(t => t.GetComponent<Image>().color == lit);
			// A tap on touche25 leaves the same key lit.
			if (n == 2) s.run("tap Page2/piano/clavier/touches/touche25", "wait 0.4");
			Assert.Equal(lit, key.GetComponent<Image>().color);
			// An extra tap on the lit key at note 3 must still leave note 4 marked on the next
			// pass.
			if (n == 3) s.run("tap Page2/piano/clavier/touches/" + key.name);
			printed = s.run("tap Page2/piano/clavier/touches/" + key.name, "wait 0.4");
		}
		Assert.Contains("start: sons/instruments_conclusion3", printed + s.run("wait 0.6"));
		Assert.False(Commands.find("Page2/piano/clavier/pastilles/note8/carre").activeSelf);
		// After the song ends, pastille 8 loses its frame and its dot takes this colour.
		Assert.Equal((Color)new Color32(138, 91, 157, 255), Session.get<Image>("Page2/piano/clavier/pastilles/note8/rond").color);
	}

	[Fact]
	public void PastillesMapToTheWhiteKeys() {
		new Session("Page2");
		// Reads the private getNumTouche through reflection; it maps each pastille index from 0 to
		// 15 to a key number from 1 to 25.
		MethodInfo getNumTouche = typeof(Page2).GetMethod("getNumTouche", BindingFlags.Instance | BindingFlags.NonPublic);
		int[] keys = Enumerable.Range(0, 16).Select(p => (int)getNumTouche.Invoke(Session.get<Page2>("Page2"), new object[] { p })).ToArray();
		// Indexes 0 and 1 both give key 1.
		Assert.Equal(new[] { 1, 1, 3, 5, 6, 8, 10, 12, 13, 15, 17, 18, 20, 22, 24, 25 }, keys);
	}

	[Fact]
	public void ToolbarTogglesReloadThePageInEachMode() {
		SceneBase.mode = "libre";
		Session s = new Session("Page2");
		// Each toolbar toggle reloads Page2 in its mode and plays that mode's title; only mode 3
		// shows the piano.
		Assert.Contains("start: sons/instruments_titre2", s.run("tap interfGame/bt2", "wait 0.2"));
		Assert.Contains("start: sons/instruments_titre3", s.run("tap interfGame/bt3", "wait 0.2"));
		Assert.True(Commands.find("Page2/piano").activeSelf);
		Assert.Contains("start: sons/instruments_titre1", s.run("tap interfGame/bt1", "wait 0.2"));
		Assert.False(Commands.find("Page2/piano").activeSelf);
		// Destroys the toolbar and reloads the scene directly; the page then starts with title 2.
		Object.Destroy(interfGame.instance.gameObject);
		SceneManager.LoadScene("Page2");
		Assert.Contains("start: sons/instruments_titre2", s.run("wait 0.2"));
	}
}
