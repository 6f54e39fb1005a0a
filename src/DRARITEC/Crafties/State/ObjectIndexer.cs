/*
 * Assigns persistent ids to every state-serializable object under the scene roots and keeps
 * per-name counts of "extra" objects, meaning those spawned at runtime rather than placed in the
 * scene. IndexScene resets the counters, caches the scene's SceneConfig and walks the PROPS,
 * CHARACTERS and STATIC roots. Movable parts get their GUIDs from SceneConfig, or fresh random
 * ones when extra; static parts get them only if they have none yet. OnSpawn and OnDespawn keep
 * the counts, the character list and the releasable pool in step, and the availability checks
 * compare those counts with item-config limits. IndexScene must run before non-extra indexing,
 * because that path reads the cached SceneConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.UI;
using DRARITEC.Generic.Extensions;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Crafties.State
{
	public class ObjectIndexer : SceneObject
	{
        /// <summary>
        /// Receives the despawned object's name and whether it was an extra.
        /// </summary>
        public delegate void OnObjectIndexerDelegateOnDespawn(string name, bool extra);
        public event OnObjectIndexerDelegateOnDespawn OnObjectDespawnCallback;
        /// <summary>
        /// Filled in the inspector and searched by exact name in GetCharacterInfo.
        /// </summary>
        [SerializeField] private CharInfo[] _charsInfo;

        /// <summary>
        /// OnSpawn adds every CharacterMovableObject and OnDespawn removes entries by name; the
        /// serializer clears this list before each save.
        /// </summary>
        [NonSerialized]
        public List<MovableObject> AllCharacters = new List<MovableObject>();

        /// <summary>
        /// Live number of extra objects per object name, read through CountOfExtraElement; missing
        /// names count as zero.
        /// </summary>
        private readonly Dictionary<string, int> _extraQuantityTotal = new Dictionary<string, int>();
        /// <summary>
        /// Counts only extras spawned with reason StateLoaderCurrentScene; nothing in this class
        /// ever decrements it.
        /// </summary>
        private readonly Dictionary<string, int> _extraQuantityCurrentSceneOnStart = new Dictionary<string, int>();
        /// <summary>
        /// Extra objects implementing IReleasableMO; TryToRelease picks from these when an item's
        /// cap is reached.
        /// </summary>
        private readonly List<IReleasableMO> _releasableMobjects = new List<IReleasableMO>();

		[Dependency]
		public IItemsConfig ItemsConfig { private get; set; }

		[Dependency]
	    public StatsCollector Stats { private get; set; }

        public CharInfo[] CharsInfo
        {
	        get { return _charsInfo; }
        }

	    public PanelState PanelState { get; set; }
		public Dictionary<string, SceneState> AllStates{ get; set; }
        private SceneConfig SceneConfig { get; set; }

		/// <summary>
		/// Clearing first makes every reload start from zero counts, so this must run before
		/// anything is spawned for the new scene.
		/// </summary>
		public void IndexScene()
		{
			_extraQuantityTotal.Clear();
			_extraQuantityCurrentSceneOnStart.Clear();
			_releasableMobjects.Clear();
			
			SceneConfig = FindObjectOfType<SceneConfig>();

			// A root that is missing or inactive is skipped with a warning, and the others are
			// still indexed.
			SetUniqueIndexesTo("PROPS");
            SetUniqueIndexesTo("CHARACTERS");
            SetUniqueIndexesTo("STATIC");
        }

        /// <summary>
        /// Scans every active MovableObject on each call, so the cost is linear in the scene size.
        /// Objects already being destroyed are skipped, so an object on its way out is never
        /// returned even if its GUID matches; returns null when nothing matches.
        /// </summary>
        public static MovableObject GetMovableObjectById(string id)
        {
            var movableObjects = FindObjectsOfType<MovableObject>();
            foreach (var movableObject in movableObjects)
            {
                if (id == movableObject.UniqueId.Guid && !movableObject.IsDestroying)
                {
                    return movableObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by exact name; returns null for an unknown name.
        /// </summary>
        public CharInfo GetCharacterInfo(string charName)
        {
            foreach (var charInfo in CharsInfo)
            {
                if (charInfo.Name == charName)
                {
                    return charInfo;
                }
            }
            return null;
        }
        // Для всех объектов из группы root присваиваем каждому состоянию индекс, исходяшщий из положения на сцене
        void SetUniqueIndexesTo(string root)
        {
            // GameObject.Find matches by name among active objects only.
            var rootObject = GameObject.Find(root);
            if (rootObject == null)
            {
                Debug.LogWarning("Can't find object \"" + root + "\"");
                return;
            }
            var childCount = rootObject.transform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                var child = rootObject.transform.GetChild(i).gameObject;
                // Each direct child gets both passes; the static pass skips any part that the
                // movable pass already gave a GUID.
                IndexMovableObjects(child);
                IndexStaticObjects(child);
            }
        }

        private void IndexMovableObjects(GameObject parent)
        {
            // GetComponentsInChildren also includes the object itself, and by default only active
            // children.
            var movableObjects = parent.GetComponentsInChildren<MovableObject>();
            foreach (var movableObject in movableObjects)
            {
                IndexMovableObject(movableObject, false);
            }
        }

        /// <summary>
        /// With extra set, every serializable part gets a new random GUID; otherwise the GUID comes
        /// from SceneConfig. If any part has no configured GUID, the method logs and returns, so
        /// parts earlier in the iteration keep their ids and later parts get none.
        /// </summary>
        public void IndexMovableObject(MovableObject movableObject, bool extra)
        {
            foreach (var serializable in movableObject.IterateStateSerializable())
            {
                var so = serializable as SceneObject;

                var guid = extra ? Guid.NewGuid().ToString() : SceneConfig.GetGuidForGameObject(so);
                if (guid == null)
                {
                    Debug.LogError("GUID IS NOT SET FOR " + so.name + "(" + so.GetType() + ") IN " + movableObject.name);
                    return;
                }

                serializable.UniqueId = new UniqueId()
                {
                    Name = so.name,
                    Guid = guid,
                    Extra = extra
                };
            }
        }

        private void IndexStaticObjects(GameObject parent)
        {
            var serializables = parent.GetComponentsInChildren<IStateSerializable>();
            foreach (var stateSerializable in serializables)
            {
                // Already-indexed parts are left alone. Unlike the movable path, a missing GUID
                // here skips only that one object and the loop continues.
                if (stateSerializable.UniqueId.Guid != null)
                {
                    continue;
                }

                var so = stateSerializable as SceneObject;

                var guid = SceneConfig.GetGuidForGameObject(so);
                if (guid == null)
                {
                    Debug.LogError("GUID IS NOT SET FOR " + so.name + "(" + so.GetType() + ") IN " + parent.name);
                    continue;
                }

                stateSerializable.UniqueId = new UniqueId()
                {
                    Name = so.name,
                    Guid = guid,
                    Extra = false
                };
            }
        }

	    /// <summary>
	    /// Always gives a fresh random GUID and copies the owner's Extra flag, so the part is
	    /// counted the same way as its movable object.
	    /// </summary>
	    public void SetUniqueIdManually(MovableObject movableObject, IStateSerializable serializable, int index)
	    {
		    var so = serializable as SceneObject;

			var guid = Guid.NewGuid().ToString();
			{
				serializable.UniqueId = new UniqueId()
				{
					Name = so.name,
					Guid = guid,
					Extra = movableObject.UniqueId.Extra
				};
			}
	    }

	    public int CountOfExtraElement(string item)
	    {
			int itemCount;
			// TryGetValue leaves itemCount at 0 for an unknown name, so unknown items report zero.
			_extraQuantityTotal.TryGetValue(item, out itemCount);
		    return itemCount;
	    }

	    public bool IsExtraElementAvailable(string item)
	    {
			var info = ItemsConfig.GetItemInfo(item);

			// Available while the count is below GenerateMax: with GenerateMax 3, a count of 2
			// gives true and a count of 3 gives false.
			return CountOfExtraElement(item) < info.GenerateMax;
	    }

	    public bool IsCreationSubElementAvailable(string item)
	    {
			var info = ItemsConfig.GetItemInfo(item);

			// An item with no creation limit and no creations is unrestricted.
			if (info.CreationLimit == 0 && info.Creations.Count == 0)
		    {
			    return true;
		    }
		    // Sums the extra counts of every creation key: for creations a and b with counts 1 and
		    // 2 and a limit of 4, 3 < 4 gives true. With a limit of 0 but at least one creation,
		    // the sum is never below zero, so the result is false.
		    var summ = info.Creations.Sum(creation => CountOfExtraElement(creation.Key));

			return summ < info.CreationLimit;
	    }

	    public bool IsNewElementAvailable(string item)
	    {
			return IsExtraElementAvailable(item) && IsCreationSubElementAvailable(item);
	    }

	    /// <summary>
	    /// Returns true at once if the item is still under its cap. Otherwise it looks for a
	    /// releasable extra with the same name; with release false it only reports whether one
	    /// exists, and with release true it releases a random one. Returns false when nothing can
	    /// be freed.
	    /// </summary>
	    public bool TryToRelease(string moName, bool release = true)
	    {
		    if (IsExtraElementAvailable(moName))
		    {
			    return true;
		    }

		    // The cast holds because OnSpawn adds only MovableObject instances to this list.
		    var releasables = _releasableMobjects.Where(p => ((MovableObject)p).name == moName && p.CanBeReleased()).ToArray();
			if (releasables.Any())
			{
				if (!release)
				{
					return true;
				}
				var releasable = releasables.RandomElement();
				releasable.Release();
				return true;
			}
		    return false;
	    }

        public void IncrementCount(string itemName)
        {
            _extraQuantityTotal[itemName] = CountOfExtraElement(itemName) + 1;
        }


	    public int CountOfExtraElementCurrentSceneOnStart(string item)
	    {
			int itemCount;
			_extraQuantityCurrentSceneOnStart.TryGetValue(item, out itemCount);
		    return itemCount;
	    }

        private void IncrementCountCurrentSceneOnStart(string itemName)
        {
			_extraQuantityCurrentSceneOnStart[itemName] = CountOfExtraElementCurrentSceneOnStart(itemName) + 1;
        }

		/// <summary>
		/// Characters are tracked whether or not they are extra; only extras update the counts, and
		/// only spawns by the user are reported to Stats as a craft.
		/// </summary>
		public void OnSpawn(MovableObject mobject, SpawnReason reason)
		{
			if (mobject is CharacterMovableObject)
			{
				AllCharacters.Add(mobject);
			}
            if (mobject.UniqueId.Extra)
            {
	            var releasable = mobject as IReleasableMO;
				if (releasable != null)
				{
					_releasableMobjects.Add(releasable);
				}
                IncrementCount(mobject.name);

	            if (reason == SpawnReason.StateLoaderCurrentScene)
	            {
					IncrementCountCurrentSceneOnStart(mobject.name);
				}
				if (reason == SpawnReason.User)
				{
                    Stats.ItemCraft(mobject.gameObject);
				}
            }
        }

        public void OnDespawn(MovableObject mobject)
        {
            if (mobject.UniqueId.Extra)
            {
                try
                {
	                var releasable = mobject as IReleasableMO;
	                if (releasable != null)
	                {
		                _releasableMobjects.Remove(releasable);
	                }
	                // The indexer throws if the name has no entry; the catch logs the object's id
	                // and rethrows.
	                _extraQuantityTotal[mobject.name]--;
				}
                catch (Exception)
                {
                    Debug.Log(mobject.UniqueId);
                    throw;
                }
            }
		    if (mobject is CharacterMovableObject)
		    {
				// Removes every tracked character that shares this name, not only this instance.
				AllCharacters.RemoveAll(mo => mo.name == mobject.name);
		    }

            // The callback fires after the counts and lists are updated, for extras and non-extras
            // alike.
            if (OnObjectDespawnCallback != null)
            {
                OnObjectDespawnCallback(mobject.name, mobject.UniqueId.Extra);
            }
        }
	}
}
