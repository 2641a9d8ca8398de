// Stand-in for NGUI's UIGrid, UIButton and UIDragScrollView.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;

	// The children keep the positions they were given; the stand-in lays nothing out.
	public void Reposition()
	{
		repositionNow = false;
	}

	void Update()
	{
		if (repositionNow)
			Reposition();
	}

	// The grid's child transforms, in order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			list.Add(t);
		return list;
	}
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor { get; set; } = Color.white;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

public class UIDragScrollView : MonoBehaviour
{
}
