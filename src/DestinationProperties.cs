using UnityEngine;

/// <summary>
/// The object's local position, rotation and scale when it was added.
/// </summary>
public class DestinationProperties : MonoBehaviour {
	public Vector3 initialPosition;
	public Quaternion initialRotation;
	public Vector3 initialScale;

	public static DestinationProperties CreateComponent(GameObject go) {
		DestinationProperties p = go.AddComponent<DestinationProperties>();
		p.initialPosition = go.transform.localPosition;
		p.initialRotation = go.transform.localRotation;
		p.initialScale = go.transform.localScale;
		return p;
	}
}
