/*
 * Paint roller holding a colour. isColored follows whether its StatesContainer is in the
 * "WithColor" state, and ChangeColor enters that state and applies the new colour through the
 * ColorContainer.
 */
using DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    class RollerController : InteractiveObjectController
    {
        [SerializeField]
        private StatesContainer _stateContainer;

        [SerializeField]
        private ColorContainer _colorContainer;


        public bool isColored
        {
            get;
            set;
        }

        public override void Awake()
        {
            base.Awake();
            _stateContainer.StateChanged += StateContainerOnStateChanged;
        }

        private void StateContainerOnStateChanged()
        {
            // Also turns isColored off when the container leaves "WithColor" by other means.
            isColored = _stateContainer.CurrentState == "WithColor";
        }


        /// <summary>
        /// Reads and writes the container's colour directly, without touching the coloured state
        /// the way ChangeColor does.
        /// </summary>
        public Color Color
        {
            get { return _colorContainer.Color; }
            set { _colorContainer.Color = value; }
        }

        public void ChangeColor(Color color)
        {
            // The state changes only when it differs, so recolouring an already coloured roller
            // just swaps the colour.
            if (_stateContainer.CurrentState != "WithColor")
            {
                _stateContainer.ChangeState("WithColor");
            }

            // Set here as well, so the flag is true at once whether or not the state change raised
            // StateChanged.
            isColored = true;
            _colorContainer.ApplyColor(color);
        }
    }
}
