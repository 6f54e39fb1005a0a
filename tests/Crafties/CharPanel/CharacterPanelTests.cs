/*
 * Tests dragging characters between the character panel and a location. The constructor builds
 * LOC_Kitchen, records each character's original scene, puts the popup on the UI layer in front of
 * the UI camera with a Background collider, supplies icon prefabs, adds a ground, gives Tuk a
 * carrot, makes Pip a purchase and shows the panel. Drag feeds touch frames between UI-camera and
 * main-camera screen points. Places reads where each character now is: a location name, or
 * LOC_Panel while it sits on the panel.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using DRARITEC.Unity.Extensions;
using GVClient;
using GVClient.Android;
using NodeCanvas.StateMachines;
using Tests.Crafties.Characters;
using Tests.Crafties.Manipulation;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.CharPanel
{
    /// <summary>
    /// LOC_Kitchen holds Ari and Zed; Tuk and Pip belong to LOC_Forest. The character panel sits in front of
    /// the UI camera, with a background to drop on; Tuk holds a carrot in his left hand.
    /// </summary>
    [Collection("Engine")]
    public class CharacterPanelTests
    {
        private readonly CharacterPanelPopup _popup;

        public CharacterPanelTests()
        {
            Scene.Boot();
            // All five names are listed, but only Ari, Zed and the carrot get a placement. Tuk and
            // Pip start off the location.
            Scene.Location("LOC_Kitchen", new[] { "CHA_Ari", "CHA_Tuk", "CHA_Pip", "CHA_Zed", "Carrot" }, Cast.Dress,
                ("CHA_Ari", "ari", Vector3.zero), ("CHA_Zed", "zed", new Vector3(-3, 0, 0)), ("Carrot", "carrot", new Vector3(3, 0, 0)));
            // Ari and Zed come from LOC_Kitchen and Tuk and Pip from LOC_Forest. The panel is
            // expected to list the characters whose original scene is not the current one.
            TestUtils.Set(Scene.Container.Resolve<ObjectIndexer>(), "_charsInfo", new[]
            {
                new CharInfo { Name = "CHA_Ari", OriginalScene = "LOC_Kitchen" }, new CharInfo { Name = "CHA_Zed", OriginalScene = "LOC_Kitchen" },
                new CharInfo { Name = "CHA_Tuk", OriginalScene = "LOC_Forest" }, new CharInfo { Name = "CHA_Pip", OriginalScene = "LOC_Forest" }
            });
            Scene.SwitchTo("LOC_Kitchen");
            Object.FindObjectOfType<FSMOwner>().currentStateName = "Playing";
            _popup = Object.FindObjectOfType<CharacterPanelPopup>();
            // The UI camera sits at z = -5, in front of the popup at z 0 and the Background one
            // unit further back. UiScreen projects through this camera.
            GameObject.Find("UI Root/Camera").transform.position = new Vector3(0, 0, -5);
            // The popup's objects go on the UI layer, like the Background and icon colliders made
            // by Collider.
            _popup.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
            // Dropping a dragged character on this collider must put it back on the panel
            // (LOC_Panel).
            Collider(Scene.Child("Background", _popup.gameObject)).transform.localPosition = new Vector3(0, 0, 1);
            var prefabs = Scene.Root("Prefabs");
            // Kept across scene loads, so the icon prefabs still exist after the switch to
            // LOC_Forest.
            Object.DontDestroyOnLoad(prefabs);
            TestUtils.Set(_popup, "_characterIconPrefab", Icon("CharacterPanelIcon", prefabs));
            TestUtils.Set(_popup, "_characterLockedIconPrefab", Icon("CharacterPanelLockedIcon", prefabs));
            TestUtils.Set(_popup, "_unlockCharFX", Scene.Child("Sparkles", prefabs));
            // Dragged characters land on this 100 by 100 box two units back. Ground is called
            // again after switching location, and one test renames it so the drop fails.
            Ground();
            // The carrot in Tuk's left hand is what the first test expects to see on his icon's
            // LeftHand sprite.
            Cast.Give(Scene.Find<MovableObject>("CHA_Tuk").transform.Find("LeftHand").GetComponent<SlotDropDetector>(), Scene.Find<MovableObject>("Carrot"));
            var inApp = Scene.Container.Resolve<InAppPurchaseManager>();
            // Pip is registered as a purchase, which is why his icon is the locked variant.
            TestUtils.Set(inApp, "_inAppInfos", new[] { new InAppInfo { PurchaseObj = "CHA_Pip", PurchaseIdendificator = "com.example.pip" } });
            inApp.Init();
            _popup.Show();
        }

        private static void Ground()
        {
            Location.Box("Ground", null, "Default", new Vector3(0, 0, 2)).transform.localScale = new Vector3(100, 100, 1);
        }

        private static GameObject Collider(GameObject go)
        {
            go.layer = LayerMask.NameToLayer("UI");
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>
        /// Builds an icon prefab: a UI collider with a Character sprite and LeftHand and RightHand
        /// slot views, set into the icon's private fields.
        /// </summary>
        private static GameObject Icon(string name, GameObject parent)
        {
            var icon = Collider(Scene.Child(name, parent)).AddComponent<CharacterPanelIcon>();
            var character = Scene.Child("Character", icon.gameObject);
            character.AddComponent<UISprite>();
            TestUtils.Set(icon, "_character", character);
            foreach (var slot in new[] { "LeftHand", "RightHand" })
            {
                var view = Scene.Child(slot, icon.gameObject);
                view.AddComponent<UISprite>();
                TestUtils.Set(icon, "_characterSlot" + slot, view.AddComponent<CharacterSlotView>());
            }
            return icon.gameObject;
        }

        private static CharacterPanelIcon[] Icons()
        {
            return Object.FindObjectsOfType<CharacterPanelIcon>();
        }

        private static Dictionary<string, string> Places
        {
            get { return Scene.Container.Resolve<ObjectIndexer>().PanelState.Characters; }
        }

        private static void Touch(TouchPhase phase, Vector2 screen, int frames = 1)
        {
            EngineHost.Touch(phase, screen);
            EngineHost.Step(frames);
        }

        /// <summary>
        /// Vector2.Lerp clamps t, so the four Moved steps sit at a quarter, half, three quarters
        /// and the end. For example, (100, 100) to (500, 100) passes x = 200, 300, 400, 500. Twenty
        /// frames after the touches clear give the drop time to finish.
        /// </summary>
        private static void Drag(Vector2 from, Vector2 to)
        {
            Touch(TouchPhase.Began, from);
            for (var i = 1; i <= 4; i++)
            {
                Touch(TouchPhase.Moved, Vector2.Lerp(from, to, i / 4f));
            }
            Touch(TouchPhase.Ended, to);
            EngineHost.ClearTouches();
            EngineHost.Step(20);
        }

        /// <summary>
        /// Icons live under the UI camera, while points in the location use Camera.main, so the
        /// drags mix the two projections.
        /// </summary>
        private static Vector2 UiScreen(GameObject go)
        {
            return GameObject.Find("UI Root/Camera").GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
        }

        [Fact]
        public void ShowListsTheCharactersOfOtherLocationsWithWhatTheyHold()
        {
            // Sorting by name puts the locked Pip first and Tuk second.
            var icons = Icons().OrderBy(i => i.MovableObject.name).ToArray();

            Assert.Equal(new[] { "CHA_Pip", "CHA_Tuk" }, icons.Select(i => i.MovableObject.name));
            Assert.StartsWith("CharacterPanelLockedIcon(", icons[0].name);
            Assert.StartsWith("CharacterPanelIcon(", icons[1].name);
            Assert.Equal("GUI_CharPortraits_Tuk", icons[1].transform.Find("Character").GetComponent<UISprite>().spriteName);
            Assert.Equal("Carrot", icons[1].transform.Find("LeftHand").GetComponent<UISprite>().spriteName);
            Assert.False(icons[1].transform.Find("RightHand").gameObject.activeSelf);
        }

        [Fact]
        public void DraggingACharacterInPutsItIntoTheLocationAndDroppingItOnThePanelReturnsIt()
        {
            var tuk = Scene.Find<MovableObject>("CHA_Tuk");
            var icon = Icons().Single(i => i.MovableObject == tuk).gameObject;

            // Tuk is dropped at world (2, 1, 0). He must end up in LOC_Kitchen within half a unit
            // of x = 2, and his icon must be destroyed.
            Drag(UiScreen(icon), Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0)));
            Assert.Equal("LOC_Kitchen", Places["CHA_Tuk"]);
            // Unity's == reports a destroyed object as null.
            Assert.True(icon == null);
            Assert.InRange(tuk.transform.position.x, 1.5f, 2.5f);

            // Dragging Tuk from his screen position back onto Background must return him to
            // LOC_Panel with a fresh icon.
            Drag(Camera.main.WorldToScreenPoint(tuk.transform.position), UiScreen(GameObject.Find("Background")));
            Assert.Equal("LOC_Panel", Places["CHA_Tuk"]);
            Assert.Contains(Icons(), i => i.MovableObject == tuk);
        }

        [Fact]
        public void AfterASwitchThePanelShowsOnlyLiveCharactersAndOneGoesInAndBack()
        {
            // In LOC_Forest Tuk and Pip are placed, and a new Ground is built for this scene.
            Scene.Location("LOC_Forest", new[] { "Carrot" }, Cast.Dress, ("CHA_Tuk", "tuk", Vector3.zero), ("CHA_Pip", "pip", new Vector3(-3, 0, 0)));
            Scene.SwitchTo("LOC_Forest");
            Ground();
            _popup.Show();
            EngineHost.Step();

            // In the forest the panel lists the kitchen's characters instead.
            Assert.Equal(new[] { "CHA_Ari", "CHA_Zed" }, Icons().Select(i => i.MovableObject.name).OrderBy(n => n));
            var ari = Scene.Find<MovableObject>("CHA_Ari");
            Drag(UiScreen(Icons().Single(i => i.MovableObject == ari).gameObject), Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0)));
            Assert.Equal("LOC_Forest", Places["CHA_Ari"]);
            Assert.InRange(ari.transform.position.x, 1.5f, 2.5f);

            Drag(Camera.main.WorldToScreenPoint(ari.transform.position), UiScreen(GameObject.Find("Background")));
            Assert.Equal("LOC_Panel", Places["CHA_Ari"]);
            Assert.Contains(Icons(), i => i.MovableObject == ari);

            Scene.SwitchTo("LOC_Kitchen");
            _popup.Show();
            EngineHost.Step();
            // Back in the kitchen, Ari is on the panel and Zed is in the location. Four
            // CharacterMovableObjects in all shows the moves made no copies.
            Assert.Equal(new[] { "CHA_Ari", "CHA_Pip", "CHA_Tuk" }, Icons().Select(i => i.MovableObject.name).OrderBy(n => n));
            Assert.Equal(4, Object.FindObjectsOfType<CharacterMovableObject>().Length);
        }

        [Fact]
        public void ACharacterDraggedOutOfThePanelAndDroppedNowhereGoesBack()
        {
            var tuk = Scene.Find<MovableObject>("CHA_Tuk");
            // With the ground renamed, the drop at (2, 1, 0) is expected to fail and send Tuk back
            // to the panel.
            GameObject.Find("Ground").name = "CantBePlaced";

            Drag(UiScreen(Icons().Single(i => i.MovableObject == tuk).gameObject), Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0)));

            Assert.Equal("LOC_Panel", Places["CHA_Tuk"]);
            Assert.Contains(Icons(), i => i.MovableObject == tuk);
        }

        [Fact]
        public void ALockedCharacterAsksForItsPurchaseAndUnlockingSwapsItsIcon()
        {
            var pip = Scene.Find<MovableObject>("CHA_Pip");
            var locked = Icons().Single(i => i.MovableObject == pip);

            // A 300-pixel drag of the locked icon must only ask for CHA_Pip's purchase and leave
            // the icon in place.
            Drag(UiScreen(locked.gameObject), UiScreen(locked.gameObject) + new Vector2(300, 0));
            var sent = Object.FindObjectOfType<FSMOwner>().SentEvents;
            Assert.Contains(new KeyValuePair<string, object>("OnLaunchPurchaseCharacter", "CHA_Pip"), sent);
            Assert.True(locked != null);

            new GameObject("WorldMap").AddComponent<WorldMapPopup>();
            var store = (InAppPurchaseManagerAndroid)SdkMain.IAP;
            var product = new InApp.InAppTests.Product("com.example.pip");
            // The store comes from the static SdkMain.IAP. Clearing Purchased in finally keeps Pip
            // from staying bought for later tests even when a step throws.
            store.Purchased.Add(product);
            try
            {
                Scene.Container.Resolve<InAppPurchaseManager>().OnPurchaseSucceeded(product, product);
                EngineHost.Step(20);
            }
            finally
            {
                store.Purchased.Clear();
            }
            // The unlock must destroy the locked icon and put a normal CharacterPanelIcon in its
            // place.
            Assert.True(locked == null);
            Assert.StartsWith("CharacterPanelIcon(", Icons().Single(i => i.MovableObject == pip).name);
        }
    }
}
