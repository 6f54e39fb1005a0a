/*
 * Checks that a location's items are saved when the player leaves it and restored on return or
 * after a restart, and that a reset clears the save. Start builds a forest with five dressed items
 * and a kitchen with no placed items, and Dress gives the egg a state container and the log and
 * nest drop slots. The first test changes position, state, slot contents and scroll, then expects
 * the same picture after a round trip, after a restart that keeps prefs, and no saved key after
 * reset. The second sends two switches back to back.
 */
using DRARITEC.Crafties;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.State
{
    [Collection("Engine")]
    public class StateTests
    {
        public StateTests()
        {
            EngineHost.Reset();
        }

        /// <summary>
        /// With keepPrefs true the scene is restarted instead of booted, which the first test uses
        /// to read back what it saved before.
        /// </summary>
        private static void Start(bool keepPrefs)
        {
            if (keepPrefs) Scene.Restart();
            else Scene.Boot();

            // Each tuple gives the item name, a lower-case id and a start position; the save is
            // later searched for the id as "egg".
            Scene.Location("LOC_Forest", new[] { "CHA_Aglaia" }, Dress,
                ("Egg", "egg", new Vector3(1, 0, 0)), ("Log", "log", new Vector3(3, 0, 0)),
                ("Carrot", "carrot", new Vector3(5, 0, 0)), ("CHA_Aglaia", "aglaia", new Vector3(-3, 0, 0)), ("Nest", "nest", new Vector3(-6, 0, 0)));
            Scene.Location("LOC_Kitchen", new[] { "CHA_Aglaia" }, null);
            // The private character table is replaced so CHA_Aglaia's original scene is
            // LOC_Forest, where she is placed.
            TestUtils.Set(Scene.Container.Resolve<ObjectIndexer>(), "_charsInfo", new[] { new CharInfo { Name = "CHA_Aglaia", OriginalScene = "LOC_Forest" } });
            Scene.SwitchTo("LOC_Forest");
        }

        private static void Dress(MovableObject item)
        {
            // The egg's child is named States and the others Slot; only Egg, Log and Nest get a
            // component, so Carrot and CHA_Aglaia get a bare child.
            var part = new GameObject(item.name == "Egg" ? "States" : "Slot");
            part.transform.SetParent(item.transform, false);
            if (item.name == "Egg") part.AddComponent<StatesContainer>();
            // The accepted flags are the only difference between the two slots.
            if (item.name == "Log") part.AddComponent<SlotDropDetector>().AcceptedFlags = ItemType.Food;
            if (item.name == "Nest") part.AddComponent<SlotDropDetector>().AcceptedFlags = ItemType.Character;
        }

        private static void AssertRestored()
        {
            // Each value checked here was changed before leaving the forest, so a match means it
            // came back from the saved state.
            Assert.Equal(new Vector3(2, 0, 0), Scene.Find<MovableObject>("Egg").transform.position);
            Assert.Equal("Boiled", Scene.Find<MovableObject>("Egg").GetComponentInChildren<StatesContainer>().CurrentState);
            Assert.Equal(Scene.Find<MovableObject>("Carrot"), Scene.Find<MovableObject>("Log").GetComponentInChildren<SlotDropDetector>().AttachedMovableObject);
            Assert.Equal(4f, Object.FindObjectOfType<ScrollController>().transform.position.x);
            Assert.Equal(Scene.Find<MovableObject>("CHA_Aglaia"), Scene.Find<MovableObject>("Nest").GetComponentInChildren<SlotDropDetector>().AttachedMovableObject);
        }

        [Fact]
        public void SwitchingLocationKeepsItsItemsUntilReset()
        {
            Start(false);
            Object.FindObjectOfType<CharacterPanelPopup>().Show();
            Scene.Find<MovableObject>("Egg").transform.position = new Vector3(2, 0, 0);
            Scene.Find<MovableObject>("Egg").GetComponentInChildren<StatesContainer>().ChangeState("Boiled");
            Vector3 landing;
            Scene.Find<MovableObject>("Log").GetComponentInChildren<SlotDropDetector>().Accept(Scene.Find<MovableObject>("Carrot"), out landing, new AcceptInfo { AcceptType = AcceptType.CodeAccept });
            Scene.Find<MovableObject>("Nest").GetComponentInChildren<SlotDropDetector>().Accept(Scene.Find<MovableObject>("CHA_Aglaia"), out landing, new AcceptInfo { AcceptType = AcceptType.CodeAccept });
            Object.FindObjectOfType<ScrollController>().transform.position = new Vector3(4, 0, 0);

            Scene.SwitchTo("LOC_Kitchen");
            // Leaving the forest writes its state under State_LOC_Forest, and that text must
            // include the egg's id.
            Assert.Contains("\"egg\"", PlayerPrefs.GetString("State_LOC_Forest"));
            Scene.SwitchTo("LOC_Forest");
            AssertRestored();

            Scene.SwitchTo("LOC_Kitchen");
            // The same checks now run after a restart, so the state has to come from PlayerPrefs.
            Start(true);
            AssertRestored();

            Scene.Container.Resolve<SceneController>().ResetAllScenes();
            // ResetAllScenes must remove the key entirely, not just empty it.
            Assert.False(PlayerPrefs.HasKey("State_LOC_Forest"));
        }

        [Fact]
        public void ASwitchWhileALocationLoadsKeepsTheLoadingLocationsState()
        {
            Start(false);
            Object.FindObjectOfType<CharacterPanelPopup>().Show();
            Scene.Find<MovableObject>("Egg").transform.position = new Vector3(2, 0, 0);
            var scenes = Scene.Container.Resolve<SceneController>();

            // The second switch comes before the kitchen has loaded; after three engine steps the
            // kitchen save must not hold the forest's egg, and the egg must still be where it was
            // moved.
            scenes.SwitchScene("LOC_Kitchen");
            scenes.SwitchScene("LOC_Forest");
            EngineHost.Step(3);

            Assert.DoesNotContain("\"egg\"", PlayerPrefs.GetString("State_LOC_Kitchen"));
            Assert.Equal(new Vector3(2, 0, 0), Scene.Find<MovableObject>("Egg").transform.position);
        }
    }
}
