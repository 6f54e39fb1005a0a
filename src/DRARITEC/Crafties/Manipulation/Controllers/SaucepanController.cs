/*
 * Saucepan that cooks into a LiquidContainer. When heated, a dropped object is matched against its
 * state changes by this object's name and turned into a new liquid state. Failing a match, it is
 * absorbed into an existing non-water liquid or burnt with the fail effect. Every heated drop ends
 * with the slot Free, and the boiling effect and Food flag follow liquid changes as well as
 * heating.
 */
using System.Linq;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {
    public class SaucepanController : AbstractPanController {

        [SerializeField]
        private LiquidContainer _liquidContainer;

        [SerializeField]
        private GameObject _boilingEffect;

        public override void Awake() {
            base.Awake();

            _liquidContainer.StateChanged += UpdateEatableFlag;
            // Liquid changes also refresh the boiling effect, so adding the first liquid to a hot
            // pan starts it.
            _liquidContainer.StateChanged += OnHeatingStateChanged;
        }

        protected override void OnHeatingStateChanged() {
            _boilingEffect.gameObject.SetActive(Heating && _liquidContainer.IsAnyState);
        }

        public override void OnEat() {
            _liquidContainer.OnEat();

            base.OnEat();
        }

        protected override SlotAcceptResult Cook()
        {
            if (!Heating)
            {
                return SlotAcceptResult.Accept;
            }

            // Also reused below to check whether the current liquid is one of this ingredient's
            // recipe outputs.
            var stateChanges = _slot.AttachedMovableObject.GetStateChangesWith(name);
            foreach (var stateChange in stateChanges)
            {
                //if we have some abilities for this object
                if (_liquidContainer.CheckCondition(stateChange.From))
                {
                    // The first matching From wins. The ingredient is destroyed and the slot
                    // freed, so the saucepan ends up holding only liquid.
                    _liquidContainer.ChangeState(stateChange.To);
                    _slot.DestroyAttachedObject(_successCookEffectPrefab, _effectPivot);

                    stateChange.Sound.Play(transform);
                    SlotState = SlotState.Free;
                    return SlotAcceptResult.FakeAccept;
                }
            }

            // Any liquid other than "Water" takes the ingredient. If none of its recipes produce
            // the current liquid, the liquid becomes "Soup_Wash". For example, dropping an item
            // whose only change has To "X" into liquid "X" keeps "X".
            if (_liquidContainer.IsAnyState && _liquidContainer.CurrentState != "Water") {
                if (stateChanges.All(change => change.To != _liquidContainer.CurrentState)) {
                    _liquidContainer.ChangeState("Soup_Wash");
                }
                _slot.DestroyAttachedObject(_successCookEffectPrefab, _effectPivot);
                SlotState = SlotState.Free;
                return SlotAcceptResult.FakeAccept;
            }

            // An empty pan, or plain water with no matching recipe, burns the ingredient.
            _slot.DestroyAttachedObject(_failCookEffectPrefab, _effectPivot);
            SlotState = SlotState.Free;
            return SlotAcceptResult.FakeAccept;
        }

        /// <summary>
        /// With liquid present, the pan is food when the slot is Free or Eatable. Without liquid,
        /// only an Eatable slot counts.
        /// </summary>
        protected override bool IsEatable() {
            // Проверяем только абстракт стейт, визуал может не успеть обновиться, если мы сюда напрямую попадаем из слота
            return (!_liquidContainer.IsAnyState && SlotState == SlotState.Eatable) || (_liquidContainer.IsAnyState && (SlotState == SlotState.Free || SlotState == SlotState.Eatable));
        }
    }
}
