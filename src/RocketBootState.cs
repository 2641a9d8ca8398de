/*
 * Keeps a new rocket hidden at zero scale with its colliders off until its delay has elapsed, then
 * hands over to RocketEnableState. Child rockets skip the wait entirely. For other rockets, the
 * delay timer advances only while isInitialized is true.
 */
using UnityEngine;


public class RocketBootState : RocketBaseState
{
	private AnimationTimer			_timer;
    private bool forceComplete = false;

    public RocketBootState(Rocket pStateReference) :base(pStateReference)
    {
    }
	
	public override void Enter ()
	{
        rocket.SetColliders(false);
        rocket.transform.localScale = Vector3.zero;

        if (rocket.isChild)
        {
            forceComplete = true;
        }

		_timer = new AnimationTimer(rocket.delay);
	}
    public override void Update()
    {
        if (_timer.isComplete)
        {
            return;
        }

        if(rocket.isInitialized)
            _timer.Update();
    }
    
    public override IState Transition()
    {
        if (_timer.isComplete || forceComplete)
            return new RocketEnableState(rocket);
		return base.Transition();
	}
}
