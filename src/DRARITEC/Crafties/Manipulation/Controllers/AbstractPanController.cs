/*
 * Base for heatable dish controllers: heat sources call OnHeatUp and OnHeatDown, which flip the
 * Heating flag, and subclasses react through OnHeatingStateChanged. Heating up also cooks straight
 * away when the inherited slot already holds an object.
 */
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Interfaces;
using UnityEngine;
using Application = UnityEngine.Device.Application;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public abstract class AbstractPanController : DishController, IHeatable
    {
        [SerializeField] protected GameObject _successCookEffectPrefab;
        [SerializeField] protected GameObject _failCookEffectPrefab;
        [SerializeField] protected Transform _effectPivot;

        private bool _heating;

        protected bool Heating
        {
            get { return _heating; }
            set
            {
                // The hook fires only on a real change, so repeated OnHeatUp calls do not notify
                // subclasses twice.
                if (_heating != value)
                {
                    _heating = value;
                    OnHeatingStateChanged();
                }
            }
        }

        protected virtual void OnHeatingStateChanged()
        {
        }

        public void OnHeatUp()
        {
            Heating = true;

            if (_slot.AttachedMovableObject != null)
                Cook();
        }

        public void OnHeatDown()
        {
            Heating = false;
        }
    }
}
