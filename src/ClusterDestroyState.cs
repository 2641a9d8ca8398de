/*
 * End state of a cluster: entering only runs the base entry, and it defines no transition of its
 * own.
 */
using UnityEngine;

public class ClusterDestroyState : ClusterBaseState
{
    public ClusterDestroyState(Cluster pStateReference) : base(pStateReference)
    {}

    public override void Enter()
    {
        base.Enter();
    }
}
