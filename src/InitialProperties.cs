using UnityEngine;

/// <summary>
/// The object's local position, rotation and scale when it was added.
/// </summary>
public class InitialProperties : MonoBehaviour {
	public Vector3 initialPosition;
	public Quaternion initialRotation;
	public Vector3 initialScale;

	public static InitialProperties CreateComponent(GameObject go) {
		InitialProperties p = go.AddComponent<InitialProperties>();
		p.initialPosition = go.transform.localPosition;
		p.initialRotation = go.transform.localRotation;
		p.initialScale = go.transform.localScale;
		return p;
	}
}
