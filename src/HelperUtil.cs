using UnityEngine;

public static class HelperUtil
{
	// reset ad counter
	public static void UpdateAdIndex()
	{
		PlayerPrefs.SetInt("AD_INDEX", 0);
	}
}
