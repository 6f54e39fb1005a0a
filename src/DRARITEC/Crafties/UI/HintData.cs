/*
 * Serializable base for hint settings and runtime state: required objects and instruments,
 * per-scene intensity, timing and an optional fixed owner. Runtime members are marked JsonIgnore,
 * so only configuration is serialized. UpdateData checks the shared HintManager object lists for
 * the required names, the Owner setter can resolve a fixed owner by name, and subclasses call
 * OnSatisfied to raise Satisfied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
    public class HintData
    {
        public string Id;

        public List<string> RequiredObjects = new List<string>();
        public List<string> RequiredInstruments = new List<string>();
        public Dictionary<string, float> IntencityForScene = new Dictionary<string, float>();

        public float Lifetime;
        public float AppearDelay;

        public string PermanentOwnerName;

        public HintData() { }

        /// <summary>
        /// Lists and the dictionary are copied into new containers, so editing the copy leaves the
        /// source unchanged; a null source keeps the defaults. IsSatisfied is assigned through the
        /// virtual setter, so subclass overrides run during construction.
        /// </summary>
        public HintData(HintData hintData)
        {
            if (hintData != null)
            {
                Id = hintData.Id;
                RequiredObjects = new List<string>(hintData.RequiredObjects);
                RequiredInstruments = new List<string>(hintData.RequiredInstruments);
                IntencityForScene = new Dictionary<string, float>(hintData.IntencityForScene);
                Lifetime = hintData.Lifetime;
                AppearDelay = hintData.AppearDelay;
                PermanentOwnerName = hintData.PermanentOwnerName;

                IsSatisfied = hintData.IsSatisfied;
            }
        }

        [JsonIgnore]
        public bool AtLeastOneRequiredObjectExists { get; private set; }

        [JsonIgnore]
        public bool AtLeastOneRequiredInstrumentExists { get; private set; }

        [JsonIgnore]
        public virtual bool IsSatisfied { get; set; }

        [JsonIgnore]
        public virtual bool CanBeShown
        {
            get { return true; }
        }

        private CharacterMovableObject _owner;
        [JsonIgnore]
        public virtual CharacterMovableObject Owner
        {
            get { return _owner; }
            set
            {
                // An empty name or "None" means the assigned value is used; otherwise value is
                // ignored and the owner is looked up by name, and the old owner is kept while the
                // list is null. SingleOrDefault throws if two characters share that name.
                if (string.IsNullOrEmpty(PermanentOwnerName) || PermanentOwnerName == "None")
                {
                    _owner = value;
                } else
                {
                    if (HintManager.MovableObjects != null)
                    {
                        _owner = HintManager.MovableObjects.OfType<CharacterMovableObject>().SingleOrDefault(mo => mo != null && mo.name == PermanentOwnerName);
                    }
                }
            }
        }

        public void UpdateData()
        {
            // Movable objects match loosely, counting if the name contains any required entry, so
            // "Carrot (1)" matches "Carrot"; static objects and instruments need exact names, and
            // an empty list counts as met.
            AtLeastOneRequiredObjectExists =
                RequiredObjects.Count == 0 ||
                HintManager.MovableObjects.Any(mo => mo != null && RequiredObjects.Exists(ro => mo.name.Contains(ro))) ||
                HintManager.StaticObjects.Any(so => RequiredObjects.Contains(so));
            AtLeastOneRequiredInstrumentExists =
                RequiredInstruments.Count == 0 || HintManager.MovableObjects.Any(mo => mo != null && RequiredInstruments.Contains(mo.name));
        }

        public event Action Satisfied;

        public void OnSatisfied()
        {
            // Copying the delegate before the null check keeps an unsubscription between the check
            // and the call from nulling it.
            var handler = Satisfied;
            if (handler != null) handler();
        }
    }
}
