/*
 * Final state after the last level. Enter plays the win sound, triggers the first
 * CompleteExplosion found (inactive ones included) and shows the complete screen, and Transition
 * never leaves.
 */
using UnityEngine;

public class GameCompleteState : GameBaseState
{
    public GameCompleteState(GameLogic pLogic) : base(pLogic) { }

    public override void Enter()
    {
        base.Enter();
		
		SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.gameWin, SoundEffectChannels.Game);

        CompleteExplosion[] completeExplosion = (CompleteExplosion[])Resources.FindObjectsOfTypeAll(typeof(CompleteExplosion));

        completeExplosion[0].explode();
        logic.ShowComplete();
    }

    public override IState Transition()
    {
        return base.Transition();
    }
}
