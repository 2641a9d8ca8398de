/*
 * Keeps social state in one lazily created ScriptableObject: login flag, user id and name, the
 * latest score list and the permission lists. It also exposes static events for score-list, post
 * and login results. Instance creates the object on first use, which runs the constructor to set
 * the defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialLogic : ScriptableObject {
	private static SocialLogic _instance = null;
	public static SocialLogic Instance
	{
		get {
			if( _instance == null )
				_instance = ScriptableObject.CreateInstance( typeof( SocialLogic ) ) as SocialLogic;

			return _instance;
		}
	}

	public delegate void ScoreListUpdate( List<SocialLogicHighscoreItem> list );
	/// <summary>
	/// These events are static, so subscribers stay attached no matter which instance exists.
	/// </summary>
	public static event ScoreListUpdate scoreListUpdate;
	public delegate void FacebookPostUpdate( bool didSucceed );
	public static event FacebookPostUpdate facebookPostUpdate;
	public delegate void FacebookLoginUpdate( bool didSucceed );
	public static event FacebookLoginUpdate facebookLogin;

	private List<SocialLogicHighscoreItem> latestScoreList;

	private bool isLoggedIn;
	private string appId;
	private string userFacebookId;
	private string username;

	private bool isInitialized;
	private bool isRunning;

	private int action;

	private List<string> permissionsWrite;
	private List<string> permissionsRead;
	private int postScoreTmp;
	private int postAchievementTmp;

	/// <summary>
	/// Runs when Instance calls CreateInstance. The score list starts empty, so HasLoadedScore
	/// stays false until entries are added.
	/// </summary>
	public SocialLogic() {
		latestScoreList = new List<SocialLogicHighscoreItem>();
		appId = "YOUR_FACEBOOK_APP_ID";
		userFacebookId = string.Empty;
		username = string.Empty;

		List<string> listW = new List<string>();
		listW.Add( "publish_actions" );
		permissionsWrite = listW;

		List<string> listR = new List<string>();
		listR.Add( "public_profile" );
		listR.Add( "user_friends" );
		permissionsRead = listR;
	}

	public void Initialize() {
		// The flag makes repeated calls harmless, since only the first one sets it.
		if( !isInitialized ) {
			isInitialized = true;
		}
	}

	private void OnInitComplete() {
	}

	public string facebookId { 		get { return userFacebookId; 	} 	}
	public string facebookUsername { get { return username; 		} 	}

	private void OnHideUnity( bool isGameShown ) {
		Debug.Log( "Is game shown: " + isGameShown );
	}

	public bool IsUserLoggedIn {
		get { return isLoggedIn; }
	}

	public bool HasLoadedScore {
		get { return latestScoreList != null && latestScoreList.Count > 0; }
	}

	public void Login() {
	}

	public void PostScore( int score ) {
	}

	public void LoadScore() {
	}

	public void PostAchievement( int id ) {
	}
}
