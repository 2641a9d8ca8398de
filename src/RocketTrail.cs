/*
 * A pooled particle trail that, after Boot, flies along its negative right axis at the same 2.8
 * units per second as Rocket.Move. Emission stops when its short timer completes or when the
 * followed rocket collides, and the object returns to ResourcePool only once every child particle
 * system has no live particles left.
 */
using UnityEngine;

public class RocketTrail : MonoBehaviour
{
	private bool isActive = false;
	private bool isComplete = false;
	private Rocket rFollow;
	private ParticleSystem particle;
	private ParticleSystem[] particles;

	private AnimationTimer timer;


	private void Awake()
	{
		particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		// The first system found is the one played and stopped; passing true also affects its
		// child systems.
		particle = particles[0];
		particle.Stop(true);
		particle.Clear();
	}

	private void Start ()
	{



	}
	
	public void Boot(Rocket rLook)
	{
		rFollow = rLook;
		isActive = true;
		isComplete = false;
		transform.localScale = Vector3.one;

		particle.Clear();
		particle.Play(true);

		timer = new AnimationTimer(0.03f, 0f);
	}

	public void Hide()
	{
		isActive = false;
		isComplete = true;
		particle.Stop(true);
	}

	private void FixedUpdate ()
	{
		if(isActive)
		{
			float moveSpeed = 2800f;
			// Unity returns the fixed step for Time.deltaTime inside FixedUpdate, so the speed
			// does not depend on frame rate.
			transform.position += transform.right * -1 * moveSpeed * (Time.deltaTime * .001f);
		}

		if(!isComplete && rFollow != null && rFollow.isCollided)
		{
			isActive = false;
			isComplete = true;
			particle.Stop(true);
		}
	}

	private void Update()
	{
		if(timer != null)
		{
			timer.Update();

			if(timer.isComplete && !isComplete)
			{
				Hide();
			}
		}

		// Returning waits for particles already emitted to die out, so the visible trail fades
		// instead of vanishing.
		if(isComplete)
		{
			int numOfParticles = 0;
			foreach(ParticleSystem p in particles)
			{
				 numOfParticles += p.particleCount;
			}

			if(numOfParticles == 0)
			{
				ResourcePool.ReturnManually(gameObject);
			}
		}
	}
}
