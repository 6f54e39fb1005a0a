/*
 * Plate that can also hold a liquid. The Food flag is recomputed on liquid state changes as well
 * as slot changes, and eating clears the liquid before the base dish clears its slot.
 */
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Spawn;
using UnityDI;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    //класс отвечает за логику тарелки
    public class PlateController : DishController
    {
        private LiquidContainer _liquidContainer;

        [Dependency]
        public MovableObjectSpawner Spawner { protected get; set; }

        public override void Awake()
        {
            base.Awake();

            _liquidContainer = GetComponent<LiquidContainer>();

            // base.Awake has already captured the default flags, which UpdateEatableFlag rebuilds
            // from.
            _liquidContainer.StateChanged += UpdateEatableFlag;
        }

        public override void OnEat()
        {
            _liquidContainer.OnEat();

            base.OnEat();
        }

        protected override bool IsEatable()
        {
            // Any liquid state makes the plate food, even when the slot is empty or NonEatable.
            return base.IsEatable() || _liquidContainer.IsAnyState;
        }
    }
}
