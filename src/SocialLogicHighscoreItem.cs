/// <summary>
/// Holds one leaderboard row: name, id, score and raw score, plus isMe and isMaster flags. The
/// constructor copies each argument in order, and ToString formats all six fields for logging.
/// </summary>
public class SocialLogicHighscoreItem {
	public string username;
	public string id;
	public int score;
	public int scoreRaw;
	public bool isMe;
	public bool isMaster;

	public SocialLogicHighscoreItem( string uName, string uId, int uScore, int uScoreRaw, bool uIsMe, bool uIsMaster ) {
		username = uName;
		id = uId;
		score = uScore;
		scoreRaw = uScoreRaw;
		isMe = uIsMe;
		isMaster = uIsMaster;
	}

	public override string ToString() {
		return string.Format ( "[SocialLogicHighscoreItem] User: {0}, Id: {1} Score: {2}, Score Raw: {3}, Me: {4}, Master: {5}", 
			username, 	id, 	score, 	scoreRaw, 	isMe, 	isMaster );
	}
}
