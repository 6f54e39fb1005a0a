/*
 * Instantiates the configured sound-controller prefab in Awake, after the base scene-object setup;
 * Start does nothing.
 */
using DarkTonic.MasterAudio;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class SoundController : SceneObject
    {
        [SerializeField]
        private GameObject _soundControllerPrefab;
                
        public override void Awake()
        {
            base.Awake();
            Instantiate(_soundControllerPrefab);
        }

        public void Start()
        {                     
        }
    }
}
