using UnityEngine;

public class GamePlayState : GameBaseState
{
    private int rocketItems;
    private int rocketHits;
    private bool hasHitRocket = false;
    private bool hasSuccessLevel = false;

    public GamePlayState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        base.Enter();
        foreach(Rocket rocket in logic.rocketList)
        {
            rocket.OnSuccess = OnRocketSuccess;
            rocket.OnFailed = OnRocketFailed;
        }

        rocketItems = logic.rocketList.Count;
        logic.SetActiveRocket(true);
    }

    private void OnRocketSuccess(Rocket rocket)
    {
        rocketHits++;

        if(rocket is RocketMultiple) // isMaster
        {
            return;
        }

        // every now and then the logic variable disappears at this point
        // as a result we get a null exception below
        // code added to show if/when logic is null
        // also show wheter or not t's really destroyed
        // because the object still exists even though logic is null
        if(!logic) 
        {
            Debug.LogError("logic no longer exists");
            return; 
        }

        logic.rocketHits++;
        FriendBeatLogic.Instance.UpdateMyPosition(logic.rocketHits);
        Debug.Log("hit rocket. "+logic.rocketHits);
        
        hasHitRocket = true;

        if(rocketHits == rocketItems)
        {
            hasSuccessLevel = true;
        }
        else
        {
            logic.SetActiveRocket(false);
        }
    }

    private void OnRocketFailed(Rocket rocket)
    {
        if(rocket != null && logic != null)
        {
            SoundEffectPlayer.Instance.PlayWithCooldown(1.5f, PrefabAudioManager.Instance.gameFail, SoundEffectChannels.GameFail, 0.3f);
            logic.failedGame = true;
        }
    }

    public override void Update()
    {
        base.Update();
		
        if (hasHitRocket)
        {
            hasHitRocket = false;

            logic.UpdateHUD();
        }
    }

    public override IState Transition()
    {
        if(hasSuccessLevel || logic.failedGame)
        {
            return new GameLevelEndState(logic);
        }

        return base.Transition();
    }
}
