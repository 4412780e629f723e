// Stand-in for the LeanTween package: moveLocal moves an object over the given time, then completes.
// Only the members that the pages call.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutCubic }

public static class LeanTween {
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) {
		LTDescr tween = gameObject.AddComponent<LTDescr>();
		tween.from = gameObject.transform.localPosition;
		tween.to = to;
		tween.time = time;
		return tween;
	}
}

public class LTDescr : MonoBehaviour {
	internal Vector3 from, to;
	internal float time, elapsed;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;

	public LTDescr setOnComplete(Action action) {
		onComplete = action;
		return this;
	}

	public LTDescr setEase(LeanTweenType type) {
		ease = type;
		return this;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = Math.Min(1, elapsed / time);
		if (ease == LeanTweenType.easeInOutCubic) t = t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
		transform.localPosition = from + (to - from) * t;
		if (elapsed >= time) {
			onComplete?.Invoke();
			Destroy(this);
		}
	}
}
