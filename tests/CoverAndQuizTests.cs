/*
 * Starts the cover page and three activity pages through Session and checks what they print and
 * the state of their scene objects. Session runs text commands such as "wait" and "tap" and
 * returns the output printed since the previous call. The assertions match "sound start" and
 * "sound stop" lines in that output and look up components by their scene path. The answer helper
 * lets the quiz tests move through every round without knowing which button is right.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The activities of Page1, Page5, Page8 and Page10, run through the host.</summary>
public class CoverAndQuizTests {
	/// <summary>
	/// Returns the text of each regex match in order, so a lookbehind pattern gives only the
	/// trailing name, e.g. "start: sons/couverture_chat" gives "chat".
	/// </summary>
	static string[] matches(string text, string pattern) {
		return Regex.Matches(text, pattern).Select(m => m.Value).ToArray();
	}

	/// <summary>Taps the buttons in turn until one is right; returns all that was printed.</summary>
	static string answer(Session s, string path, int count, string right) {
		string printed = "";
		// Stops at the first tap whose output contains right, so the buttons after it are not
		// tapped in that round; taps before it may print a wrong-answer sound.
		for (int b = 1; b <= count && !printed.Contains(right); b++) printed += s.run("tap " + path + b);
		// Fails the round if none of the count buttons printed the expected sound.
		Assert.Contains(right, printed);
		return printed;
	}

	[Fact]
	public void Page1RingPlaysEachFigureInTurnAndATapJumpsThere() {
		Session s = new Session("Page1");
		// During the first 3.8 seconds only the instruction and the looping music start, and no
		// figure sound plays yet.
		string start = s.run("wait 3.8");
		Assert.Contains("sound start: sons/Couverture_Instruction", start);
		Assert.Contains("sound start: sons/BoucleMusiqueImageries (loop)", start);
		Assert.DoesNotContain("couverture_", start);
		string ring = s.run("wait 8.4");
		// Over the next 8.4 seconds the ring plays the six figures in a fixed order and comes back
		// to violon.
		Assert.Equal(new[] { "violon", "peinture", "temple", "chat", "palette", "danseuse", "violon" }, matches(ring, "(?<=start: sons/couverture_)\\w+"));
		// The archi button jumps the ring to the temple figure, so its clip plays and the previous
		// figure's clip stops.
		Assert.Contains("couverture_temple", s.run("tap Page1/Canvas/btArchi"));
		Assert.True(Session.get<GAFMovieClip>("Page1/couv/archi/archi_clip").isPlaying());
		Assert.False(Session.get<GAFMovieClip>("Page1/couv/violon/violon_clip").isPlaying());
		// The ring then goes on from temple to chat, the figure after it.
		Assert.Contains("couverture_chat", s.run("wait 1.4"));
	}

	[Fact]
	public void Page1LeavingStopsTheMusicAndTheRing() {
		Session s = new Session("Page1");
		s.run("wait 1");
		Assert.Contains("sound stop: sons/BoucleMusiqueImageries", s.run("quit"));
	}

	[Fact]
	public void Page5AsksEachMonumentsThreeImagesAndEndsWithTheConclusion() {
		Session s = new Session("Page5");
		s.run();
		// Taps made during the intro print nothing.
		Assert.Empty(s.run("tap Page5/Canvas/bt1", "tap Page5/Canvas/bt2", "tap Page5/Canvas/bt3"));
		string all = s.run("wait 3");
		for (int q = 0; q < 15; q++) {
			string printed = answer(s, "Page5/Canvas/bt", 3, "Commun_Bon_SFX");
			Assert.Contains("Commun_Pouf_SFX", printed);
			Assert.Contains("architecture_reponse_", printed);
			all += printed + s.run("wait 1.1");
		}
		// Each of the 15 rounds must ask a different question sound.
		Assert.Equal(15, matches(all, "architecture_question_\\d_\\d").Distinct().Count());
		// Because answer taps in order from bt1, some rounds must hit a wrong button first.
		Assert.Contains("Commun_Mauvais_SFX", all);
		Assert.Single(matches(all, "start: sons/architecture_conclusion"));
		// Once the conclusion has played, bt1 no longer carries a SimpleUiButton.
		Assert.Null(Session.get<SimpleUiButton>("Page5/Canvas/bt1"));
	}

	[Fact]
	public void Page8ShowsTheImageInTheStyleWithFramesOnBothButtons() {
		Session s = new Session("Page8");
		s.run("wait 1", "tap Page8/Canvas/btImage2", "tap Page8/Canvas/btStyle5", "tap Page8/Canvas/btImage3");
		// The big image combines the last image chosen with the last style chosen: image 3 in
		// style 5.
		Assert.Equal("textures/peinture/bigi3s5", Session.get<Image>("Page8/Canvas/imgBig").sprite.name);
		Transform canvas = Commands.find("Page8/Canvas").transform;
		// Collects, in child order, the canvas children that hold a "carre" frame; btImage2 must
		// have lost its frame when btImage3 was tapped.
		string[] framed = Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).Where(t => t.Find("carre")).Select(t => t.name).ToArray();
		Assert.Equal(new[] { "btImage3", "btStyle5" }, framed);
		Assert.DoesNotContain("peintre_instruction", s.run("wait 4"));
	}

	[Fact]
	public void Page10AsksTheSixStylesOfEachTuneAndEndsWithTheConclusion() {
		Session s = new Session("Page10");
		s.run();
		Assert.Empty(s.run("tap Page10/Canvas/bt1"));
		string all = s.run("wait 3.1");
		for (int q = 0; q < 24; q++) {
			string printed = answer(s, "Page10/Canvas/bt", 6, "Commun_Pouf_SFX");
			// After each right answer exactly one of the six style clips is playing.
			Assert.Single(Enumerable.Range(1, 6), i => Session.get<GAFMovieClip>("Page10/Canvas/style" + i).isPlaying());
			all += printed + s.run("wait 5.1");
		}
		// 24 rounds, each a different tune and style; the four styles_air sounds mark the tunes.
		Assert.Equal(24, matches(all, "start: sons/musiques/musique_\\d_s\\d").Distinct().Count());
		Assert.Equal(4, matches(all, "start: sons/styles_air_\\d").Length);
		Assert.Contains("Commun_Mauvais_SFX", all);
		Assert.Contains("sound start: sons/styles_conclusion", all);
		Assert.Null(Session.get<SimpleUiButton>("Page10/Canvas/bt1"));
	}
}
