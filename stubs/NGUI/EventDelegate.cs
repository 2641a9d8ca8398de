// Stand-in for NGUI's EventDelegate (callback lists of buttons and tweens) and NGUITools.SetActive.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;
	MonoBehaviour _target;
	string _methodName;
	object[] _arguments;

	public EventDelegate(Callback callback)
	{
		_callback = callback;
	}

	// As the inspector sets one: a component's method by name, with the arguments given there.
	public EventDelegate(MonoBehaviour target, string methodName, params object[] arguments)
	{
		_target = target;
		_methodName = methodName;
		_arguments = arguments;
	}

	public MonoBehaviour target { get { return _callback != null ? _callback.Target as MonoBehaviour : _target; } }
	public string methodName { get { return _callback != null ? _callback.Method.Name : _methodName; } }

	public void Execute()
	{
		if (_callback != null)
			_callback();
		else if (_target != null)
			_target.GetType().GetMethod(_methodName).Invoke(_target, _arguments);
	}

	// Replaces the list's contents with the callback.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	// Adds the callback unless the list already holds it.
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d._callback == callback)
				return;
		list.Add(new EventDelegate(callback));
	}

	public static void Remove(List<EventDelegate> list, Callback callback)
	{
		list.RemoveAll(d => d._callback == callback);
	}

	// Runs every callback of the list (a copy, so callbacks may change the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
			d.Execute();
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
