/*
 * Keeps a railroad switch's StatesContainer and its open/close animation in step. At Start the
 * animation is snapped to the stored "Red" or "Green" state, and afterwards each toggle of the
 * switch writes the matching state back.
 */
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Manipulation.Switch;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    class RailRoadSwitchController : InteractiveObjectController
    {
        [SerializeField]
        private StatesContainer _container;
        [SerializeField]
        private AnimationOpenCloseSwitch _openClose;

        public override void Awake()
        {
            base.Awake();
            _openClose.SwitchCallback += OpenCloseOnSwitchCallback;
        }

        public override void Start()
        {
            base.Start();
            // "Red" maps to open and "Green" to closed. The switch is snapped without animation,
            // and the state is reapplied through ChangeState with true as its second argument.
            if (_container.CurrentState == "Red")
            {
                _openClose.FastOpen();
                _container.ChangeState("Red",true);
                _openClose.Closed = false;

            }
            if(_container.CurrentState == "Green")
            {
                _openClose.FastClose();
                _container.ChangeState("Green",true);
                _openClose.Closed = true;

            }
        }

        /// <summary>
        /// A closed value of true gives "Green" and false gives "Red", the same mapping Start uses.
        /// </summary>
        private void OpenCloseOnSwitchCallback(bool closed)
        {
            _container.ChangeState(closed ? "Green" : "Red");
        }
    }
}
