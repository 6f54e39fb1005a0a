/*
 * Holds a controller's sound animation events in a form that can be serialized to XML. The
 * constructor turns each SoundAnimationEvent of a controller into an AudioEventProxy entry.
 * LoadSettings replaces the controller's whole event list with events rebuilt from those entries
 * and points each one at the controller's own GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRARITEC.Crafties.Audio;
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
    /**
     * @details    A proxy class for AnimationController's settings serialization.
     */

    public class CharacterAnimationControllerXmlProxy
    {
        [XmlAttribute("Name")]
        public string Name;

        [XmlArray("AudioEvents")]
        public List<AudioEventProxy> AudioEvents = new List<AudioEventProxy>();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object during
        /// deserialization.
        /// </summary>
        public CharacterAnimationControllerXmlProxy()
        {

        }

        public CharacterAnimationControllerXmlProxy(string name, BaseAnimationController controller)
        {
            Name = name;
            AddAudioEvents(controller.AnimationEvents.OfType<SoundAnimationEvent>());
            Debug.Log(string.Format("Made a backup for \"{0}\".", controller.name));
        }

        public void LoadSettings(ref BaseAnimationController controller)
        {
            // Replacing the list drops every existing event, including events of other types,
            // because only audio entries are rebuilt.
            controller.AnimationEvents = new List<IAnimationEvent>();

            foreach (var audio in AudioEvents) {
                var target = new SoundAnimationEvent();
                // The target GameObject is not stored in the XML, so it is bound to the controller
                // being restored.
                audio.LoadSettings(ref target, controller.transform);
                controller.AnimationEvents.Add(target);
            }

            Debug.Log(string.Format("Restored events count: {0} audio", AudioEvents.Count));
            Debug.Log(string.Format("\"{0}\" restored from backup.", controller.name));
        }

        private void AddAudioEvents(IEnumerable<SoundAnimationEvent> events)
        {
            foreach (var e in events) {
                AudioEvents.Add(new AudioEventProxy(e));
            }
        }
    }

    /// <summary>
    /// Each entry is written as an AudioEvent element inside the AudioEvents array, with its fields
    /// as attributes.
    /// </summary>
    [XmlType("AudioEvent")]
    public class AudioEventProxy
    {
        [XmlAttribute("AnimationName")]
        public string AnimName;
        [XmlAttribute("TimeToPlay")]
        public float TimeToPlay;
        [XmlAttribute("Sound")]
        public Sound Sound;

        public AudioEventProxy()
        {
        }

        public AudioEventProxy(SoundAnimationEvent parent)
        {
            AnimName = parent.AnimationName;
            TimeToPlay = parent.TimeToPlay;
            Sound = parent.Sound;
        }

        /// <summary>
        /// Fills in the fields of an existing event object, and the caller adds that object to the
        /// controller.
        /// </summary>
        public void LoadSettings(ref SoundAnimationEvent target, Transform controllerTransform)
        {
            target.AnimationName = AnimName;
            target.TimeToPlay = TimeToPlay;
            target.Sound = Sound;
            target.TargetGameObject = controllerTransform.gameObject;
        }
    }
}
