using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A spoken sequence: "delayX" waits X seconds, "evenementNAME" calls evenement(NAME), any other item
/// is a voice played to its end; finSon runs after the last. A new sequence replaces the one playing.
/// </summary>
public class ClipSonArray : MonoBehaviour {
	private static ClipSonArray current;
	public Action finSon;
	public Action<string> evenement;
	private List<string> items;

	public static ClipSonArray create(List<string> items) {
		kill();
		current = new GameObject("ClipSonArray").AddComponent<ClipSonArray>();
		current.items = items;
		current.StartCoroutine(current.joue());
		return current;
	}

	/// <summary>
	/// Stops the sequence playing and its voice; its finSon does not run.
	/// </summary>
	public static void kill() {
		if (current) {
			Destroy(current.gameObject);
		}
		current = null;
	}

	IEnumerator joue() {
		foreach (string item in items) {
			if (item.StartsWith("delay")) {
				yield return new WaitForSeconds(float.Parse(item.Substring(5), CultureInfo.InvariantCulture));
			} else if (item.StartsWith("evenement")) {
				if (evenement != null) evenement(item.Substring(9));
			} else {
				ClipSon voix = ClipSon.create(item, "voix", 1, false);
				voix.transform.SetParent(transform);
				while (voix) {
					yield return null;
				}
			}
		}
		if (current == this) {
			current = null;
		}
		Destroy(gameObject);
		if (finSon != null) finSon();
	}
}
