/*
 * Restores the rocket to full scale on entry and moves straight to RocketMoveState at the next
 * transition check.
 */
using UnityEngine;


public class RocketEnableState : RocketBaseState
{
    public RocketEnableState(Rocket pStateReference) :base(pStateReference)
    {
    }
	
	public override void Enter ()
	{
        base.Enter();
        rocket.gameObject.transform.localScale = Vector3.one;
    }
	
    public override void Exit ()
	{
		base.Exit();
		
    }
	
	public override IState Transition ()
	{
		return new RocketMoveState(rocket);
	}
}
