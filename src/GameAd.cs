/*
 * Ad step of the game flow. Enter hides the HUD, and Transition opens the ad once the HUD has
 * finished its exit or is inactive. When the ad screen reports index 1, it either restores a paid
 * continue through GameAdEndState or moves on to GameLevelUpState.
 */
using UnityEngine;

public class GameAd : GameBaseState
{
	private AnimationTimer timer;
	private bool hasOpenAd;
	
    public GameAd(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        Debug.Log("ad state enter");
		base.Enter();
		
		hasOpenAd = false;
		logic.HideHUD();
    }

    public override IState Transition()
    {
	    if(logic.screenHUD.OutTransition() == false ||
            logic.screenHUD.gameObject.activeInHierarchy == false)
	    {
		    if(!hasOpenAd)
		    {
			    // hasOpenAd lets ShowAD run once even though Transition is polled repeatedly.
			    hasOpenAd = true;
                logic.ShowAD();
            }
        }

        // Level Up (index: 1)
        if(hasOpenAd && logic.screenAD.ScreenIndex() == 1)
		{
			if(GameSettings.Instance.GameAdContinue)
			{
				GameSettings.Instance.GameAdContinue = false;
				// GameAdContinue is raised by GameOverState's unlock path. It is cleared here so
				// it acts once, and the score drops back to the active block's lowest level.
				logic.rocketHits = logic.blockActive.levelMin;

                if(GameSettings.IAPDebugModeMaster || PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
                {
                    PlayerPrefs.SetInt("SCORE_CURRENT", logic.blockActive.levelMin);
                }

                logic.failedGame = false;
				logic.purchaseContinueGame = true;
                
                return new GameAdEndState(logic);
			}
		
			return new GameLevelUpState(logic);
        }

        return base.Transition();
    }
}
