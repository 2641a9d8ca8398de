/*
 * Sets off every ClusterExplosion under this object one at a time. Each one plays an explosion
 * sound with a short cooldown, and the next starts after a random 0.2 to 0.4 second wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompleteExplosion : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
    public void explode()
    {
        StartCoroutine(explodeRun());
    }

    public IEnumerator explodeRun()
    {
        //explode clusters
        ClusterExplosion[] exp = gameObject.GetComponentsInChildren<ClusterExplosion>();
        for (int i = 0; i < exp.Length; i++)
        {
            ClusterExplosion x = exp[i];
			SoundEffectPlayer.Instance.PlayWithCooldownRandomSource(0.03f, PrefabAudioManager.Instance.explosion, SoundEffectChannels.Explosion, 0.3f);
            // The integer Random.Range excludes the maximum, so Run receives 0 or 1.
            x.Run(Random.Range(0, 2));
            yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));
        }
    }
}
