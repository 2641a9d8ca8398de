/*
 * Marks the rocket finished and deactivates its GameObject; this state overrides no transition of
 * its own.
 */
using UnityEngine;


public class RocketDestroyState : RocketBaseState
{
    public RocketDestroyState(Rocket pStateReference) :base(pStateReference)
    {
    }
	
	public override void Enter ()
	{
        base.Enter();
        rocket.isFinished = true;
        rocket.gameObject.SetActive(false);
		
    }
}
