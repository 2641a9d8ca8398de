using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its particles, longer for a bigger cluster. A pooled one goes back to the pool once its
/// particles are gone.
/// </summary>
public class ClusterExplosion : MonoBehaviour
{
	public void Run(int pSize)
	{
		StopAllCoroutines();
		StartCoroutine(RunNow(pSize));
	}

	IEnumerator RunNow(int pSize)
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem p in particles)
		{
			p.Clear();
			p.Play(false);
		}

		yield return new WaitForSeconds(0.3f + 0.2f * pSize);

		foreach (ParticleSystem p in particles)
		{
			p.Stop(false);
		}

		if (!ResourcePool.resourceTypes.ContainsKey(gameObject))
			yield break;

		int numOfParticles = 1;
		while (numOfParticles > 0)
		{
			yield return null;

			numOfParticles = 0;
			foreach (ParticleSystem p in particles)
			{
				numOfParticles += p.particleCount;
			}
		}

		ResourcePool.ReturnManually(gameObject);
	}
}
