/*
 * Shows the post-ad screen on entry, then polls each Transition until that screen reports index 1
 * and returns GameLevelBeginState to start play again.
 */
using UnityEngine;

public class GameAdEndState : GameBaseState
{
    public GameAdEndState(GameLogic pLogic) : base(pLogic) {}

    public override void Enter()
    {
        base.Enter();

        Debug.Log("GameAdEndState");
        logic.ShowADEnd();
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
        if(logic.screenADEnd.ScreenIndex() == 1)
        {
            return new GameLevelBeginState(logic);
        }

        return base.Transition();
    }
}
