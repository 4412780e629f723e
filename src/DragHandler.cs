using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// While IsDragable, a drag moves the object under the pointer.
/// </summary>
public class DragHandler : MonoBehaviour, IDragHandler {
	public bool IsDragable;

	public void OnDrag(PointerEventData eventData) {
		if (IsDragable) {
			transform.position = eventData.position;
		}
	}
}
