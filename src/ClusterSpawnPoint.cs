using UnityEngine;

/// <summary>
/// A designer's spawn point under a level block: one rocket and one to three clusters.
/// </summary>
public class ClusterSpawnPoint : MonoBehaviour
{
	public enum ClusterType
	{
		Normal,
		Rotate,
		DoubleNormal,
		DoubleRotate,
		TrippleNormal,
		TrippleRotate,
	}

	public ClusterType type;
	public int clusterSize;
	public float progressFrom;

	// designer positions (world); the point's own and two more for double and triple
	public Vector3 clusterPosition;
	public Vector3 clusterPosition1;
	public Vector3 clusterPosition2;

	// game positions, filled by ClusterPositionSaverScript
	[HideInInspector] public Vector3 truePosition;
	[HideInInspector] public Vector3 truePosition1;
	[HideInInspector] public Vector3 truePosition2;

	public void Refresh(bool pForce)
	{
		clusterPosition = transform.position;
	}
}
