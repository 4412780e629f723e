using System.Collections.Generic;
using UnityEngine;

public static class ListShufflerExtensionMethods {
	/// <summary>
	/// Shuffles the list in place, passes times over.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list, int passes = 1) {
		for (int p = 0; p < passes; p++) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = Random.Range(0, i + 1);
				T t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}
	}
}
