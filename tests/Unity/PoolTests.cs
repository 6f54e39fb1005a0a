/*
 * Tests the object pool: PoolManager recycling, preloading and capacity limits, plus
 * FakePoolManager, which skips pooling. Bullet records its lifecycle hooks so each fact can check
 * their order, and Preload fills a PoolPreloadData's private fields through TestUtils.Set.
 * Destroyed objects are checked with == null because Unity's overloaded equality reports destroyed
 * objects as null.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;
using Xunit;

namespace Tests.Unity
{
    [Collection("Engine")]
    public class PoolTests
    {
        public class Bullet : PoolBehaviour
        {
            /// <summary>
            /// Hooks append in call order, and the asserts compare the whole list.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            protected override void OnInitialize() { Calls.Add("init"); }
            protected override void OnActivate() { Calls.Add("activate"); }
            protected override void OnDeactivate() { Calls.Add("deactivate"); }
        }

        private readonly GameObject _prefab;

        public PoolTests()
        {
            EngineHost.Reset();
            _prefab = new GameObject("Bullet");
            _prefab.AddComponent<Bullet>();
        }

        private PoolPreloadData Preload(int capacity, int count)
        {
            var data = new PoolPreloadData();
            TestUtils.Set(data, "_original", _prefab);
            TestUtils.Set(data, "_capacity", capacity);
            TestUtils.Set(data, "_objectCount", count);
            return data;
        }

        [Fact]
        public void PopAndPushRecycleInstances()
        {
            IPoolManager pool = new PoolManager();
            var parent = new GameObject("Parent").transform;

            // The position is applied as local position under the given parent.
            var first = pool.Pop(_prefab, new Vector3(1, 2, 3), parent);
            var bullet = first.Instance.GetComponent<Bullet>();
            Assert.Same(parent, first.Instance.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), first.Instance.transform.localPosition);
            Assert.True(bullet.enabled && first.Instance.activeSelf);
            Assert.True(pool.IsObjectRegistered(first.Instance) && !pool.IsObjectRegistered(_prefab));

            // Push deactivates the object, disables the component and moves the object under an
            // object named "PoolHeap".
            pool.Push(first.Instance);
            Assert.False(first.Instance.activeSelf || bullet.enabled);
            Assert.Equal("PoolHeap", first.Instance.transform.parent.name);

            // The same instance comes back; with false it stays inactive and unparented, and no
            // second "activate" is recorded.
            var second = pool.Pop(_prefab, false);
            Assert.Same(first, second);
            Assert.Null(second.Instance.transform.parent);
            Assert.False(second.Instance.activeSelf);
            Assert.Equal(new[] { "init", "activate", "deactivate" }, bullet.Calls);

            // An object never popped from the pool is refused with only a log message.
            pool.Push(new GameObject("Stranger"));
            Assert.Contains("Object is not registered", EngineHost.LogLines.Last());
        }

        [Fact]
        public void PreloadFillsUpToCountAndCapacityBoundsTheStack()
        {
            var pool = new PoolManager();
            pool.PreloadStacks(new[] { Preload(2, 2) });
            // A second preload asking for one object adds nothing, since two already exist.
            pool.PreloadStacks(new[] { Preload(2, 1) });
            var popped = Enumerable.Range(0, 3).Select(_ => pool.Pop(_prefab)).ToList();
            // Preloaded instances record init and deactivate before being popped; the third pop
            // makes a fresh one, so only two match.
            Assert.Equal(2, popped.Count(p => p.Instance.GetComponent<Bullet>().Calls.SequenceEqual(new[] { "init", "deactivate", "activate" })));

            // Pushing three into a stack of capacity 2 destroys the extra one after a frame, while
            // the other two go under PoolHeap.
            popped.ForEach(p => pool.Push(p));
            EngineHost.Step();
            Assert.True(popped[2].Instance == null);
            Assert.Equal(2, popped.Count(p => p.Instance != null && p.Instance.transform.parent.name == "PoolHeap"));

            var async = pool.PreloadStacksAsync(new[] { Preload(5, 3), Preload(5, 3) });
            // Two true results for the two entries, then the enumerator ends.
            Assert.True(async.MoveNext());
            Assert.True(async.MoveNext());
            Assert.False(async.MoveNext());
            EngineHost.Step();
            Assert.Equal(2, popped[0].Instance.transform.parent.childCount);

            // Clear(true) destroys the pooled instances after a frame, so the next Pop builds a
            // new one.
            pool.Clear(true);
            EngineHost.Step();
            Assert.True(popped[0].Instance == null);
            Assert.NotSame(popped[1], pool.Pop(_prefab));
        }

        [Fact]
        public void FakePoolManagerInstantiatesAndDestroys()
        {
            // Here each Pop instantiates a new copy, Push destroys it with no frame step, and even
            // the prefab counts as registered.
            IPoolManager pool = new FakePoolManager();
            var first = pool.Pop(_prefab);
            var second = pool.Pop(_prefab, new Vector3(0, 1, 0));
            Assert.NotSame(first.Instance, second.Instance);
            Assert.Equal(new Vector3(0, 1, 0), second.Instance.transform.position);
            Assert.True(pool.IsObjectRegistered(_prefab));

            pool.Push(first);
            Assert.True(first.Instance == null);
        }
    }
}
