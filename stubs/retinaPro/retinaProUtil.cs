// Stand-in for the retinaPro NGUI add-on's retinaProUtil.
using UnityEngine;

public class retinaProUtil
{
	static retinaProUtil _sharedInstance;

	public static retinaProUtil sharedInstance
	{
		get
		{
			if (_sharedInstance == null)
				_sharedInstance = new retinaProUtil();
			return _sharedInstance;
		}
	}

	// Makes every UIWidget under go (go included, inactive ones too) pixel perfect.
	public void refreshAllWidgetsPixelPerfect(GameObject go)
	{
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
			widget.MakePixelPerfect();
	}
}
