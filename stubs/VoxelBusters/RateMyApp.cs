// Stand-in for Voxel Busters Native Plugins' RateMyApp and RateMyAppSettings (the review prompt).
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
		public RateMyAppSettings m_rateMyAppSettings = new RateMyAppSettings();

		public void AskForReview()
		{
			AskForReviewNow();
		}

		// Prints the review prompt.
		public void AskForReviewNow()
		{
			Debug.Log("Review: " + m_rateMyAppSettings.Title);
			Debug.Log("Review: " + m_rateMyAppSettings.Message);
			Debug.Log("Review: [1] " + m_rateMyAppSettings.RateItButtonText);
			Debug.Log("Review: [2] " + m_rateMyAppSettings.RemindMeLaterButtonText);
			Debug.Log("Review: [3] " + m_rateMyAppSettings.DontAskButtonText);
		}
	}
}
