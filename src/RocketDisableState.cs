/*
 * Shrinks the rocket to zero scale over 0.3 seconds, then moves to RocketDestroyState. A rocket
 * that has already collided skips the tween and leaves at the next transition check.
 */
using UnityEngine;


public class RocketDisableState : RocketBaseState
{
	private bool _transitionComplete;

    public RocketDisableState(Rocket pStateReference) :base(pStateReference)
    {
    }
	
	public override void Enter ()
	{
		base.Enter();
		
		_transitionComplete = false;

        if (rocket.isCollided)
        {
            _transitionComplete = true;
            return;
        }
		
		TweenScale hideFadeAnimation = TweenScale.Begin(
            rocket.gameObject, 
            0.3f, 
		            new Vector3(
		                0, 
		                0
		           )
		       );
		
		// The tween's finish callback sets the flag that Transition polls.
		EventDelegate.Set(hideFadeAnimation.onFinished, delegate ()
		{
			_transitionComplete = true;
		});
    }

	public override IState Transition ()
	{
		if (_transitionComplete)
			return new RocketDestroyState(rocket);
        return base.Transition();
	}
}
