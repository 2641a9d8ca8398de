/*
 * Turns a booted cluster on. Enter re-enables its collider if present and shows every dot, then
 * sets the completion flag at once, so the first Transition call already returns
 * ClusterActiveState and this state lasts a single poll.
 */
using UnityEngine;

public class ClusterEnableState : ClusterBaseState
{
    private bool _transitionComplete = false;

    public ClusterEnableState(Cluster pStateReference) : base(pStateReference)
    {}

    public override void Enter()
    {
        base.Enter();
        if(cluster.GetComponent<Collider2D>())
        {
            cluster.GetComponent<Collider2D>().enabled = true;
        }
        foreach(ClusterDot dot in cluster.sprites)
            dot.Show();
        _transitionComplete = true;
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
        if(_transitionComplete)
        {
            return new ClusterActiveState(cluster);
        }

        return base.Transition();
    }
}
