/*
 * Keeps one state string and shows it by activating only the child in _states whose name matches.
 * An empty or "Default" state shows nothing unless a child bears that name. ChangeState records
 * the previous state, refreshes the children and raises StateChanged. Saving and loading go
 * through State.
 */
using System;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.State;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.StatesContainers
{
    /// <summary>
    /// A named state of an item or prop (a liquid, a colour, a stage of growth). Each state the
    /// container can take has a child object of that name, shown while the state is current. An
    /// empty state and "Default" both mean nothing.
    /// </summary>
    public class StatesContainer : SceneObject, IStateSerializable
    {
        private const string Default = "Default";

        [SerializeField]
        private string _state = string.Empty;

        [SerializeField]
        private StatesContainerType _containerType;

        [SerializeField]
        private GameObject[] _states = new GameObject[0];

        public event Action StateChanged;

        public string CurrentState
        {
            get { return _state; }
        }

        public string PreviousState { get; private set; }

        public StatesContainerType ContainerType
        {
            get { return _containerType; }
        }

        public bool IsEmptyOrDefault
        {
            get { return string.IsNullOrEmpty(_state) || _state == Default; }
        }

        public bool IsAnyState
        {
            get { return !IsEmptyOrDefault; }
        }

        public override void Awake()
        {
            base.Awake();
            ShowState();
        }

        public bool IsPossibleState(string state)
        {
            return _states.Any(s => s.name == state);
        }

        public bool CheckCondition(string condition)
        {
            // Empty and "Default" count as equal: with _state empty, the condition "Default"
            // matches, and with _state "Default", an empty condition matches. Any other condition
            // must equal _state exactly.
            return condition == _state || IsEmptyOrDefault && (string.IsNullOrEmpty(condition) || condition == Default);
        }

        public void ChangeState(string state, bool force = false)
        {
            // Without force, an unchanged state is a no-op: PreviousState stays the same and no
            // event is raised.
            if (state == _state && !force)
            {
                return;
            }

            PreviousState = _state;
            _state = state;
            ShowState();

            if (StateChanged != null) StateChanged();
        }

        public void ClearState()
        {
            ChangeState(string.Empty);
        }

        private void ShowState()
        {
            foreach (var state in _states)
            {
                state.SetActive(state.name == _state);
            }
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get { return new ObjectState {{"State", _state}}; }
            // With force, loading refreshes the children and raises StateChanged even when the
            // saved state equals the current one.
            set { ChangeState((string) value["State"], true); }
        }
    }
}
