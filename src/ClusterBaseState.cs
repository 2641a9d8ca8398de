using UnityEngine;

public class ClusterBaseState : AbstractState, IState
{
    protected Cluster cluster;

    public ClusterBaseState(Cluster pStateReference)
    {
        cluster = pStateReference;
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
