/*
 * Moves a top-level rocket along its spline using a timer that lasts moveTime, and restarts the
 * timer each time it completes. It leaves for the disable state once the rocket is finished, or
 * for the release state once it is released; finished is checked first.
 */
using UnityEngine;


public class RocketMoveState : RocketBaseState
{
	private AnimationTimer			_timer;

    public RocketMoveState(Rocket pStateReference) :base(pStateReference)
    {
    }

    public override void Enter()
    {
        _timer = new AnimationTimer(rocket.moveTime);
    }
	
	public override void Update ()
	{
        // Neither child rockets nor released rockets are animated here.
        if (rocket.isChild || rocket.isReleased)
            return;

        _timer.Update();
        rocket.AnimateOnSpline(_timer.progress);
		
	}
	
	public override IState Transition ()
	{
        if (_timer.isComplete)
            _timer.Reset();

        if (rocket.isFinished)
            return new RocketDisableState(rocket);
        if (rocket.isReleased)
            return new RocketReleaseState(rocket);
        return base.Transition();
    }
}
