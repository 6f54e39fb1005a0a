/*
 * Manages on-screen hints for the current scene. On the first Update it reads a JSON hint config
 * and keeps hints with positive intensity for the loaded level. Gameplay hints turn into (object,
 * slot) event rows and show when that object lands in that slot. Random hints become UI instances
 * that a coroutine shows on a timer. Start must have already filled the static MovableObjects and
 * Slots lists, and Unity guarantees it runs before that first Update. Placement, despawn, heap
 * planting and character scene changes all route to ReinitHints, which rebuilds the set of heroes
 * present in this scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Generators;
using DRARITEC.Crafties.State;
using DRARITEC.Unity;
using DRARITEC.Unity.Extensions;
using Newtonsoft.Json;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
    public class HintManager : SceneObject
    {
        /// <summary>
        /// Cloned once per random hint at load, and once per gameplay hint id the first time its
        /// event fires.
        /// </summary>
        public Hint HintPrefab;

        /// <summary>
        /// Resolved by name through injection; every hint instance is parented to this camera's
        /// transform with unit local scale.
        /// </summary>
        [Dependency("UICamera")]
        public Camera _uiCamera { private get; set; }

        /// <summary>
        /// Source of despawn events and of PanelState, whose Characters map (character name to
        /// scene name) decides who counts as a hero.
        /// </summary>
        [Dependency]
        public ObjectIndexer ObjectIndexer { private get; set; }
        
        /// <summary>
        /// Every parsed hint, including those filtered out for this scene; gameplay events look up
        /// their data here by id.
        /// </summary>
        private List<HintData> _hints;
        private readonly List<GameplayHintData> _gameplayHintDatas = new List<GameplayHintData>();
        private readonly List<RandomHintData> _randomHintDatas = new List<RandomHintData>();

        /// <summary>
        /// Filled lazily by MovableObjectOnOnPlacedCallback, at most one instance per gameplay hint
        /// id.
        /// </summary>
        private readonly List<Hint> _gameplayHintInstances = new List<Hint>();
        /// <summary>
        /// One instance per random hint kept for this scene, created during LoadHints.
        /// </summary>
        private readonly List<Hint> _randomHintsInstances = new List<Hint>();

        /// <summary>
        /// LoadHints runs from every Update, so this flag makes its body run once.
        /// </summary>
        private bool _hintsLoaded = false;

        /// <summary>
        /// Static and shared: Start replaces it with the scene's objects. Generators and planted
        /// heaps add to it, while despawns and interaction state changes remove from it.
        /// </summary>
        public static List<MovableObject> MovableObjects = new List<MovableObject>();
        /// <summary>
        /// For each gameplay hint, one row per matching pair of object with ObjectId and slot with
        /// SlotId, so one object and two such slots give two rows.
        /// </summary>
        public List<GameplayHintEvent> HintOnEventTable = new List<GameplayHintEvent>();
        public static IDropDetector[] DropDetectors;
        /// <summary>
        /// Names of the PROPS root's children, captured at load.
        /// </summary>
        public static string[] PropsObjects;
        public static SlotDropDetector[] Slots;

        /// <summary>
        /// Names of the STATIC root's children; captured at load and captured again when the random
        /// hint coroutine starts.
        /// </summary>
        public static List<string> StaticObjects = new List<string>();

        /// <summary>
        /// Set when hints load; PlaceObjectToSlotHintData searches its children for slots and
        /// heaps.
        /// </summary>
        public static GameObject StaticRoot
        {
            get; 
            private set;
        }

        public static GameObject PropsRoot
        {
            get; 
            private set;
        }

        /// <summary>
        /// Characters whose PanelState entry names the currently loaded level; rebuilt by
        /// ReinitHints and used to pick random hint owners.
        /// </summary>
        private List<CharacterMovableObject> _heroes = new List<CharacterMovableObject>();
        
        private void LoadHints()
        {
            if (_hintsLoaded)
            {
                return;
            }

            _hintsLoaded = true;
            // Both roots are looked up by name and must exist, because their children are read
            // immediately.
            StaticRoot = GameObject.Find("STATIC");
            PropsRoot = GameObject.Find("PROPS");

            StaticObjects = StaticRoot.transform.GetChildren().Select(child => child.name).ToList();
            PropsObjects = PropsRoot.transform.GetChildren().Select(child => child.name).ToArray();

            ResourceReader reader = new ResourceReader();

            using (TextReader textReader = reader.OpenFile("Config/HintsConfig"))
            {
                // TypeNameHandling.All lets type names in the JSON decide which HintData subclass
                // each entry becomes, which the casts below depend on.
                _hints = JsonUtils.GetObjectFromJson<List<HintData>>(textReader.ReadToEnd(), TypeNameHandling.All, null);
            }

            string locName = Application.loadedLevelName;

            // Keeps a hint only if its IntencityForScene has an entry for this level above zero; a
            // missing key or a value of 0 drops it. For random hints this value is later the
            // number of seconds between show attempts.
            foreach (HintData h in _hints.Where(h => h.IntencityForScene.ContainsKey(locName) && h.IntencityForScene[locName] > 0))
            {
                var gameplayHintData = (h as GameplayHintData);

                if (gameplayHintData != null)
                {
                    var hintId = gameplayHintData.Id;
                    
                    _gameplayHintDatas.Add(gameplayHintData);

                    // Cross-joins objects and slots by id; the resulting rows are what the
                    // placement callback searches.
                    foreach (var movableObject in MovableObjects.Where(o => o.Id == gameplayHintData.ObjectId))
                    {
                        foreach (var slot in Slots.Where(s => s.Id == gameplayHintData.SlotId))
                        {
                            HintOnEventTable.Add(new GameplayHintEvent() { HintId = hintId, MovableObject = movableObject, Slot = slot });
                        }
                    }
                }

                var randomHintData = (h as RandomHintData);

                if (randomHintData != null)
                {
                    _randomHintDatas.Add(randomHintData);
                    Hint hintObject = Instantiate(HintPrefab);

                    // Animated hints swap the static sprite for the action visual.
                    if (randomHintData.Animated)
                    {
                        hintObject.SpriteHint.gameObject.SetActive(false);
                        hintObject.ActionHint.gameObject.SetActive(true);
                    }

                    hintObject.DontDestroy = true;
                    hintObject.Data = randomHintData;
                    hintObject.Id = randomHintData.Id;

                    _randomHintsInstances.Add(hintObject);

                    hintObject.transform.SetParent(_uiCamera.transform);
                    hintObject.transform.localScale = Vector3.one;
                }
            }

            // Second pass, run after all gameplay data is collected, so SatisfactionHintId can
            // resolve to any loaded gameplay hint. When a link exists, the hint starts satisfied
            // if any slot with its SlotId already holds an object.
            foreach (var g in _gameplayHintDatas)
            {
                var gamePlayHint = g;
                
                gamePlayHint.SatisfactionHint =
                    _gameplayHintDatas.FirstOrDefault(h => h.Id == gamePlayHint.SatisfactionHintId);

                if (gamePlayHint.SatisfactionHint != null)
                {
                    var slots = Slots.Where(s => s.Id == gamePlayHint.SlotId).ToArray();
                    gamePlayHint.IsSatisfied = slots.Any(s => s.AttachedMovableObject != null);
                }
            }

            foreach (GameplayHintEvent e in HintOnEventTable)
            {
                // Removing before adding keeps a single subscription per object even when it
                // appears in several rows.
                e.MovableObject.OnPlacedCallback -= MovableObjectOnOnPlacedCallback;
                e.MovableObject.OnPlacedCallback += MovableObjectOnOnPlacedCallback;
            }
            
            ObjectIndexer.OnObjectDespawnCallback += ObjectIndexerOnOnObjectDespawnCallback;
            
            foreach (MovableObject movable in MovableObjects)
            {
                if (movable == null)
                {
                    continue;
                }
                
                var detector = movable.GetComponentInChildren<InteractionDropDetector>();

                if (detector != null)
                {
                    // When an object's interaction detector changes state, the parent movable is
                    // dropped from the shared list and heroes are rebuilt.
                    detector.OnStateChangedCallback +=
                        (o) =>
                        {
                            MovableObject parMovableObject = o.GetComponentInParent<MovableObject>();

                            if (parMovableObject != null)
                            {
                                MovableObjects.Remove(parMovableObject);
                            }

                            ReinitHints();
                        };
                }
            }

            ObjectIndexer.PanelState.OnCharacterSceneChangedCallback += PanelStateOnOnCharacterSceneChangedCallback;

            // Kept in a field so OnDestroy can stop this exact coroutine.
            _showRandomHintsCoroutine = ShowRandomHintsCoroutine();

            StartCoroutine(_showRandomHintsCoroutine);
        }

        /// <summary>
        /// Matches by GameObject name, not hint Id, and removes only the first match.
        /// </summary>
        private void ObjectIndexerOnOnObjectDespawnCallback(string objectName, bool extra)
        {
            var movable = MovableObjects.FirstOrDefault(m => m != null && m.name == objectName);

            if (movable != null)
            {
                MovableObjects.Remove(movable);
                ReinitHints();
            }
        }

        /// <summary>
        /// Undoes every subscription made in Start and LoadHints, stops the coroutine, and destroys
        /// both sets of hint instances, skipping any already destroyed.
        /// </summary>
        public void OnDestroy()
        {
            HeapController.OnHeapStateChangedCallback -= HeapControllerOnHeapStateChangedCallback;
            ObjectIndexer.OnObjectDespawnCallback -= ObjectIndexerOnOnObjectDespawnCallback;
            ObjectIndexer.PanelState.OnCharacterSceneChangedCallback -= PanelStateOnOnCharacterSceneChangedCallback;

            foreach (GameplayHintEvent e in HintOnEventTable)
            {
                e.MovableObject.OnPlacedCallback -= MovableObjectOnOnPlacedCallback;
            }

            StopCoroutine(_showRandomHintsCoroutine);

            foreach (Hint hint in _randomHintsInstances)
            {
                if (hint != null)
                {
                    Destroy(hint.gameObject);
                }
            }
            
            _randomHintsInstances.Clear();

            foreach (Hint hint in _gameplayHintInstances)
            {
                if (hint != null)
                {
                    Destroy(hint.gameObject);
                }
            }

            _gameplayHintInstances.Clear();
        }

        private void PanelStateOnOnCharacterSceneChangedCallback(string charName)
        {
            ReinitHints();
        }

        /// <summary>
        /// Rebuilds _heroes from the shared list. For example, a character named Fox counts only if
        /// PanelState.Characters maps Fox to the loaded level name, then each random hint's data is
        /// refreshed.
        /// </summary>
        public void ReinitHints()
        {
            _heroes.Clear();

            foreach (CharacterMovableObject characterMovableObject in MovableObjects.OfType<CharacterMovableObject>())
            {
                // Destroyed Unity objects compare equal to null, so stale entries left in the
                // static list are skipped.
                if (characterMovableObject == null)
                {
                    continue;
                }
                
                // {characterName, sceneName}
                if (ObjectIndexer.PanelState.Characters.ContainsKey(characterMovableObject.name))
                {
                    string sceneName = ObjectIndexer.PanelState.Characters[characterMovableObject.name];

                    if (sceneName == Application.loadedLevelName)
                    {
                        _heroes.Add(characterMovableObject);
                    }
                }
            }

            foreach (var hint in _randomHintsInstances)
            {
                hint.Data.UpdateData();
            }
        }

        private IEnumerator _showRandomHintsCoroutine;
        
        /// <summary>
        /// Ends at once if there are no random hints. Otherwise it checks every second until at
        /// least one hero exists, then loops once per frame over all random hints.
        /// </summary>
        private IEnumerator ShowRandomHintsCoroutine()
        {
            if (_randomHintsInstances.Count == 0)
            {
                yield break;
            }

            // Read again because STATIC's children may have changed since load.
            StaticObjects = StaticRoot.transform.GetChildren().Select(child => child.name).ToList();
            
            ReinitHints();
            while (_heroes.Count == 0)
            {
                yield return new WaitForSeconds(1);
                ReinitHints();
            }
            
            while (true)
            {
                if (_heroes.Count > 0)
                {
                    for (int i = 0; i < _randomHintsInstances.Count; i++)
                    {
                        var hint = _randomHintsInstances[i];

                        // An owner that is no longer a hero in this scene is cleared.
                        if (hint.Data.Owner != null && !_heroes.Contains(hint.Data.Owner))
                        {
                            hint.Data.Owner = null;
                        }

                        if (hint.IsVisible)
                        {
                            continue;
                        }

                        var rndHintData = hint.Data as RandomHintData;

                        if (rndHintData == null)
                        {
                            continue;
                        }

                        // The timer only advances while the hint is hidden and its required
                        // objects and instruments exist.
                        if (rndHintData.AtLeastOneRequiredObjectExists == false ||
                            rndHintData.AtLeastOneRequiredInstrumentExists == false)
                        {
                            continue;
                        }

                        // Accumulates one frame's deltaTime per pass, since each loop iteration
                        // ends with WaitForEndOfFrame. With an intensity of 30, an attempt happens
                        // after about 30 seconds of eligible time.
                        rndHintData.TimeSinceLastShow += Time.deltaTime;

                        string locName = Application.loadedLevelName;
                        // The key is present because the load filter kept only hints with an entry
                        // for the loaded level.
                        float time = rndHintData.IntencityForScene[locName];

                        if (rndHintData.TimeSinceLastShow < time)
                        {
                            continue;
                        }

                        // Reset before the hero check, so an attempt blocked by an already visible
                        // hint still waits a full interval.
                        rndHintData.TimeSinceLastShow = 0;

                        // The integer overload of Random.Range excludes the upper bound, giving an
                        // index from 0 to Count - 1.
                        var randomHero = _heroes[UnityEngine.Random.Range(0, _heroes.Count)];

                        // A hero carries at most one visible hint at a time, across random and
                        // gameplay hints.
                        bool rndHintVisible = _randomHintsInstances.Any(h => h.IsVisible && h.Owner == randomHero);
                        bool gameplayHintVisible = _gameplayHintInstances.Any(h => h.IsVisible && h.Owner == randomHero);

                        if (!rndHintVisible && !gameplayHintVisible)
                        {
                            // The owner is assigned even when the hint is already satisfied and
                            // stays hidden.
                            hint.Owner = randomHero;

                            if (!hint.Data.IsSatisfied)
                            {
                                hint.Show();
                            }
                        }
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }
      
        /// <summary>
        /// Collects the scene's movable objects and slots before the first Update calls LoadHints.
        /// Objects spawned later by generators are appended to the shared list.
        /// </summary>
        public void Start()
        {
            MovableObjects = FindObjectsOfType<MovableObject>().ToList();
            Slots = FindObjectsOfType<SlotDropDetector>();

            GenerateIfNoAnotherInScene[] generators = FindObjectsOfType<GenerateIfNoAnotherInScene>();

            foreach (GenerateIfNoAnotherInScene generator in generators)
            {
                generator.OnGeneratedCallback += obj =>
                {
                    MovableObjects.Add(obj);
                    return;
                };
            }

            HeapController.OnHeapStateChangedCallback += HeapControllerOnHeapStateChangedCallback;
        }
        
        private void HeapControllerOnHeapStateChangedCallback(HeapController sender, HeapState previousState, HeapState newState)
        {
            // Both planting and leaving the planted state add the heap's child movable, if any,
            // and rebuild heroes.
            if (newState == HeapState.Planted || previousState == HeapState.Planted)
            {
                MovableObject obj = sender.GetComponentInChildren<MovableObject>();

                if (obj != null)
                {
                    MovableObjects.Add(obj);
                }

                ReinitHints();
            }
        }
        
        public void Update()
        {
            LoadHints();
        }

        private void MovableObjectOnOnPlacedCallback(MovableObject movable)
        {
            ReinitHints();

            // SingleOrDefault expects at most one row whose object is the placed one and is
            // attached to that row's slot; a second match throws.
            var hintOnEvent =
                    HintOnEventTable.SingleOrDefault(
                        o =>
                            o.MovableObject != null && 
                            o.MovableObject == movable &&
                            o.Slot.AttachedMovableObject != null &&
                            o.Slot.AttachedMovableObject == movable);

            // No matching row means the object sits somewhere other than its hint slot. Its
            // gameplay data becomes unsatisfied, and if its linked hint is not yet satisfied, the
            // visible instances of both are hidden.
            if (hintOnEvent == null)
            {
               if (!String.IsNullOrEmpty(movable.Id))
                {
                    var hintData = _gameplayHintDatas.Find(h => h.ObjectId == movable.Id);
                    hintData.IsSatisfied = false;

                    if (hintData.SatisfactionHint != null && !hintData.SatisfactionHint.IsSatisfied)
                    {
                        var hintsToHide = _gameplayHintInstances.Where(hint => hint.Data == hintData || hint.Data == hintData.SatisfactionHint);

                        foreach (Hint h in hintsToHide)
                        {
                            if (h != null)
                            {
                                h.Hide();
                            }
                        }    
                    }
                }
            }
            else
            {
                MovableObject parMovableObject = hintOnEvent.MovableObject;
                
                // Reuses the instance for this hint id, or creates and registers one on first use.
                Hint hint = _gameplayHintInstances.SingleOrDefault(h => h.Id == hintOnEvent.HintId);

                if (hint == null)
                {
                    hint = Instantiate(HintPrefab);
                    _gameplayHintInstances.Add(hint);
                    hint.Id = hintOnEvent.HintId;
                    hint.transform.SetParent(_uiCamera.transform);
                    hint.transform.localScale = Vector3.one;
                    hint.DontDestroy = true;
                }

                hint.Data = _hints.SingleOrDefault(h => h.Id == hintOnEvent.HintId);

                // The owner is the placed object itself when it is a character, otherwise the
                // nearest character among its parents.
                var characterMovable = parMovableObject as CharacterMovableObject ??
                                       movable.GetComponentInParent<CharacterMovableObject>();

                var gameplayHintData = hint.Data as GameplayHintData;

                if (gameplayHintData != null)
                {
                    // With no linked hint this one is hidden. If the linked hint is already
                    // satisfied and its instance is visible, that instance's data gets
                    // OnSatisfied. If the linked hint is unsatisfied, this hint is shown to the
                    // character.
                    gameplayHintData.IsSatisfied = true;

                    if (gameplayHintData.SatisfactionHint != null)
                    {
                        if (gameplayHintData.SatisfactionHint.IsSatisfied)
                        {
                            var satisfiedHintInstance =
                                _gameplayHintInstances.FirstOrDefault(
                                    h => h.Data.Id == gameplayHintData.SatisfactionHintId);

                            if (satisfiedHintInstance != null && satisfiedHintInstance.IsVisible)
                            {
                                satisfiedHintInstance.Data.OnSatisfied();
                            }
                        }
                        else
                        {
                            hint.Owner = characterMovable;
                            hint.Show();
                        }
                    }
                    else
                    {
                        hint.Hide();
                    }

                    // Hides any random hint the same character is showing, so its gameplay hint is
                    // not shown alongside it.
                    Hint visibleHint =
                        _randomHintsInstances.FirstOrDefault(h => h.IsVisible && h.Owner == characterMovable);

                    if (visibleHint != null)
                    {
                        visibleHint.Hide();
                    }
                }
            }
        }
    }
}
