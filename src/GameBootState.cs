/*
 * Entry point of the game flow. Unless replaying or in debug mode, Enter shows the home screen,
 * and Transition then waits for its choice. A replay goes straight to GameLevelBeginState.
 */
using UnityEngine;

public class GameBootState : GameBaseState
{
    public GameBootState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
		base.Enter();
		
        if(GameSettings.Instance.IsDebugMode == true || GameSettings.Instance.GameReplay)
        {
            // No Splash, Skip
        }
        else
        {
			logic.ShowHomeScreen();
		}
    }

    public override IState Transition()
    {
		if(GameSettings.Instance.GameReplay)
		{
			return new GameLevelBeginState(logic);
		}

        // Home Screen (index: 1)
        if(logic.screenHome.ScreenIndex() == 1 || GameSettings.Instance.IsDebugMode == true) 
		{
			// Index 1, or debug mode, hides the home screen once it is no longer transitioning
			// out, but the state itself does not change here.
			if(!logic.screenHome.OutTransition())
			{
				logic.HideHomeScreen();
				return base.Transition();
	        }
        }

        if(logic.screenHome.ScreenIndex() == 2)
		{
			// Level update
			return new GameLevelBeginState(logic);
        }

        return base.Transition();
    }
}
