using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One playing sound on its own object; type is "voix", "sfx" or "ambiance". A sound that does not
/// loop removes itself when it ends.
/// </summary>
public class ClipSon : MonoBehaviour {
	private static List<ClipSon> sons = new List<ClipSon>();
	public float volume;
	private string type;
	private AudioSource source;

	public static ClipSon create(string name, string type, float volume, bool loop) {
		ClipSon son = new GameObject(name).AddComponent<ClipSon>();
		son.type = type;
		son.source = son.gameObject.AddComponent<AudioSource>();
		son.source.clip = Resources.Load<AudioClip>("sons/" + name);
		son.source.loop = loop;
		son.setVolume(volume);
		son.source.Play();
		sons.Add(son);
		return son;
	}

	public void setVolume(float v) {
		volume = v;
		source.volume = v;
	}

	void Update() {
		if (!source.isPlaying) {
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		source.Stop();
		sons.Remove(this);
	}

	/// <summary>
	/// Stops every voice; the flag is the callers' own, every voice stops either way.
	/// </summary>
	public static void killVoix(bool all) {
		kill(true);
	}

	/// <summary>
	/// Stops every sound that is not a voice: effects, loops and the ambience.
	/// </summary>
	public static void killSFX(bool all) {
		kill(false);
	}

	private static void kill(bool voix) {
		foreach (ClipSon son in sons.ToArray()) {
			if ((son.type == "voix") == voix) {
				son.source.Stop();
				sons.Remove(son);
				Destroy(son.gameObject);
			}
		}
	}
}
