using UnityEngine;

public static class SoundsUtils {
	/// <summary>
	/// The name of one of the three bravo voices, at random.
	/// </summary>
	public static string randomBravo() {
		return "Commun_Bravo" + Random.Range(1, 4);
	}
}
