/*
 * Checks the shared sound, sequence, button, shuffle and toolbar pieces on the bare "Collider"
 * page, reading the sound start and stop lines through Session. ClipSonArray sequences are traced
 * through their event and finSon callbacks. ClipSon sounds are checked by the category that each
 * kill method stops.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that every page rests on: sounds, sequences, buttons, shuffling and the toolbar.</summary>
public class SoundAndUiTests {
	[Fact]
	public void SequencePlaysVoicesDelaysAndEventsThenFinSon() {
		Session s = new Session("Collider");
		List<string> seen = new List<string>();
		// "delay1" is a pause between voices and "evenementX" fires the event callback with "X".
		ClipSonArray csa = ClipSonArray.create(new List<string> { "a", "delay1", "evenementX", "b" });
		csa.evenement = e => seen.Add("event " + e);
		csa.finSon = () => seen.Add("fin");
		// After 1.5 seconds sound a has started but the event has not fired.
		Assert.Contains("sound start: sons/a", s.run("wait 1.5"));
		Assert.Empty(seen);
		// By 2.1 seconds the delay is over, the event has fired and b has started.
		Assert.Contains("sound start: sons/b", s.run("wait 0.6"));
		Assert.Equal(new[] { "event X" }, seen);
		s.run("wait 1.1");
		// finSon runs only after the last sound ends.
		Assert.Equal(new[] { "event X", "fin" }, seen);
	}

	[Fact]
	public void NewSequenceReplacesThePlayingOneAndKillSkipsFinSon() {
		Session s = new Session("Collider");
		List<string> fins = new List<string>();
		ClipSonArray.create(new List<string> { "a" }).finSon = () => fins.Add("a");
		ClipSonArray.create(new List<string> { "b" }).finSon = () => fins.Add("b");
		// Creating a second sequence stops the first, and only the second one's finSon runs.
		Assert.Contains("sound stop: sons/a", s.run("wait 0.1"));
		s.run("wait 1.1");
		Assert.Equal(new[] { "b" }, fins);
		ClipSonArray.create(new List<string> { "c" }).finSon = () => fins.Add("c");
		// kill stops the sequence without calling its finSon.
		ClipSonArray.kill();
		Assert.Contains("sound stop: sons/c", s.run("wait 2"));
		Assert.Equal(new[] { "b" }, fins);
	}

	[Fact]
	public void KillVoixAndKillSfxStopTheirOwnSoundsAndShortSoundsEnd() {
		Session s = new Session("Collider");
		ClipSon.create("voice", "voix", 1, true);
		ClipSon.create("loop", "sfx", 1, true);
		ClipSon.create("music", "ambiance", 1, true);
		ClipSon.create("short", "sfx", 1, false);
		s.run();
		// A non-looping sfx ends on its own within 1.1 seconds, while the looping sounds keep
		// playing.
		Assert.Equal("sound stop: sons/short", s.run("wait 1.1").Trim());
		ClipSon.killVoix(true);
		Assert.Equal("sound stop: sons/voice", s.run("wait 0.1").Trim());
		ClipSon.killSFX(true);
		// killSFX stops both the looping sfx and the ambiance music, but killVoix stops only the
		// voix sound.
		Assert.Equal(new[] { "sound stop: sons/loop", "sound stop: sons/music" }, s.run("wait 0.1").Trim().Split('\n').Select(l => l.Trim()));
	}

	[Fact]
	public void SimpleUiButtonCallsEachHandlerWithItsId() {
		new Session("Collider");
		GameObject go = new GameObject("bt");
		List<string> calls = new List<string>();
		// The enter handler set after the first call still fires after the second call with the
		// same object and id.
		SimpleUiButton.CreateComponent(go, 7).onBtEnter = id => calls.Add("enter " + id);
		SimpleUiButton bt = SimpleUiButton.CreateComponent(go, 7);
		bt.onBtDown = id => calls.Add("down " + id);
		bt.onBtUp = id => calls.Add("up " + id);
		bt.onBtExit = id => calls.Add("exit " + id);
		// One tap fires enter, down, up and exit in that order, each with the button's id.
		Commands.run("tap bt");
		Assert.Equal(new[] { "enter 7", "down 7", "up 7", "exit 7" }, calls);
	}

	[Fact]
	public void ShuffleKeepsTheItems() {
		List<int> list = Enumerable.Range(1, 20).ToList();
		// The order changes, but sorting gives back all 20 items.
		list.Shuffle(5);
		Assert.NotEqual(Enumerable.Range(1, 20), list);
		Assert.Equal(Enumerable.Range(1, 20), list.OrderBy(i => i));
	}

	[Fact]
	public void ToolbarToggleCallsItsMethodWhenTurnedOnButNotForItsFirstState() {
		Session s = new Session("Collider");
		GameObject page = new GameObject("page");
		page.AddComponent<Recorder>();
		// Setting a toggle's first state calls nothing; turning one on calls its method by name on
		// page and turns the other off.
		interfGame.instance.addBtToggle(1, "a", true, page, "one");
		interfGame.instance.addBtToggle(2, "b", false, page, "two");
		Assert.Empty(s.run("wait 0.1"));
		Assert.Equal("log: two", s.run("tap interfGame/bt2").Trim());
		Assert.False(Session.get<UnityEngine.UI.Toggle>("interfGame/bt1").isOn);
		Assert.Equal("log: one", s.run("tap interfGame/bt1").Trim());
	}

	/// <summary>
	/// The toggles reach these private methods through the names "one" and "two".
	/// </summary>
	class Recorder : MonoBehaviour {
		void one() { Debug.Log("one"); }
		void two() { Debug.Log("two"); }
	}
}
