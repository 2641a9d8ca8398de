/*
 * On Awake, visits every LevelBlock under Blocks. For each cluster spawn point, it copies
 * clusterPosition, clusterPosition1 and clusterPosition2 into truePosition, truePosition1 and
 * truePosition2. BlocksCreator reads these true positions when it places clusters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClusterPositionSaverScript : MonoBehaviour
{
    public GameObject Blocks;
    public BlocksCreator bCreator;
    public GameLogic logic;

    void Awake()
    {
        //First update level blocks
        foreach (LevelBlock block in Blocks.GetComponentsInChildren<LevelBlock>())
        {
            getTrueClusterPosition(block);
        }
    }
    /// <summary>
    /// calculate true game position of cluster from level designer world coordinates
    /// </summary>
    /// <param name="pBlock">Level Block</param>
    public void getTrueClusterPosition(LevelBlock pBlock)
    {
        List<ClusterSpawnPoint> clusters = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        int sn = 100;
        float clusterDelayTotal = 0;
        // With sn fixed at 100, only the first 100 spawn points of a block are processed.
        clusters = clusters.GetRange(0, sn < clusters.Count ? sn : clusters.Count);
        for (int k = 0; k < clusters.Count; k++)
        {
            // Refresh runs before clusterPosition is read, just as SpawnClusters refreshes a point
            // before reading truePosition.
            clusters[k].Refresh(false);

            clusterDelayTotal += logic.clusterDelay;
            //get values
            Vector3 pos = clusters[k].clusterPosition;

            clusters[k].truePosition = pos;
            clusters[k].truePosition1 = clusters[k].clusterPosition1;
            clusters[k].truePosition2 = clusters[k].clusterPosition2;
        }
    }
}
