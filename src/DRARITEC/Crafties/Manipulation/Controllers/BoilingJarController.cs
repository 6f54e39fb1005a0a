/*
 * Jar that reacts to heat: heating plays the animation controller and shows the boiling effect
 * only if the inherited liquid container reports any state, while cooling hides the effect and
 * stops the animation.
 */
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Interfaces;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class BoilingJarController : JarController, IHeatable
    {
        [SerializeField] private GameObject _boilingEffect;
        [SerializeField] private SingleActionAnimationController _ctrl;


        public void OnHeatUp()
        {
            _boilingEffect.SetActive(_liquidContainer.IsAnyState);
             _ctrl.Play();
        }

        public void OnHeatDown()
        {
            _boilingEffect.SetActive(false);
            _ctrl.Stop();
        }
    }
}
