/*
 * Closes a finished cluster. Enter calls Hide(false) on every dot and starts a 0.5 timer, and
 * Update advances the timer each frame. Once the timer completes, a latched flag makes Transition
 * return ClusterDestroyState.
 */
using UnityEngine;

public class ClusterDisableState : ClusterBaseState
{
    private bool _transitionComplete = false;
    AnimationTimer timer;

    public ClusterDisableState(Cluster pStateReference) : base(pStateReference)
    {}

    public override void Enter()
    {
        base.Enter();
        foreach(ClusterDot dot in cluster.sprites)
        {
            dot.Hide(false);
        }
        
        timer = new AnimationTimer(0.5f, 0);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        base.Update();
        timer.Update();
        
        if(timer.isComplete)
        {
            // The flag stays set, so the move to destroy no longer depends on checking the timer
            // again.
            _transitionComplete = true;
        }
    }

    public override IState Transition()
    {
        if(_transitionComplete)
        {
            return new ClusterDestroyState(cluster);
        }

        return base.Transition();
    }
}
