using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer handling of a UI object: each handler is called with the button's id.
/// </summary>
public class SimpleUiButton : Selectable, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	public object id;
	public Action<object> onBtDown;
	public Action<object> onBtUp;
	public Action<object> onBtEnter;
	public Action<object> onBtExit;

	/// <summary>
	/// Returns the object's button, added the first time, with this id.
	/// </summary>
	public static SimpleUiButton CreateComponent(GameObject go, object id, Transition transition = Transition.ColorTint) {
		SimpleUiButton bt = go.GetComponent<SimpleUiButton>();
		if (!bt) {
			bt = go.AddComponent<SimpleUiButton>();
		}
		bt.id = id;
		bt.transition = transition;
		return bt;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		if (onBtEnter != null) onBtEnter(id);
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (onBtDown != null) onBtDown(id);
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (onBtUp != null) onBtUp(id);
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (onBtExit != null) onBtExit(id);
	}
}
