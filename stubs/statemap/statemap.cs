// Stand-in for the runtime library of the state machine compiler that generated
// Presentation.StateMapper.cs: only the members that the generated code calls.
using System;

namespace statemap
{
    /// <summary>A state of a generated state machine: its name and its id.</summary>
    [Serializable]
    public abstract class State
    {
        protected State(string name, int id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; private set; }

        public int Id { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Holds the current state and the transition being taken.</summary>
    [Serializable]
    public abstract class FSMContext
    {
        protected State _state;
        protected string _transition = "";

        /// <summary>Leaves the machine without a state while a transition's actions run.</summary>
        public void ClearState()
        {
            _state = null;
        }

        public string GetTransition()
        {
            return _transition;
        }
    }

    /// <summary>Thrown when the state is read while none is set.</summary>
    public class StateUndefinedException : Exception
    {
        public StateUndefinedException() : base("The state machine has no current state.")
        {
        }
    }

    /// <summary>Thrown when the current state has no such transition.</summary>
    public class TransitionUndefinedException : Exception
    {
        public TransitionUndefinedException(string message) : base(message)
        {
        }
    }
}
