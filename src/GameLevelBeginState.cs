/*
 * Prepares and starts a level. Enter clears the replay flag and decides whether to reuse the
 * active block or pick a new one. Update waits for the previous block or the home screen to finish
 * transitioning out, installs the block and calls BlocksCreator.Create once. Transition moves to
 * GamePlayState when the block has settled and isCreatedAllCompleted is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevelBeginState : GameBaseState
{
    private bool isCreatedStartCompleted;
    private bool isCreatedFinishCompleted;

    /// <summary>
    /// Public and never set in this class, so leaving this state relies on code elsewhere setting
    /// it after creation.
    /// </summary>
    public bool isCreatedAllCompleted;

    private bool reuseBlock = false;
    private LevelBlock newBlock = null;

    public GameLevelBeginState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
		base.Enter();

        GameSettings.Instance.GameReplay = false;
        HelperUtil.UpdateAdIndex();// reset ad counter
        if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
        {
        }
        else
        {
            MasterIndexUtil.SetIndex(logic.rocketHits);
        }

        Debug.Log("Statebegin " + PlayerPrefs.GetInt("MASTERMODE", 0) + ", logic.purchaseContinueGame: " + logic.purchaseContinueGame + ", GameSettings.Instance.IsDebugMode: " + GameSettings.Instance.IsDebugMode);

        if(PlayerPrefs.GetInt("MASTERMODE", 0) == 1 && logic.rocketDebugLevel > 0)
        {
            // A pending debug level becomes the score, so the range filter in SelectLevelBlock
            // also matches it outside debug mode.
            logic.rocketHits = logic.rocketDebugLevel;
            logic.purchaseContinueGame = false;
            
            newBlock = SelectLevelBlock();
            // Cleared only after SelectLevelBlock has run, since in debug mode that method filters
            // blocks by this value.
            logic.rocketDebugLevel = 0;
        }
        else if(PlayerPrefs.GetInt("MASTERMODE", 0) == 1 && logic.purchaseContinueGame)
        {
            Debug.Log("mastermode, restart");
            logic.rocketHits = 0;
            logic.purchaseContinueGame = false;

            newBlock = SelectLevelBlock();
        }
        else if(logic.purchaseContinueGame)
        {
            Debug.Log("reuse game block #1");
            logic.purchaseContinueGame = false;
            reuseBlock = true;
        }
        else if(GameSettings.Instance.IsDebugMode && logic.blockActive != null)
        {
			Debug.Log("reuse game block #2");
		    reuseBlock = true;
	    }
        else
        {
            newBlock = SelectLevelBlock();
        }
    }

    public override void Update()
    {
        base.Update();

        if(!isCreatedStartCompleted)
        {
            if(reuseBlock)
            {
                // Reuse waits for the active block to finish its out transition; a new block waits
                // for the home screen instead, and blockActive keeps the old block until then.
                if(!logic.blockActive.outTransition)
                {
                    isCreatedStartCompleted = true;
                    isCreatedFinishCompleted = true;
                }
            }
            else if(logic.screenHome.OutTransition() == false)
            {
                isCreatedStartCompleted = true;
                isCreatedFinishCompleted = true;

                logic.blockActive = newBlock;
            }
        }

        if(isCreatedFinishCompleted)
        {
            isCreatedFinishCompleted = false;

            BlocksCreator creator = (BlocksCreator)FindObjectOfType(typeof(BlocksCreator));
            creator.Create();
        }
    }

    public override IState Transition()
    {
        if(logic.blockActive && !logic.blockActive.inTransition && isCreatedAllCompleted)
		{
			return new GamePlayState(logic);
        }

        return base.Transition();
    }

    /// <summary>
    /// Builds a list of valid blocks from logic.blockList. In debug mode with a pending debug
    /// level, it keeps blocks whose nameNumber equals that level; otherwise it keeps blocks whose
    /// levelMin..levelMax range, inclusive, holds rocketHits. It draws one at random and returns it
    /// if it differs from the active block. After the third draw of the active block, it marks
    /// reuse and returns the active block. Example: rocketHits 5 with A 0..4, B 5..9, C 5..9 and B
    /// active gives B and C as valid, so each draw yields C half the time.
    /// </summary>
    public LevelBlock SelectLevelBlock()
    {
        bool tryToFindLvl = true;
        int numTriesFindLvl = 0;
        while(tryToFindLvl)
        {
            List<LevelBlock> validBlock = new List<LevelBlock>();
            foreach (LevelBlock block in logic.blockList)
            {
                if (GameSettings.Instance.IsDebugMode && logic.rocketDebugLevel > 0)
                {
                    if (block.nameNumber() == logic.rocketDebugLevel)
	                {
                        validBlock.Add(block);
                    }
                }
                else if(logic.rocketHits >= block.levelMin && logic.rocketHits <= block.levelMax)
                {
                    validBlock.Add(block);
                }
            }
            int randIndex = UnityEngine.Random.Range(0, validBlock.Count);

            LevelBlock newBlock = validBlock[randIndex];

            if (newBlock != logic.blockActive)
            {
                return newBlock;
            }
            else
            {
                numTriesFindLvl++;
                if (numTriesFindLvl > 2)
                { // If we end up with the same block 3 times
                    tryToFindLvl = false;
                    Debug.Log("Could not find level:: rocketHits: " +logic.rocketHits+" - valids: "+ validBlock.Count);

                    // Set during Enter, this switches Update to the reuse path that waits on the
                    // active block's out transition.
                    reuseBlock = true; // force block to NOT change

                    return logic.blockActive;
                }
            }
        }
        return null;
    }
}
