/*
 * Two end-to-end start-up checks. The first feeds a scripted touch sequence through standard input
 * to the player program, then checks the log for errors, that the scroll camera moved and that the
 * analytics session was stopped. The second boots a scene, resolves each listed container
 * registration by reflection, and walks each resolved object's class hierarchy to confirm that
 * every property marked as a dependency was filled in.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRARITEC.Crafties;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.CloudSave;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Surface;
using DRARITEC.Crafties.Notification;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.UI;
using DRARITEC.Crafties.UserInput;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityEngine;
using Xunit;
using AudioSettings = DRARITEC.Crafties.Audio.AudioSettings;

namespace Tests.Crafties.Start
{
    [Collection("Engine")]
    public class StartTests
    {
        public StartTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void PlayerBootsAndRunsTheTouchesOfItsInput()
        {
            var input = Console.In;
            // Each line is a touch phase and screen coordinates: a press at (800, 360), two moves
            // left to x 600, then release.
            Console.SetIn(new StringReader("began 800 360\nmoved 700 360\nmoved 600 360\nended 600 360\n\n\n"));
            try
            {
                Player.Program.Main();
            }
            finally
            {
                // Both settings are restored in finally, so a failing run still leaves the console
                // and host as later tests expect.
                Console.SetIn(input);
                EngineHost.ThrowExceptions = true;
            }

            // Any log line starting with Exception or Error fails the test, which catches faults
            // the player logged instead of throwing.
            Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception") || line.StartsWith("Error"));
            Assert.True(UnityEngine.Object.FindObjectOfType<ScrollController>().transform.position.x > 0.5f);
            // The session stop hit shows the run got as far as closing the analytics session.
            Assert.Contains("GoogleAnalyticsV3 hit: session stop", EngineHost.LogLines);
        }

        [Fact]
        public void ContainerResolvesEveryRegistrationWithItsDependencies()
        {
            Scene.Boot();

            // A name picks a binding where one type is registered more than once, such as the two
            // Camera entries and the two IStatSender senders.
            var registrations = new (Type Type, string Name)[]
            {
                (typeof(Container), null), (typeof(IInputController), null), (typeof(AudioSettings), null),
                (typeof(ObjectManipulator), null), (typeof(ISurfaceFinder), null), (typeof(CraftiesConfig), null),
                (typeof(Camera), null), (typeof(GestureController), null), (typeof(AnimatedZoomHelper), null),
                (typeof(MusicController), null), (typeof(ScrollController), null), (typeof(MovableObjectSpawner), null),
                (typeof(IItemsConfig), null), (typeof(SceneController), null), (typeof(FSMOwner), "UiFsm"),
                (typeof(UIController), null), (typeof(SceneConfig), null), (typeof(Camera), "UICamera"),
                (typeof(TextureEditor), null), (typeof(PanelTiles), null), (typeof(PanelTools), null),
                (typeof(PanelPalette), null), (typeof(ObjectManipulatorFactory), null), (typeof(EditorConfig), null),
                (typeof(IStateSerializer), null), (typeof(ObjectIndexer), null), (typeof(StatsCollector), null),
                (typeof(IStatSender), "IxroLix"), (typeof(IStatSender), "GoogleAnalytics"), (typeof(GoogleAnalyticsV3), null),
                (typeof(IxroLixInitializer), null), (typeof(InAppPurchaseManager), null), (typeof(CloudSaveManager), null),
                (typeof(NotificationManager), null), (typeof(ITouchProvider), null), (typeof(ICloudSaveController), null)
            };
            // Resolve is generic, so it is looked up once and closed over each type; the name is
            // its only argument, null for an unnamed binding.
            var resolve = typeof(Container).GetMethod("Resolve");
            foreach (var (type, name) in registrations)
            {
                var resolved = resolve.MakeGenericMethod(type).Invoke(Scene.Container, new object[] { name });
                // The message names the type and binding, so a failing entry can be told apart.
                Assert.True(resolved != null, type.Name + " " + name);
                // The BaseType loop with DeclaredOnly is needed because GetProperties on a derived
                // type does not return private properties declared in its base classes.
                for (var t = resolved.GetType(); t != null; t = t.BaseType)
                {
                    foreach (var property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(p => p.GetCustomAttribute<DependencyAttribute>() != null))
                    {
                        // The getter is fetched with nonPublic true so private dependency
                        // properties are read too; a null means that dependency was not injected.
                        Assert.True(property.GetGetMethod(true).Invoke(resolved, null) != null, t.Name + "." + property.Name);
                    }
                }
            }
        }
    }
}
