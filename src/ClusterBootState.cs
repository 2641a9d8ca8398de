/*
 * First state of a cluster. Enter turns its collider off if one exists and starts a timer of
 * cluster.delay. Update advances that timer only while the cluster reports itself initialized, so
 * the wait effectively starts at initialization, not at Enter. Once the timer completes,
 * Transition moves to ClusterEnableState.
 */
using UnityEngine;

public class ClusterBootState : ClusterBaseState
{
    private AnimationTimer _timer;

    public ClusterBootState(Cluster pStateReference) : base(pStateReference)
    {}

    public override void Enter()
    {
        base.Enter();
        if(cluster.GetComponent<Collider2D>())
        {
            cluster.GetComponent<Collider2D>().enabled = false;
        }
        _timer = new AnimationTimer(cluster.delay, 0f);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        if(_timer.isComplete)
        {
            return;
        }

        if(cluster.isInitialized)
        {
            _timer.Update();
        }
    }

    public override IState Transition()
    {
        if(_timer.isComplete)
        {
            return new ClusterEnableState(cluster);
        }

        return base.Transition();
    }
}
