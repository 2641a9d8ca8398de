/*
 * Resets a run. Enter hides the HUD and any open score screen. If IAPDebugModeMaster is set or
 * MASTERMODE is 0, it loads the score from saved SCORE_CURRENT; otherwise it sets the score to
 * zero, and debug mode leaves the score untouched. It then clears the fail and continue flags.
 * Transition returns to GameBootState once the score screen has gone.
 */
using UnityEngine;

public class GameRestartState : GameBaseState
{
    public GameRestartState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
		base.Enter();
		
        logic.HideHUD();
        if(logic.screenScore.IsActive())
        {
            logic.HideScore();
        }
		
        if (GameSettings.Instance.IsDebugMode)
        {
            Debug.Log("DEBUG MODE");
        }
        else if(GameSettings.IAPDebugModeMaster || PlayerPrefs.GetInt("MASTERMODE") == 0)
        {
            logic.rocketHits = PlayerPrefs.GetInt("SCORE_CURRENT", 0);
        }
		else
		{
			logic.rocketHits = 0;
		}

		logic.failedGame = false;
        logic.purchaseContinueGame = false;
    }

    public override IState Transition()
    {
        if(logic.screenScore.OutTransition() || logic.screenScore.IsActive())
		{
			return base.Transition();
		}
		
		return new GameBootState(logic);
    }
}
