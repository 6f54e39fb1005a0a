using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.Extensions
{
    public static class StatesContainerExtensions
    {
        public static bool CheckState(this StatesContainer[] containers, string state)
        {
            return containers.Any(c => c.CurrentState == state);
        }

        /// <summary>
        /// Whether the containers of that name hold nothing.
        /// </summary>
        public static bool IsEmptyOrDefault(this StatesContainer[] containers, string name)
        {
            return containers.Where(c => c.name == name).All(c => c.IsEmptyOrDefault);
        }

        /// <summary>
        /// The containers take the states of the other item's containers that they can hold.
        /// </summary>
        public static void MoveState(this StatesContainer[] containers, MovableObject otherObject)
        {
            foreach (var other in otherObject.GetComponentsInChildren<StatesContainer>().Where(c => c.IsAnyState))
            {
                foreach (var container in containers.Where(c => c.IsPossibleState(other.CurrentState)))
                {
                    container.ChangeState(other.CurrentState);
                }
            }
        }
    }
}
