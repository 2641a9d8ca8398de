/*
 * Handles the end of a run. Enter either schedules an ad or shows the score screen. Once that
 * screen stops animating, Transition acts on its button index: replay, continue the same level,
 * start over, or unlock and continue.
 */
using UnityEngine;

public class GameOverState : GameBaseState
{
    bool showAdNow = false;

    public GameOverState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        base.Enter();

        if(logic.failedGame && !PurchaseLogicNew.Instance.HasUnlocked)
        {
            logic.rocketAdLevel++;
            // Every levelBetweenAd-th failure of a player who has not unlocked triggers an ad when
            // ads between levels are on. Example: with levelBetweenAd 3, rocketAdLevel going from
            // 2 to 3 gives 3 % 3 = 0, so the ad is due and the score screen is not shown.
            int adLevelIndex = logic.rocketAdLevel % logic.levelBetweenAd;
            if (adLevelIndex == 0 && GameSettings.adBetweenLevels)
            {
                showAdNow = true;
            }
            else
            {
                logic.ShowScore();
            }

            Debug.Log("Show ad level: " + logic.rocketAdLevel 
                + ", between: " + logic.levelBetweenAd 
                + ", index: " + adLevelIndex
                + ", showAdNow: " + showAdNow);
        }
        else
        {
            logic.ShowScore();
        }
    }

    public override IState Transition()
    {
        if(showAdNow)
        {
            // failedGame is still set, so unless GameAdContinue is set or the game is complete,
            // GameAd's route through GameLevelUpState comes back here with the ad counter raised
            // again.
            return new GameAd(logic);
        }

        if(logic.screenScore.OutTransition() 
            || logic.screenScore.InTransition())
        {
            return base.Transition();
        }

        // Level Replay (index: 1)
        if (logic.screenScore.ScreenIndex() == (int)ScreenIndex.Restart)
        {
            GameSettings.Instance.GameReplay = true;

            return new GameRestartState(logic);
        }
        // Level Again (index: 2)
        else if (logic.screenScore.ScreenIndex() == (int)ScreenIndex.Game)
        { 
            logic.failedGame = false;
            logic.purchaseContinueGame = true;
            return new GameLevelBeginState(logic);
        }
        // Start from scratch (index: 3)
        else if(logic.screenScore.ScreenIndex() == 3)
        {
            GameSettings.Instance.GameReplay = false;
            
            return new GameRestartState(logic);
        } 
        // Unlock and restart (index: 4)
        else if(logic.screenScore.ScreenIndex() == (int)ScreenIndex.Unlocker)
        {
            if(GameSettings.adWhenSave)
            {
                logic.HideScore();
                GameSettings.Instance.GameAdContinue = true; 
                return new GameAd(logic); 
            }
            else
            {
                    logic.failedGame = false;
                    logic.purchaseContinueGame = true;
                    return new GameLevelBeginState(logic);    
            }   
        }

        return base.Transition();
    }
}
