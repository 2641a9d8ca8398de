/*
 * Ends a level. Enter hides the active block and blocks HUD clicks. Transition restarts in debug
 * mode; otherwise it goes to GameLevelUpState at once if the game is complete, or else after the
 * block's out transition finishes.
 */
using UnityEngine;

public class GameLevelEndState : GameBaseState
{
    public GameLevelEndState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        base.Enter();
        logic.blockActive.Hide();
        ScreenHUD hud = logic.screenHUD;
        hud.BlockClick(true);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Exit()
    {
        base.Exit();
    }
	
    public override IState Transition()
    {
        if(GameSettings.Instance.IsDebugMode)
        {
            return new GameRestartState (logic);
        }

        if (logic.CheckGameComplete())
        {
            return new GameLevelUpState(logic);
        }

        if (!logic.blockActive.outTransition)
        {
            return new GameLevelUpState(logic);
        }

        return base.Transition();
    }
}
