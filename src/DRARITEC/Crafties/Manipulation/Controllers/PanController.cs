/*
 * Frying pan that cooks a dropped object only while heated. It tries the interaction lookup first,
 * then the state-change tables, then keeps the object if it is already cooked, and otherwise
 * destroys it with the fail effect. The frying effect shows only while the pan is heating and its
 * slot is not Free, and it is refreshed on both heating and slot-state changes.
 */
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {

    public class PanController : AbstractPanController {
        private bool _fireProtect;

        [SerializeField]
        private GameObject _fryingEffect;

        protected override void OnHeatingStateChanged() {
            UpdateFryingEffect();
        }

        protected override void OnSlotStateChanged()
        {
            base.OnSlotStateChanged();

            UpdateFryingEffect();
        }

        private void UpdateFryingEffect()
        {
            // Both hooks above call this, so it covers heating turning on with food already in the
            // slot as well as food arriving on a hot pan.
            _fryingEffect.SetActive(Heating && SlotState != SlotState.Free);
        }

        protected override SlotAcceptResult Cook()
        {
            {
                // A cold pan simply holds the object. Cooking is decided here at accept time, so
                // an object dropped before heating is not cooked by this method later.
                if (!Heating)
                {
                    return SlotAcceptResult.Accept;
                }

                if (TryCookNew())
                {
                    return SlotAcceptResult.Accept;
                }

                // Fallback на старую систему смены стейтов - не все конфиги мигрированы ещё
                var statesContainer = _slot.AttachedMovableObject.GetComponent<StatesContainer>();
                // In this older path, the object's own StatesContainer is changed in place and the
                // object stays on the pan.
                if (statesContainer != null)
                {
                    var stateChanges = _slot.AttachedMovableObject.GetStateChangesWith(name);
                    foreach (var stateChange in stateChanges)
                    {
                        //if we have some abilities for this object
                        if (statesContainer.CheckCondition(stateChange.From))
                        {
                            statesContainer.ChangeState(stateChange.To);
                            return SlotAcceptResult.Accept;
                        }
                    }
                }
                
                // Если блюдо уже готово, то просто подкладываем (для блинчиков и т.п). Если нет объектов на сковородке - это не вызывается, пока
                var cooked = _slot.AttachedMovableObject.GetComponentInChildren<Interfaces.ICooked>();
                if (cooked != null && cooked.IsCooked)
                {
                    return SlotAcceptResult.Accept;
                }
                
                // Nothing matched and the object is not cooked. It is burnt off with the fail
                // effect, the slot is freed, and FakeAccept tells the slot nothing stays.
                _slot.DestroyAttachedObject(_failCookEffectPrefab, null);
                SlotState = SlotState.Free;
                return SlotAcceptResult.FakeAccept;
            }
        }

        private bool TryCookNew()
        {
            // Keyed by this GameObject's name. Any result other than NoInteraction replaces the
            // attached object with result.Result and plays the success effect.
            var result = _slot.AttachedMovableObject.GetInteractionWith(name);
            if (result != Config.InteractionResult.NoInteraction)
            {
                _slot.ChangeAttachedObject(_successCookEffectPrefab, result.Result);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only an Eatable slot makes the pan count as food.
        /// </summary>
        protected override bool IsEatable() {
            return SlotState == SlotState.Eatable;
        }
    }
}
