using UnityEngine;

/// <summary>
/// The book that holds the pages.
/// </summary>
public class MainGame : MonoBehaviour {
	public static MainGame instance;

	void Awake() {
		instance = this;
	}
}
