/*
 * Tracks one integer state and moves between states only along transitions registered as from-to
 * pairs. ToState looks up the pair for the current state and checks its isValid predicate. It then
 * either switches at once or, when isDone is not yet true, records the transition as pending.
 * Update, which Unity calls each frame on this MonoBehaviour, finishes a pending transition once
 * isDone returns true, and CancelTransition or SkipTransition end it early. SetState gives the
 * first state, since ToState only finds transitions from InvalidState if some were registered from
 * -1.
 */
using System.Collections.Generic;
using UnityEngine;


public class StateMachine : MonoBehaviour
{
    public delegate bool Predicate();
    /// <summary>
    /// A null isValid counts as always allowed, and a null isDone as finished at once; the
    /// constructor takes isValid first and isDone second.
    /// </summary>
    public class Transition
    {
        public Predicate isDone;
        public Predicate isValid;
        public Transition(Predicate available, Predicate until)
        {
            isDone = until;
            isValid = available;
        }
    }

    public const int InvalidState = -1;

    /// <summary>
    /// The outer key is the from-state and the inner key the to-state, so each pair holds at most
    /// one Transition.
    /// </summary>
    public Dictionary<int, Dictionary<int, Transition>> transitions;

    public int currentState
    {
        get;
        private set;
    }

    public Transition currentTransition
    {
        get;
        private set;
    }

    public bool busy()
    {
        return (currentTransition != null);
    }

    /// <summary>
    /// Equals currentState except while a transition is pending, when it holds the state being
    /// moved to.
    /// </summary>
    public int targetState
    {
        get;
        private set;
    }

    public StateMachine()
    {
        transitions = new Dictionary<int, Dictionary<int, Transition>>();
        currentState = InvalidState;
        targetState = InvalidState;
    }

    public void AddTransition(int fro, int to)
    {
        AddTransition(fro, to, null, null);
    }

    public void AddTransition(int fro, int to, Predicate transitionIf, Predicate transitionUntil)
    {
        AddTransition(fro, to, new Transition(transitionIf, transitionUntil));
    }

    public void AddTransition(int fro, int to, Transition t)
    {
        if (!transitions.ContainsKey(fro))
        {
            transitions[fro] = new Dictionary<int, Transition>();
        }
        // Registering a pair again replaces its earlier Transition rather than adding a second
        // one.
        transitions[fro][to] = t;
    }

    public void AddTransitions(IDictionary<int, List<int>> trans)
    {
        foreach (int i in trans.Keys)
        {
            foreach (int j in trans[i])
            {
                AddTransition(i, j);
            }
        }
    }

    public void AddTransitions(IDictionary<int, IDictionary<int, Transition> > trans)
    {
        foreach (int i in trans.Keys)
        {
            foreach (int j in trans[i].Keys)
            {
                AddTransition(i, j, trans[i][j]);
            }
        }
    }

    /*
     *	Return true/false depending on whether or not a transition from currentState to a specific state is available.
     *	Return false if busy processing an existing transition
     */
    public bool ToState(int to)
    {
        bool isValidTransition = false;
        if (currentTransition != null) // busy, not available
            return false;
        // Example: from state 1 with a registered 1→2 whose isDone returns false, ToState(2)
        // returns true, sets targetState to 2 and leaves currentState at 1 until Update sees
        // isDone return true.
        if (transitions.ContainsKey(currentState))
        {
            Dictionary<int, Transition> transitionsFromCurrentState = transitions[currentState];
            if (transitionsFromCurrentState.ContainsKey(to))
            {
                Transition ret = transitionsFromCurrentState[to];
                isValidTransition = true;
                if (ret != null && ret.isValid != null)
                {
                    isValidTransition = ret.isValid();
                }
                if (isValidTransition)
                {
                    // isDone is called here once; if it already returns true, the state changes
                    // immediately and no transition is left pending.
                    if (ret != null && ret.isDone != null && !ret.isDone())
                    {
                        currentTransition = ret;
                        targetState = to;
                    }
                    else
                    {
                        currentState = to;
                        targetState = to;
                    }
                }
            }
        }
        // True means the move was accepted even if it has not finished; false covers being busy,
        // an unregistered pair, or isValid returning false.
        return isValidTransition;
    }

    /*
     * 	Set the current state without going through a transition.
     */
    public bool SetState(int to)
    {
        // This only works while no state has been set, so later changes must go through ToState.
        if (currentState == InvalidState)
        {
            currentState = to;
            targetState = to;
            currentTransition = null;
            return true;
        }
        return false;
    }

    /*
     *	Completes the transition in progress once it reports being done.
     */
    public void Update()
    {
        if (currentTransition != null)
        {
            if (currentTransition.isDone == null || currentTransition.isDone())
            {
                currentState = targetState;
                currentTransition = null;
            }
        }
    }

    /*
     * Cancel the current transition directly and go back to currentState. No state change.
     */
    public void CancelTransition()
    {
        if (currentTransition != null)
        {
            // Neither predicate is called; the machine stays in currentState and can accept a new
            // ToState at once.
            targetState = currentState;
            currentTransition = null;
        }
    }

    /*
     * Skip the current transition directly and go to targetState.
     */
    public void SkipTransition()
    {
        if (currentTransition != null)
        {
            // Moves to the target without waiting for isDone.
            currentState = targetState;
            currentTransition = null;
        }
    }
}
