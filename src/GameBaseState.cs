public class GameBaseState : AbstractState, IState
{
    protected GameLogic logic;

    public GameBaseState(GameLogic pLogic)
    {
        logic = pLogic;
    }

    // called when state is created
    public override void Enter()
    {
        base.Enter();
    }

    // called when state is destroyed
    public override void Exit()
    {
        logic = null;
        base.Exit();
    }
}
