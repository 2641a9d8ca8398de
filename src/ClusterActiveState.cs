/*
 * Idle state of a shown cluster. Transition checks the hit flag before the finished flag, so a hit
 * leads to ClusterHitState first, and otherwise a finished cluster goes to ClusterDisableState.
 */
using UnityEngine;

public class ClusterActiveState : ClusterBaseState
{
    public ClusterActiveState(Cluster pStateReference) : base(pStateReference)
    {}

    public override void Enter()
    {
        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        base.Update();
    }

    public override IState Transition()
    {
        if(cluster.isHit)
        {
            return new ClusterHitState(cluster);
        }

        if(cluster.isFinished)
        {
            return new ClusterDisableState(cluster);
        }

        return base.Transition();
    }
}
