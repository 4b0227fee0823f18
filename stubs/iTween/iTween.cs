// Stand-in for iTween (not iTween): ValueTo sends the "onupdate" method of its target the eased
// value each frame, from "from" to "to" over "time" seconds after "delay".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutCubic }

	Hashtable args;
	float elapsed;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	float Get (string key, float otherwise) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise; }

	void Update () {
		elapsed += Time.deltaTime;
		float delay = Get("delay", 0f), time = Get("time", 1f);
		if (elapsed < delay) return;
		float t = Mathf.Clamp01((elapsed - delay) / time);
		if (args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeInOutCubic)
			t = t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
		float from = Get("from", 0f);
		gameObject.SendMessage((string)args["onupdate"], from + (Get("to", 1f) - from) * t, SendMessageOptions.DontRequireReceiver);
		if (elapsed - delay >= time) Destroy(this);
	}
}
