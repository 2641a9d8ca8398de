using UnityEngine;

public class RocketMultiple : Rocket
{
	//This class does not use the OnFail event of the rocket class because
	//Otherwise it will be recognized as a failure in the game logic.
	public override void OnBecameInvisible ()
	{
	}

	public override void Release()
	{
		isFinished = true;
		isCollided = true;
		if (OnSuccess != null)
		{
			OnSuccess(this);
		}
		base.Release();
	}
}
