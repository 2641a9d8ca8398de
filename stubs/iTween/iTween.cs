// Stand-in for iTween (Hash, ValueTo, MoveTo, PointOnPath).
// Each running tween is an iTween component on its target; it ticks in Update with Time.deltaTime
// and removes itself when done. Several may run on one object; a new MoveTo replaces the old one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool _isMove;
	float _time;
	float _delay;
	float _elapsed;
	bool _started;
	string _easeType;

	// ValueTo
	float _from;
	float _to;
	string _onUpdate;

	// MoveTo
	bool _isLocal;
	Vector3 _startPos;
	Vector3 _endPos;
	object _x, _y, _z;
	string _onComplete;
	GameObject _onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Tweens "from" to "to" over "time" after "delay", sending each value to the "onupdate" method of target.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._from = GetFloat(args, "from", 0f);
		tween._to = GetFloat(args, "to", 0f);
		tween._onUpdate = args["onupdate"] as string;
		tween.Setup(target, args);
	}

	// Moves target to the given "x"/"y"/"z" (local position when "islocal" is true) over "time".
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old._isMove)
				Destroy(old);

		iTween tween = target.AddComponent<iTween>();
		tween._isMove = true;
		tween._isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween._x = args["x"];
		tween._y = args["y"];
		tween._z = args["z"];
		tween._onComplete = args["oncomplete"] as string;
		tween._onCompleteTarget = args["oncompletetarget"] as GameObject;
		tween.Setup(target, args);
	}

	void Setup(GameObject target, Hashtable args)
	{
		_time = GetFloat(args, "time", 1f);
		_delay = GetFloat(args, "delay", 0f);
		_easeType = args["easetype"] as string;
		if (_delay <= 0f)
		{
			Begin();
			if (_time <= 0f)
				Tick(1f);
		}
	}

	void Begin()
	{
		_started = true;
		if (!_isMove)
			return;
		_startPos = _isLocal ? transform.localPosition : transform.position;
		_endPos = _startPos;
		if (_x != null) _endPos.x = Convert.ToSingle(_x);
		if (_y != null) _endPos.y = Convert.ToSingle(_y);
		if (_z != null) _endPos.z = Convert.ToSingle(_z);
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay)
			return;
		if (!_started)
			Begin();
		Tick(_time > 0f ? Mathf.Clamp01((_elapsed - _delay) / _time) : 1f);
	}

	// Applies the tween at t (0..1); at 1 it removes itself and calls oncomplete.
	void Tick(float t)
	{
		float e = Ease(t);
		if (_isMove)
		{
			Vector3 pos = t >= 1f ? _endPos : _startPos + (_endPos - _startPos) * e;
			if (_isLocal)
				transform.localPosition = pos;
			else
				transform.position = pos;
		}
		else if (_onUpdate != null)
		{
			gameObject.SendMessage(_onUpdate, t >= 1f ? _to : _from + (_to - _from) * e);
		}

		if (t < 1f)
			return;
		GameObject completeTarget = _onCompleteTarget != null ? _onCompleteTarget : gameObject;
		Destroy(this);
		if (_onComplete != null)
			completeTarget.SendMessage(_onComplete);
	}

	float Ease(float t)
	{
		switch (_easeType)
		{
			case "easeInQuad":
				return t * t;
			case "easeInOutQuad":
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			default:
				return t;
		}
	}

	static float GetFloat(Hashtable args, string key, float fallback)
	{
		return args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	// The point at percent (0..1) along a Catmull-Rom spline through every point of path,
	// with phantom end points mirrored from the first and last segments.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		Vector3[] p = new Vector3[n + 2];
		Array.Copy(path, 0, p, 1, n);
		p[0] = path[0] + (path[0] - path[1]);
		p[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);

		percent = Mathf.Clamp01(percent);
		int sections = n - 1;
		int s = Math.Min((int)Math.Floor(percent * sections), sections - 1);
		float u = percent * sections - s;
		Vector3 a = p[s], b = p[s + 1], c = p[s + 2], d = p[s + 3];

		return ((b * 3f - a - c * 3f + d) * (u * u * u)
			+ (a * 2f - b * 5f + c * 4f - d) * (u * u)
			+ (c - a) * u
			+ b * 2f) * 0.5f;
	}
}
