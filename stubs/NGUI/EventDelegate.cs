// Stand-in for NGUI's EventDelegate (callback lists of buttons and tweens) and NGUITools.SetActive.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;

	public EventDelegate(Callback callback)
	{
		_callback = callback;
	}

	public void Execute()
	{
		if (_callback != null)
			_callback();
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
