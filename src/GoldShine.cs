/*
 * Drives a sparkle that spins all the time while enabled. After a random wait, it appears at a
 * random spot inside its parent's rect, pulses, hides again and re-arms itself. Disabling it
 * cancels the pending tween and hides it.
 */
using UnityEngine;
using System;

public class GoldShine : MonoBehaviour {
    public float rotateSpeed;

    RectTransform parentTransform;
    RectTransform _trans;

    RectTransform trans {
        get { 
            if (_trans == null) {
                _trans = GetComponent<RectTransform>();
            }
            return _trans;
        }
        set { trans = value; }
    }

	void Start () {
        rotateSpeed = 60;
        // OnEnable can run before Start, but Animate needs parentTransform and is delayed by at
        // least 1.2 seconds, so Start has set it by then.
        parentTransform = trans.parent.GetComponent<RectTransform>();
	}

    void OnEnable() {
        SetToAnimate();
    }

    void SetToAnimate() {
        trans.localScale = Vector3.zero;

        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, UnityEngine.Random.Range(1.2f, 5f), Animate);
    }

    void Animate() {
        float halfWidth = parentTransform.rect.width * 0.5f;
        float halfHeight = parentTransform.rect.height * 0.5f;

        float speed = UnityEngine.Random.Range(0.6f, 1f);
        int times = UnityEngine.Random.Range(2, 3);

        // The spot is picked within plus or minus half the parent's width and height; a 200 by 100
        // parent gives x in -100..100 and y in -50..50.
        trans.localPosition = new Vector2(UnityEngine.Random.Range(-halfWidth, halfWidth),
            UnityEngine.Random.Range(-halfHeight, halfHeight));

        LeanTween.scale(gameObject, Vector3.one * UnityEngine.Random.Range(0.8f, 1f), speed).setEase(LeanTweenType.easeOutBack).setLoopCount(times).setLoopPingPong().setOnComplete(SetToAnimate);
    }

	void Update () {
        trans.Rotate(Vector3.back, rotateSpeed * Time.deltaTime);
	}

    void OnDisable() {
        trans.localScale = Vector3.zero;
        LeanTween.cancel(gameObject);
    }

    void OnDestroy() {
        _trans = null;
        parentTransform = null;
    }
}
