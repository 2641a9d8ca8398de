/*
 * Builds the active level block's content. Create resets the depth counter and starts a coroutine
 * that shows the HUD, spawns clusters, then rockets, and finally shows the block and signals that
 * the level has begun. SpawnClusters picks a random subset of the block's spawn points, capped by
 * the remaining rocket allowance, and stores it in keptSpawnPoints. It places one to three
 * clusters per point with growing spawn delays. SpawnRockets then creates rockets for those same
 * points and stops every rocket colliding with every other, with both passes writing to lists on
 * GameLogic and drawing increasing depth values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BlocksCreator : MonoBehaviour
{
	//properties
    private GameLogic logic;
    /// <summary>
    /// Shared by both spawn passes. Each booted cluster or rocket takes the next value, starting
    /// from 5 after Create.
    /// </summary>
    private int depthCounter = 0;
    /// <summary>
    /// Null until SpawnClusters has run. SpawnRockets filters against it, so calling SpawnRockets
    /// first would fail inside RemoveAll.
    /// </summary>
    private List<ClusterSpawnPoint> keptSpawnPoints;
	
	void Start ()
	{
        logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        setDefault();
    }
    public void setTV()
    {
        // Turns the whole block container a quarter turn about the view axis; setDefault sets it
        // back to no rotation.
        gameObject.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.back);
    }
    public void setDefault()
    {
        gameObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.back);
    }
	public void Create ()
	{
        //create level Blocks
        depthCounter = 5;

        // Runs as a coroutine so that each spawn point can yield a frame.
        StartCoroutine(CreateContent());
    }
	
	IEnumerator CreateContent ()
	{
		logic.ShowHUD();
        logic.blockActive.Enable();

        //spawn clusters first
        yield return StartCoroutine(SpawnClusters(logic.blockActive));
        yield return StartCoroutine(SpawnRockets(logic.blockActive));

		// The block is shown only after both passes finish. The level-begin push comes last, so
		// listeners see complete cluster and rocket lists.
		logic.blockActive.Show();
		logic.PushGameLevelBegin();
	}




    public IEnumerator SpawnRockets(LevelBlock pBlock)
    {
        // Replaces any earlier list, so rockets from a previous block are no longer tracked here.
        logic.rocketList = new List<IRocket>();

        // Rockets start two units along the block's up direction from the first path point.
        Vector3 spawnPosition = pBlock.path[0] + pBlock.transform.up;
        spawnPosition += pBlock.transform.up;
        
        float rSpeed = pBlock.speedOffset;
        // Speed scales with path length. For example, Distance 10, default speed 0.5 and offset
        // 1.2 give a rocket speed of 6.
        float rocketSpeed = pBlock.Distance * logic.rocketMoveSpeedDefault * rSpeed;
		float rocketSize=1f;

        float rotationSpeed = pBlock.rotationSpeed;

        // One rocket is spawned per spawn point that SpawnClusters kept, in block order, delayed
        // by its index, so the third waits 2 × rocketDelay.
        List<ClusterSpawnPoint> clusters = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());
        // The block's own list keeps hierarchy order, not the shuffled and sorted order
        // SpawnClusters used.
        clusters.RemoveAll(c => !keptSpawnPoints.Contains(c));
        for (int i = 0; i < clusters.Count; i++)
        {
            float rocketDelay = i * logic.rocketDelay;

            ClusterSpawnPoint.ClusterType cType = clusters[i].type;
            GameObject instantiatedItem;
            IRocket rckt;

            // Double and triple types get a container rocket plus two or three child rockets. The
            // children are booted with the same delay and the last argument set to true, while
            // every top-level rocket gets false.
            if (clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal || clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate || clusters[i].type == ClusterSpawnPoint.ClusterType.TrippleNormal || clusters[i].type == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                string ctype = clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal || clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate ? "Rocket Double" : "Rocket Tripple";
                int childCount = clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal || clusters[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate ? 2 : 3;

                instantiatedItem = ResourcePool.Fetch(ctype, spawnPosition, Quaternion.identity, pBlock.transform);
                rckt = instantiatedItem.GetComponent<RocketMultiple>();

                for (int j = 0; j < childCount; j++)
                {
                    var instantiatedItemChild = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity, pBlock.transform);
                    var rcktChild = instantiatedItemChild.GetComponent<Rocket>();

                    rcktChild.Boot(
                        pBlock.path, 
                        cType, 
                        rocketDelay, 
                        rocketSpeed, 
                        logic.rocketReleaseSpeedRelease, 
                        rotationSpeed, 
                        logic.rocketReleaseSpeedMultiplier,
                        rocketSize,
                        depthCounter++,
                        true
                        );
                    // Each child is added to rocketList before its container, so the list holds
                    // both children and containers.
                    logic.rocketList.Add(rcktChild);
                }
            }
            else
            {
                instantiatedItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity, pBlock.transform);
                rckt = instantiatedItem.GetComponent<Rocket>();
            }

            // rckt is the container for multi types or a plain Rocket otherwise; both are booted
            // through IRocket.
            rckt.Boot(
                pBlock.path, 
                cType, 
                rocketDelay, 
                rocketSpeed, 
                logic.rocketReleaseSpeedRelease, 
                rotationSpeed, 
                logic.rocketReleaseSpeedMultiplier,
                rocketSize,
                depthCounter++,
                false
                );
            logic.rocketList.Add(rckt);
            yield return null;
		}

        // Every ordered pair is visited, so each pair is ignored twice. That is n×(n−1) calls, for
        // example 12 for four rockets.
        for (int i = 0; i < logic.rocketList.Count; i ++)
        {
            IRocket rocket = logic.rocketList[i];
            for (int j = 0; j < logic.rocketList.Count; j ++ )
            {
                IRocket r2 = logic.rocketList[j];
                if(rocket != r2)
                {
                    Physics2D.IgnoreCollision(rocket.gameObject.GetComponent<BoxCollider2D>(), r2.gameObject.GetComponent<BoxCollider2D>());
                }
            }
        }
        yield return null;
    }


    public IEnumerator SpawnClusters(LevelBlock pBlock)
    {
        //init clusters stored in logic
        logic.clusterList = new List<Cluster>();

        List<ClusterSpawnPoint> clusters = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        // Shuffles by sorting on a fresh random key per spawn point.
        clusters = clusters.OrderBy(x => Random.value).ToList();

        // Get amount of rockets we can spawn, and spawn only up to this amount of rockets
        int sn = logic.rocketLimit - logic.rocketHits;
        // Each spawned cluster adds one clusterDelay, including the extra ones for double and
        // triple points. With a delay of 0.2, a triple point followed by a single point boots at
        // 0.2, 0.4, 0.6 and 0.8.
        float clusterDelayTotal = 0;
        // Keeps the first min(sn, count) shuffled points. For example, rocketLimit 10 and
        // rocketHits 7 keep 3 of 8 points; an allowance of zero keeps none.
        clusters = clusters.GetRange(0, sn < clusters.Count ? sn : clusters.Count);
        // This stores the same list object, so the in-place Sort below also reorders
        // keptSpawnPoints. SpawnRockets uses it only to check membership.
        keptSpawnPoints = clusters;

        //then we sort clusters to appear in time based on distance
        clusters.Sort(SortByProgress);

        for (int i = 0; i < clusters.Count; i++)
        {
            //refresh truePositon Data
            clusters[i].Refresh(false);
            //calculate delay for cluster to spawn
            clusterDelayTotal += logic.clusterDelay;

            //get values
            int size = clusters[i].clusterSize;
            ClusterSpawnPoint.ClusterType cType = clusters[i].type;
			Vector3 pos = clusters[i].truePosition;
			// Positions are scaled down by iPhoneXPlacementFix only when the first display reports
			// 1120–1140 by 2430–2440 pixels.
			if (Display.displays[0].systemHeight >= 2430 && Display.displays[0].systemHeight <= 2440 &&
            Display.displays[0].systemWidth >= 1120 && Display.displays[0].systemWidth <= 1140)
			{
				pos = iPhoneXPlacementFix(pos);
			}

            //spawn
            GameObject instantiatedItem = ResourcePool.Fetch("Cluster " + size, pos, Quaternion.identity, pBlock.transform);
			
			// Snaps the first cluster of each point to whole local units and flattens it onto z 0.
			// The extra clusters for double and triple points are neither snapped nor rotated.
			Vector3 clusterPosition = instantiatedItem.transform.localPosition;
			clusterPosition.x = Mathf.Round(clusterPosition.x);
			clusterPosition.y = Mathf.Round(clusterPosition.y);
			clusterPosition.z = 0;
			instantiatedItem.transform.localPosition = clusterPosition;

            // The integer overload excludes the maximum, so the angle is 0 to 358 degrees.
            int randrot = Random.Range(0, 359);
            instantiatedItem.transform.Rotate(Vector3.forward, randrot);


            var cluster = instantiatedItem.GetComponent<Cluster>();
            cluster.Boot(clusterDelayTotal, cType, size, depthCounter++);
            logic.clusterList.Add(cluster);
            //
            // Double
            //
            if (cType == ClusterSpawnPoint.ClusterType.DoubleNormal || cType == ClusterSpawnPoint.ClusterType.DoubleRotate || cType == ClusterSpawnPoint.ClusterType.TrippleNormal || cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                // Triple types also enter this block, so a triple point spawns clusters at
                // truePosition, truePosition1 and truePosition2.
                clusterDelayTotal += logic.clusterDelay;
                pos = clusters[i].truePosition1;
				
				if (Display.displays[0].systemHeight >= 2430 && Display.displays[0].systemHeight <= 2440 &&
            	Display.displays[0].systemWidth >= 1120 && Display.displays[0].systemWidth <= 1140)
				{
					pos = iPhoneXPlacementFix(pos);
				}
				
                instantiatedItem = ResourcePool.Fetch("Cluster " + size, pos, Quaternion.identity, pBlock.transform);
                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(clusterDelayTotal, cType, size, depthCounter++);
                logic.clusterList.Add(cluster);
            }
			
			//
			// Tripple
			//
			
			if (cType == ClusterSpawnPoint.ClusterType.TrippleNormal || cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                clusterDelayTotal += logic.clusterDelay;
                pos = clusters[i].truePosition2;
				
				if (Display.displays[0].systemHeight >= 2430 && Display.displays[0].systemHeight <= 2440 &&
            	Display.displays[0].systemWidth >= 1120 && Display.displays[0].systemWidth <= 1140)
				{
					pos = iPhoneXPlacementFix(pos);
				}
				
                instantiatedItem = ResourcePool.Fetch("Cluster " + size, pos, Quaternion.identity, pBlock.transform);
                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(clusterDelayTotal, cType, size, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Spreads the spawning over frames, one spawn point per frame.
            yield return null;

        }
        yield return null;
    }
    /// <summary>
    /// Sorts ascending on progressFrom, so points earlier on the path receive smaller spawn delays.
    /// </summary>
    private int SortByProgress(ClusterSpawnPoint pItem1, ClusterSpawnPoint pItem2)
    {
        return pItem1.progressFrom.CompareTo(pItem2.progressFrom);
    }
	
	public Vector3 iPhoneXPlacementFix(Vector3 oldPlacement)
	{
		Vector3 placementFix = oldPlacement;
		float fixWidth = 1.19863f;
		float fixHeight = 1.2728443f;
		
		// Divides x and y by fixed factors and keeps z. For example, (2.4, 2.55) becomes about
		// (2.0, 2.0).
		placementFix.Set(placementFix.x / fixWidth, placementFix.y / fixHeight, placementFix.z);
		return placementFix;
	}
}
