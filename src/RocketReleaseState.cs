/*
 * Wakes the rocket's 2D rigidbody, turns its colliders on, marks it released and attaches a pooled
 * trail, then calls Move on every physics step until the rocket is finished.
 */
using UnityEngine;


public class RocketReleaseState : RocketBaseState
{
    public RocketReleaseState(Rocket pStateReference) :base(pStateReference)
    {
    }
	
	public override void Enter ()
	{
        rocket.GetComponent<Rigidbody2D>().WakeUp();
        rocket.SetColliders(true);
        rocket.isReleased = true;
        // The trail is parented to the rocket's parent rather than to the rocket, and Boot hands
        // it this rocket.
        ResourcePool.Fetch("Rocket Trail", rocket.transform.position, rocket.transform.rotation, rocket.transform.parent).GetComponent<RocketTrail>().Boot(rocket);
    }
	public override void Update ()
	{
		
	}
    public override void FixedUpdate()
    {
        rocket.Move();
    }
	public override IState Transition ()
	{
        if (rocket.isFinished)
            return new RocketDisableState(rocket);
        return base.Transition();
    }
}
