// Stand-in for iTween's ScaleTo and ShakePosition: a component on the target that runs the tween over its
// time and then sends `oncomplete` to `oncompletetarget`. Written from the callers.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Vector3 start;
	Vector3 amount;
	float duration;
	float elapsed;
	string oncomplete;
	GameObject oncompletetarget;

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Hashtable args = new Hashtable();
		args["x"] = scale.x;
		args["y"] = scale.y;
		args["z"] = scale.z;
		args["time"] = time;
		ScaleTo(target, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		Launch(target, "scale", new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z)), args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		Launch(target, "shake", amount, args);
	}

	static float Get(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, string kind, Vector3 amount, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind)
				Destroy(old);
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.kind = kind;
		tween.amount = amount;
		tween.start = kind == "scale" ? target.transform.localScale : target.transform.localPosition;
		tween.duration = Get(args, "time", 1f);
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		// This interpolates linearly; real iTween eases with its default easeOutExpo curve unless
		// an easetype is given.
		if (kind == "scale")
			transform.localScale = Vector3.Lerp(start, amount, t);
		else
			transform.localPosition = t < 1f ? start + Vector3.Scale(amount, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1f - t) : start;
		if (t >= 1f)
		{
			Destroy(this);
			if (oncomplete != null && oncompletetarget != null)
				oncompletetarget.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
