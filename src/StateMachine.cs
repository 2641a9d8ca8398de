using UnityEngine;

public interface IState
{
	void Enter();
	void Exit();
	void Update();
	void FixedUpdate();
	IState Transition();
}

/// <summary>
/// Base of every state. A state is a plain Object, never a scene object. Transition returns null
/// to stay in the state.
/// </summary>
public class AbstractState : UnityEngine.Object, IState
{
	public virtual void Enter()
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual IState Transition()
	{
		return null;
	}
}

public class StateMachine
{
	public IState currentState { get; private set; }

	public void ChangeState(IState pState)
	{
		if (currentState != null)
		{
			currentState.Exit();
		}

		currentState = pState;
		currentState.Enter();
	}

	/// <summary>
	/// Runs the state, then changes to the state its Transition hands back, if any.
	/// </summary>
	public void Update()
	{
		if (currentState == null)
			return;

		currentState.Update();

		IState next = currentState.Transition();
		if (next != null)
		{
			ChangeState(next);
		}
	}

	public void FixedUpdate()
	{
		if (currentState != null)
		{
			currentState.FixedUpdate();
		}
	}
}

namespace LormeTra.VectorMachine
{
	public class AbstractStateMachineHolder : MonoBehaviour
	{
		protected StateMachine statemachine;

		public virtual void Update()
		{
			if (statemachine != null)
			{
				statemachine.Update();
			}
		}
	}
}
