/*
 * Forces full opacity on a UIButton's default, disabled, hover and pressed colors, leaving their
 * RGB values unchanged.
 */
using UnityEngine;


public class ButtonHelper
{
	public static void FixColors(GameObject go)
	{
		UIButton t = go.GetComponent<UIButton>();
		Color c = t.defaultColor;
		c.a = 1f;
		t.defaultColor = c;		
		
		c = t.disabledColor;
		c.a = 1f;
		t.disabledColor = c;
		
		c = t.hover;
		c.a = 1f;
		t.hover = c;
		
		c = t.pressed;
		c.a = 1f;
		t.pressed = c;
	}
}
