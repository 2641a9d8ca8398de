/*
 * Plays out a hit cluster. Enter calls Hide(true) on every dot and starts a 0.5 timer, and Update
 * advances it each frame. Transition stays put while isActive holds and returns
 * ClusterDestroyState once the timer has completed.
 */
using UnityEngine;

public class ClusterHitState : ClusterBaseState
{
    public ClusterHitState(Cluster pStateReference) : base(pStateReference)
    {}

    AnimationTimer timer;
    bool isActive = true;
    
    public override void Enter()
    {
        base.Enter();
        foreach(ClusterDot dot in cluster.sprites)
        {
            dot.Hide(true);
        }
        timer = new AnimationTimer(0.5f, 0);
    }

    public override void Update()
    {
        base.Update();
        timer.Update();
        if(timer.isComplete)
        {
            isActive = false;
        }
    }

    public override IState Transition()
    {
        if(isActive)
        {
            return base.Transition();
        }
        
		return new ClusterDestroyState(cluster);
    }
}
