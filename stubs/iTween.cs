// Stand-in for the iTween animation library: MoveTo, ScaleTo, ScaleBy, ScaleFrom and RotateTo run
// linearly over "time" seconds as frames pass (easeType is accepted and ignored); "pingPong"
// swings back and forth. One running tween of each kind per object; a new one replaces it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string kind;
	private Vector3 from, to;
	private float duration, elapsed;
	private bool isLocal, pingPong, stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = true.Equals(args["islocal"]);
		Launch(target, "move", local ? target.transform.localPosition : target.transform.position, (Vector3)args["position"], args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", target.transform.localScale, (Vector3)args["scale"], args);
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale, a = (Vector3)args["amount"];
		Launch(target, "scale", s, new Vector3(s.x * a.x, s.y * a.y, s.z * a.z), args);
	}

	/// <summary>Starts at "scale" and returns to the current scale.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, "scale", (Vector3)args["scale"], current, args);
	}

	/// <summary>"rotation" is in Euler degrees.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", target.transform.rotation.eulerAngles, (Vector3)args["rotation"], args);
	}

	public static void Stop(GameObject target)
	{
		foreach(iTween tween in target.components.OfType<iTween>().ToList())
			tween.Finish();
	}

	private static void Launch(GameObject target, string kind, Vector3 from, Vector3 to, Hashtable args)
	{
		iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind && !t.stopped) ?? target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.elapsed = 0;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.isLocal = true.Equals(args["islocal"]);
		tween.pingPong = "pingPong".Equals(args["looptype"]);
	}

	private void Finish()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if(stopped)
			return;
		elapsed += Time.deltaTime;
		float f = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		Vector3 v = Vector3.Lerp(from, to, f);
		if(kind == "scale")
			transform.localScale = v;
		else if(kind == "rotate")
			transform.rotation = Quaternion.Euler(v);
		else if(isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
		if(f < 1)
			return;
		if(pingPong)
		{
			to = from;
			from = v;
			elapsed = 0;
		}
		else
			Finish();
	}
}
