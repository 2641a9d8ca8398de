/*
 * Picks a random level block whose levelMin–levelMax range contains the rockets value. It presets
 * GameLogic and the master index from that choice, then, when master mode is off, clears the
 * resource pool and reloads the first scene.
 */
using UnityEngine;
using System.Collections.Generic;

using I2.Loc;

public class DebugController : MonoBehaviour
{
    public int rockets = 0;

    public void SetRockets()
    {
        Debug.Log("search from : " + rockets);
        GameLogic gmL = FindObjectOfType(typeof(GameLogic)) as GameLogic;


        //search block
        List<LevelBlock> validLevels = new List<LevelBlock>();
        foreach(LevelBlock block in gmL.blockList)
        {

            // Both bounds are inclusive. For example, rockets 40 matches a block spanning 40–49.
            if (rockets >= block.levelMin && rockets <= block.levelMax)
            {
                validLevels.Add(block);
            }
        }

        // The integer Range excludes the count, so any valid block can be chosen. With no matching
        // block, the list lookup below throws.
        int index = UnityEngine.Random.Range(0, validLevels.Count);
        LevelBlock selectedBlock = validLevels[index];

        Debug.Log("Select Block:  valids: " + validLevels.Count + " . total: " + gmL.blockList.Length + ", min: " + selectedBlock.levelMin);

        // The score is written when the debug master flag is set or master mode is off; a chosen
        // block with levelMin 40 stores SCORE_CURRENT 40.
        if (GameSettings.IAPDebugModeMaster || PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
        {
            //store score
            PlayerPrefs.SetInt("SCORE_CURRENT", selectedBlock.levelMin);
        }

        //preset level (in gamelogic)

        gmL.rocketDebugLevel = selectedBlock.levelMin;

        // Uses the raw rockets value, not the chosen block's levelMin.
        MasterIndexUtil.SetIndex(rockets);

        //restart game
        if( PlayerPrefs.GetInt("MASTERMODE", 0) == 0 )
		{
            ResourcePool.Destroy();
            Application.LoadLevel(0);
        }
    }
}
