// Stand-in for Voxel Busters Native Plugins' RateMyApp and RateMyAppSettings (the review prompt):
// a device dialog (UI) with the settings' texts and three buttons. Rate it (which hands the player
// to the store) and Don't ask stop every later AskForReview; the answer is kept in PlayerPrefs.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class RateMyAppSettings
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string RateItButtonText { get; set; }
		public string RemindMeLaterButtonText { get; set; }
		public string DontAskButtonText { get; set; }
	}

	public class RateMyApp
	{
		const string DontAskKey = "RATE_MY_APP_DONT_ASK";

		public RateMyAppSettings m_rateMyAppSettings = new RateMyAppSettings();

		// Asks unless the player has rated the app or said not to ask.
		public void AskForReview()
		{
			if (PlayerPrefs.GetInt(DontAskKey, 0) == 0)
				AskForReviewNow();
		}

		public void AskForReviewNow()
		{
			RateMyAppSettings s = m_rateMyAppSettings;
			string rate = s.RateItButtonText, later = s.RemindMeLaterButtonText;
			NPBinding.UI.ShowAlertDialogWithMultipleButtons(s.Title, s.Message, new string[] { rate, later, s.DontAskButtonText }, (_buttonPressed) =>
			{
				if (_buttonPressed == rate)
					Debug.Log("RateMyApp: opening the app's page in the store");
				if (_buttonPressed != later)
					PlayerPrefs.SetInt(DontAskKey, 1);
			});
		}
	}
}
