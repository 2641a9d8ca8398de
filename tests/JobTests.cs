using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job, through the scene the start builds.</summary>
public class JobTests
{
	[Fact]
	public void Start_HomeShowsScores_FirstLaunchShowsPrivacyPopupAndStoresDefaults()
	{
		using var game = new GameHarness();
		Assert.True(game.Any<GDPRManagerScript>().GDPRPopup.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("HaveShownGDPR"));
		Assert.Equal(1, PlayerPrefs.GetInt("GDPRConsent"));
		Assert.Equal(1, PlayerPrefs.GetInt("AnalyticsAllowed"));
		Assert.True(Tapdaq.AdManager.ConsentGiven);

		using var again = new GameHarness(file => File.WriteAllText(file, "SCORE_CURRENT\t12\nSCORE_TOP\t34\nGDPRConsent\t1\n"));
		again.Run(4);
		Assert.False(again.Any<GDPRManagerScript>().GDPRPopup.activeSelf);
		var home = again.Find<ScreenHome>();
		Assert.Equal("12", home.txtScoreSaved[0].GetComponent<UILabel>().text);
		Assert.Equal("34", home.txtScoreTop[0].GetComponent<UILabel>().text);
		Assert.Equal(1f, home.imgScoreTop[0].alpha);
	}
}
