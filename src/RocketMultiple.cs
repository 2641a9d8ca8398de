using UnityEngine;
using System.Collections.Generic;

public class RocketMultiple : Rocket
{
	private List<Rocket> children = new List<Rocket>();

	//This class does not use the OnFail event of the rocket class because
	//Otherwise it will be recognized as a failure in the game logic.
	public override void OnBecameInvisible ()
	{
	}

	// The children were booted and listed just before the container.
	public override void Boot(Vector3[] pPath, ClusterSpawnPoint.ClusterType cType, float pDelay, float pMoveTime, float pMoveSpeed, float pRotationSpeed, float pReleaseSpeedMultiplier, float pSize, int pDepth, bool pIsChild)
	{
		base.Boot(pPath, cType, pDelay, pMoveTime, pMoveSpeed, pRotationSpeed, pReleaseSpeedMultiplier, pSize, pDepth, pIsChild);
		List<IRocket> list = (FindObjectOfType(typeof(GameLogic)) as GameLogic).rocketList;
		int childCount = rocketType == typeRocketDefault.Tripple ? 3 : 2;
		children = list.GetRange(list.Count - childCount, childCount).ConvertAll(r => (Rocket)r);
		OnTrigger = LaunchChildren;
	}

	public override void AnimateOnSpline(float pProgress)
	{
		base.AnimateOnSpline(pProgress);
		foreach (Rocket child in children)
		{
			child.transform.position = transform.position;
			child.transform.rotation = transform.rotation;
			child.transform.localScale = transform.localScale;
		}
	}

	// Each child flies parallel to the heading, 0.15 apart sideways.
	private void LaunchChildren(Rocket pRocket)
	{
		Vector3 side = Vector3.Cross(transform.right, Vector3.forward).normalized;
		for (int i = 0; i < children.Count; i++)
		{
			children[i].transform.position = transform.position + side * 0.15f * (i - (children.Count - 1) / 2f);
			children[i].transform.rotation = transform.rotation;
			children[i].Release();
		}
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
