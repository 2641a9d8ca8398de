/*
 * Routing step between levels, decided on the first Transition call. A completed game hides the
 * HUD and ends in GameCompleteState, and a failed game hides it and goes to GameOverState.
 * Otherwise the success sound plays and the next level begins.
 */
using UnityEngine;

public class GameLevelUpState : GameBaseState
{
    private AnimationTimer timer;

    public GameLevelUpState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        base.Enter();
    }

    public override void Update()
    {
    }

    public override IState Transition()
    {
        if(logic.CheckGameComplete())
        {
            logic.HideHUD();
            return new GameCompleteState(logic);
        }
        else if(logic.CheckGameComplete() || logic.failedGame)
        {
            logic.HideHUD();
            return new GameOverState(logic);
        }

        SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.gameSuccess, SoundEffectChannels.Game, 0.2f);
        return new GameLevelBeginState(logic);
    }
}
