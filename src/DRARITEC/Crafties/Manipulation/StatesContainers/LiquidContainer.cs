using DRARITEC.Crafties.Extensions;
using DRARITEC.Crafties.Manipulation.Controllers;

namespace DRARITEC.Crafties.Manipulation.StatesContainers
{
    /// <summary>
    /// What a jar, a pan or a plate holds: eating it empties it.
    /// </summary>
    public class LiquidContainer : StatesContainer
    {
        public void OnEat()
        {
            ClearState();
        }

        /// <summary>
        /// Takes the state of the other item's containers; clearOther empties the other item.
        /// </summary>
        public void MoveState(MovableObject otherObject, bool clearOther)
        {
            new StatesContainer[] {this}.MoveState(otherObject);

            if (clearOther)
            {
                foreach (var other in otherObject.GetComponentsInChildren<LiquidContainer>())
                {
                    other.ClearState();
                }
            }
        }
    }
}
