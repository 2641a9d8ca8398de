/*
 * Game services demo on NPDisabledFeatureDemo that holds only state. Inspector fields set the
 * leaderboard time scope, global by default, and a limit of 20 score results. It also keeps the
 * current leaderboard and its ID, and the current achievement ID; each ID has an index that starts
 * at -1 and an ID list that starts empty.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	using Utility;

    public class GameServicesDemo : NPDisabledFeatureDemo
    {
        #region Properties
        
        [SerializeField]
        [Header("Leaderboard Properties")]
        private eLeaderboardTimeScope   				m_timeScope                     = eLeaderboardTimeScope.GLOBAL;
        
        [SerializeField]
        private int                               	m_maxScoreResults               = 20;
        
        private Leaderboard								m_curLeaderboard;
        private string                                  m_curLeaderboardGID;
        private int                                     m_curLeaderboardGIDIndex        = -1;
        private string[]                                m_leaderboardGIDList            = new string[0];
        
        private string                                  m_curAchievementGID;
        private int                                     m_curAchievementGIDIndex        = -1;
        private string[]                                m_achievementGIDList            = new string[0];
        
        #endregion    
    }
}
