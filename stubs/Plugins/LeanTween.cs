// Stand-in for the LeanTween tweening library: tweens advance with the frame loop through a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInQuad, easeInSine, easeInBack, easeInBounce, easeInOutSine, easeOutBack, easeOutBounce, easeOutCirc, easeOutElastic, easeOutExpo, easeOutSine }

public class LTDescr {
	public float passed;
	public Transform trans;
	internal GameObject go;
	internal bool hasGo;
	internal float delay, time;
	internal Vector3 from, to;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	bool started, pingPong;
	// 0: play once; n > 1: n legs; -1: endless.
	int loops;
	LeanTweenType ease;
	internal Action onComplete;
	Action<float> onUpdateFloat;
	Action<Vector3, object> onUpdateVector;
	object onUpdateParam;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setLoopCount(int count) { loops = count; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; if(loops == 0) loops = -1; return this; }
	public LTDescr setLoopOnce() { loops = 0; pingPong = false; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector3, object> onUpdate, object onUpdateParam = null) {
		onUpdateVector = onUpdate;
		this.onUpdateParam = onUpdateParam;
		return this;
	}
	public LTDescr setOnUpdateParam(object onUpdateParam) { this.onUpdateParam = onUpdateParam; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	/// <summary>
	/// Only the family of the ease counts here: every easeIn type is quadratic in, every easeOut
	/// type is quadratic out, easeInOutSine is a smoothstep, and linear is a straight line.
	/// LeanTween's own back, bounce, elastic, circ, expo and sine curves, including the overshoot
	/// of back and elastic, are not reproduced. For example, easeOutBack at t = 0.5 gives 1 - 0.25
	/// = 0.75 here.
	/// </summary>
	float curve(float t) {
		string name = ease.ToString();
		if(name.StartsWith("easeInOut")) return t * t * (3 - 2 * t);
		if(name.StartsWith("easeIn")) return t * t;
		if(name.StartsWith("easeOut")) return 1 - (1 - t) * (1 - t);
		return t;
	}

	// Advances the tween by dt seconds: the delay first, then the time; true once the last leg has ended.
	internal bool step(float dt) {
		if(delay > 0) {
			delay -= dt;
			if(delay > 0) return false;
			dt = -delay;
			delay = 0;
		}
		if(!started) {
			started = true;
			if(get != null) from = get();
		}
		passed += dt;
		bool end = passed >= time;
		Vector3 v = end ? to : from + (to - from) * curve(passed / time);
		if(set != null) set(v);
		if(onUpdateFloat != null) onUpdateFloat(v.x);
		if(onUpdateVector != null) onUpdateVector(v, onUpdateParam);
		if(!end) return false;
		if(loops == 0 || loops == 1) return true;
		if(loops > 1) loops--;
		passed -= time;
		if(pingPong) {
			to = from;
			from = v;
		}
		return false;
	}
}

public static class LeanTween {
	class Driver : MonoBehaviour {
		void Update() { update(); }
	}

	static List<LTDescr> tweens = new List<LTDescr>();
	static Driver driver;

	static LeanTween() {
		Engine.OnReset += () => {
			tweens.Clear();
			driver = null;
		};
	}

	static void update() {
		foreach(LTDescr d in tweens.ToArray()) {
			if(!tweens.Contains(d)) continue;
			if(d.hasGo && d.go == null) {
				tweens.Remove(d);
			} else if(d.step(Time.deltaTime) && tweens.Remove(d) && d.onComplete != null) {
				d.onComplete();
			}
		}
	}

	static LTDescr add(GameObject go, float time, Vector3 to, Func<Vector3> get, Action<Vector3> set) {
		if(driver == null) {
			GameObject host = new GameObject("LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(host);
			driver = host.AddComponent<Driver>();
		}
		LTDescr d = new LTDescr { go = go, hasGo = go != null, trans = go != null ? go.transform : null, time = time, to = to, get = get, set = set };
		tweens.Add(d);
		return d;
	}

	static LTDescr addFloat(GameObject go, float to, float time, Func<float> get, Action<float> set) {
		return add(go, time, new Vector3(to, 0, 0), () => new Vector3(get(), 0, 0), v => set(v.x));
	}

	// axis 0 moves all three coordinates, 1 only x, 2 only y.
	static LTDescr position(GameObject go, bool local, int axis, Vector3 to, float time) {
		Transform t = go.transform;
		return add(go, time, to, () => local ? t.localPosition : t.position, v => {
			Vector3 p = local ? t.localPosition : t.position;
			if(axis != 2) p.x = v.x;
			if(axis != 1) p.y = v.y;
			if(axis == 0) p.z = v.z;
			if(local) t.localPosition = p; else t.position = p;
		});
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) { return position(go, false, 0, to, time); }
	public static LTDescr move(RectTransform rt, Vector3 to, float time) {
		return add(rt.gameObject, time, to, () => rt.anchoredPosition, v => rt.anchoredPosition = v);
	}
	public static LTDescr moveX(GameObject go, float to, float time) { return position(go, false, 1, new Vector3(to, 0, 0), time); }
	public static LTDescr moveY(GameObject go, float to, float time) { return position(go, false, 2, new Vector3(0, to, 0), time); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return position(go, true, 0, to, time); }
	public static LTDescr moveLocalX(GameObject go, float to, float time) { return position(go, true, 1, new Vector3(to, 0, 0), time); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return position(go, true, 2, new Vector3(0, to, 0), time); }

	public static LTDescr scale(GameObject go, Vector3 to, float time) {
		Transform t = go.transform;
		return add(go, time, to, () => t.localScale, v => t.localScale = v);
	}
	public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return scale(rt.gameObject, to, time); }

	// A sprite's colour, else the renderer's material colour.
	public static LTDescr alpha(GameObject go, float to, float time) {
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		Renderer r = go.GetComponent<Renderer>();
		return addFloat(go, to, time, () => sr != null ? sr.color.a : r != null ? r.material.color.a : 1, a => {
			if(sr != null) {
				Color c = sr.color; c.a = a; sr.color = c;
			} else if(r != null) {
				Color c = r.material.color; c.a = a; r.material.color = c;
			}
		});
	}

	// The Graphic's colour, else the CanvasRenderer's alpha.
	public static LTDescr alpha(RectTransform rt, float to, float time) {
		Graphic g = rt.GetComponent<Graphic>();
		CanvasRenderer cr = rt.GetComponent<CanvasRenderer>();
		return addFloat(rt.gameObject, to, time, () => g != null ? g.color.a : cr != null ? cr.GetAlpha() : 1, a => {
			if(g != null) {
				Color c = g.color; c.a = a; g.color = c;
			} else if(cr != null) {
				cr.SetAlpha(a);
			}
		});
	}

	public static LTDescr textAlpha(RectTransform rt, float to, float time) {
		Text text = rt.GetComponent<Text>();
		return addFloat(rt.gameObject, to, time, () => text.color.a, a => { Color c = text.color; c.a = a; text.color = c; });
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time) {
		return addFloat(go, to, time, () => from, callOnUpdate);
	}
	public static LTDescr value(GameObject go, float from, float to, float time) {
		return addFloat(go, to, time, () => from, v => {});
	}

	public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }
	public static LTDescr delayedCall(GameObject go, float delayTime, Action callback) {
		return add(go, delayTime, Vector3.zero, null, null).setOnComplete(callback);
	}

	public static void cancel(GameObject go) {
		tweens.RemoveAll(d => d.hasGo && ReferenceEquals(d.go, go));
	}
}
