/*
 * A target built from a pooled prefab. Boot resets its flags, fades every dot out at once and
 * starts a state machine in ClusterBootState. Update ticks that machine each frame. Once the
 * machine reaches ClusterDestroyState, it is dropped and the object goes back to ResourcePool. Hit
 * disables the collider and returns the size passed to Boot.
 */
using UnityEngine;

/// <summary>
/// A pooled target. Its state machine shows it after its delay, and it goes back to the pool
/// once cleared.
/// </summary>
public class Cluster : MonoBehaviour
{
	[HideInInspector] public ClusterDot[] sprites;
	[HideInInspector] public float delay;

	public bool isInitialized { get; set; }
	public bool isHit { get; private set; }
	public bool isFinished { get; set; }

	private StateMachine statemachine;
	private int size;

	void Awake()
	{
		sprites = GetComponentsInChildren<ClusterDot>();
	}

	public void Boot(float pDelay, ClusterSpawnPoint.ClusterType pType, int pSize, int pDepth)
	{
		delay = pDelay;
		size = pSize;

		isInitialized = false;
		isHit = false;
		isFinished = false;

		foreach (ClusterDot dot in sprites)
		{
			dot.GetComponent<UIWidget>().FadeOut(0f);
		}

		statemachine = new StateMachine();
		statemachine.ChangeState(new ClusterBootState(this));
	}

	void Update()
	{
		if (statemachine == null)
			return;

		statemachine.Update();

		if (statemachine.currentState is ClusterDestroyState)
		{
			statemachine = null;
			ResourcePool.ReturnManually(gameObject);
		}
	}

	public int Hit()
	{
		isHit = true;
		GetComponent<Collider2D>().enabled = false;
		return size;
	}
}
