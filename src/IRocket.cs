/*
 * The contract for entries of GameLogic's rocket list: flags, focus and interaction setters,
 * Release, and Boot taking a path and timings.
 */
using UnityEngine;

public interface IRocket
{
	GameObject gameObject { get; }
	bool isReleased { get; }
	bool isFinished { get; }
	bool isChild { get; }
	bool isFocused { set; }
	bool isInteractionEnabled { get; set; }

	void Release();
	void Boot(Vector3[] pPath, ClusterSpawnPoint.ClusterType cType, float pDelay, float pMoveTime, float pMoveSpeed, float pRotationSpeed, float pReleaseSpeedMultiplier, float pSize, int pDepth, bool pIsChild);
}
