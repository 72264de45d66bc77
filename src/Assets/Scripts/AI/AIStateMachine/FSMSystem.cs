// Runs an AI car's states: the first state added starts; each Update runs the current state, which may hand over to another added state.
using System.Collections.Generic;

public class FSMSystem
{
	private List<FSMState> states = new List<FSMState>();
	private FSMState currentState;

	public void AddState (FSMState state) {
		states.Add(state);
		if (currentState == null) currentState = state;
	}

	public void Update () {
		if (currentState == null) return;
		FSMState next = currentState.Update();
		if (next != null && states.Contains(next)) currentState = next;
	}
}
