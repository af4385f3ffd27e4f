// Replacement for iTween, the tweening library: the calls that the scripts make. A tween is a
// component on its target that runs on the target's frames by Time.deltaTime, so slow motion slows
// it; it sends onupdate(value) every frame and oncomplete once at its end, by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { easeInQuad, easeOutQuad }

	Hashtable args;
	bool move;
	bool begun;
	float delay;
	float elapsed;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Moves to "position", or only the height to "y".
	/// </summary>
	public static void MoveTo (GameObject target, Hashtable args) {
		Launch(target, args, true);
	}

	/// <summary>
	/// Runs a value from "from" to "to".
	/// </summary>
	public static void ValueTo (GameObject target, Hashtable args) {
		Launch(target, args, false);
	}

	static void Launch (GameObject target, Hashtable args, bool move) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
		tween.delay = Number(args, "delay", 0);
	}

	static float Number (Hashtable args, string key, float fallback) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update () {
		if (!begun) {
			delay -= Time.deltaTime;
			if (delay > 0)
				return;
			begun = true;
			from = move ? transform.position : new Vector3(Number(args, "from", 0), 0, 0);
			to = !move ? new Vector3(Number(args, "to", 0), 0, 0) : args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(from.x, Number(args, "y", from.y), from.z);
		}
		float time = Number(args, "time", 1);
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min(1, elapsed / time) : 1;
		if (args["easetype"] is EaseType.easeInQuad)
			t = t * t;
		else if (args["easetype"] is EaseType.easeOutQuad)
			t = t * (2 - t);
		Vector3 now = from + (to - from) * t;
		if (move)
			transform.position = now;
		else if (args["onupdate"] is string update)
			gameObject.SendMessage(update, now.x);
		if (elapsed >= time) {
			enabled = false;
			Destroy(this);
			if (args["oncomplete"] is string complete)
				gameObject.SendMessage(complete);
		}
	}
}
