/*
 * Checks that items made through the spawner grow in and shrink out over engine time, and that the
 * object indexer's availability answers follow how many items are live. The test registers a
 * garden location with two item names, switches to it, and advances time with EngineHost steps so
 * each life-cycle change finishes before it is asserted.
 */
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Spawn
{
    [Collection("Engine")]
    public class SpawnTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before every test; the
        /// Engine collection keeps these tests from running in parallel with others that share the
        /// host.
        /// </summary>
        public SpawnTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void SpawnAndDespawnScaleTheItemWithinTheIndexersLimits()
        {
            Scene.Boot();
            Scene.Location("LOC_Garden", new[] { "Egg", "Log" }, null);
            Scene.SwitchTo("LOC_Garden");
            var spawner = Scene.Container.Resolve<MovableObjectSpawner>();
            var indexer = Scene.Container.Resolve<ObjectIndexer>();

            var egg = spawner.Spawn("Egg", new Vector3(1, 0, 0));
            Assert.Equal(LifeCycle.Spawning, egg.LifeCycle);
            Assert.Equal(Vector3.zero, egg.Graphics.Transform.localScale);
            // A step of 1.1 seconds is enough for the spawn to finish, and the asserts below fix
            // that it ends at full scale.
            EngineHost.StepSeconds(1.1f);
            Assert.Equal(LifeCycle.Alive, egg.LifeCycle);
            Assert.Equal(Vector3.one, egg.Graphics.Transform.localScale);
            Assert.True(egg.UniqueId.Extra);

            spawner.Spawn("Egg", new Vector3(2, 0, 0));
            // With two eggs live there is still room; the third egg fills the last slot for Egg in
            // this setup.
            Assert.True(indexer.IsNewElementAvailable("Egg"));
            spawner.Spawn("Egg", new Vector3(3, 0, 0));
            Assert.False(indexer.IsNewElementAvailable("Egg"));

            spawner.Despawn(egg);
            Assert.Equal(LifeCycle.Destroying, egg.LifeCycle);
            // Despawn frees the slot at once, while the egg is still Destroying, not only after it
            // is gone.
            Assert.True(indexer.IsNewElementAvailable("Egg"));
            EngineHost.StepSeconds(1.1f);
            // Unity's overloaded == reports a destroyed object as null, so this checks that
            // destruction finished.
            Assert.True(egg == null);

            // Spawning two logs makes the Beam sub-element unavailable, so Beam availability
            // depends on the Log count.
            Assert.True(indexer.IsCreationSubElementAvailable("Beam"));
            spawner.Spawn("Log", new Vector3(4, 0, 0));
            spawner.Spawn("Log", new Vector3(5, 0, 0));
            Assert.False(indexer.IsCreationSubElementAvailable("Beam"));
        }
    }
}
