using System.Linq;
using DRARITEC.Crafties.Manipulation.Interfaces;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.StatesContainers
{
    /// <summary>
    /// The state of a food that cooks: it is cooked in the states listed.
    /// </summary>
    public class CookedStatesContainer : StatesContainer, ICooked
    {
        [SerializeField]
        private string[] _cookedStates = new string[0];

        public bool IsCooked
        {
            get { return _cookedStates.Contains(CurrentState); }
        }
    }
}
