using UnityEngine;

public class RocketBaseState : AbstractState, IState
{
    protected Rocket rocket;

    public RocketBaseState(Rocket pStateReference)
    {
        rocket = pStateReference;
    }

    // called when state is created
    public override void Enter()
    {
        base.Enter();
    }

    // called when state is destroyed
    public override void Exit()
    {
        base.Exit();
    }
}
