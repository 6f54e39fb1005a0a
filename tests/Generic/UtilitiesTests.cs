/*
 * Checks a set of general helpers: StringID equality and ordering, XML save and load, copying
 * public members to and from a string dictionary, one-shot event handlers, type dispatch, a lock
 * held by several owners, null-passing extension methods, and two dictionary types. Settings holds
 * a field, a property, an enum, a range and a NonSerialized field, so each kind of member goes
 * through the save and reflection paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRARITEC.Generic;
using DRARITEC.Generic.Monads;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests.Generic
{
    public class UtilitiesTests
    {
        public enum Mode { Off, On }

        public class Settings
        {
            public string Name;
            public int Level { get; set; }
            public Mode Mode;
            public FloatRange Zoom = new FloatRange();
            /// <summary>
            /// NonSerialized, so a dump must leave it out and a restore must keep the target's own
            /// value.
            /// </summary>
            [NonSerialized]
            public int Skipped;
        }

        public class Counter
        {
            /// <summary>
            /// A nullable field, to check that a dictionary string fills an int?.
            /// </summary>
            public int? Count;
        }

        [Fact]
        public void StringIdsCompareByTextIgnoringCase()
        {
            // Equality ignores case and trailing spaces, and the cast of an id spelled "WALK LEFT"
            // back to string gives "Walk Left ", with its space.
            var id = new StringID("Walk Left ");
            Assert.True(id == new StringID("walk left"));
            Assert.Equal("Walk Left ", (string)new StringID("WALK LEFT"));
            // ToLowcaseString lower-cases and trims.
            Assert.Equal("walk left", id.ToLowcaseString());
            Assert.NotEqual(id, new StringID("walk right"));
            // Null text and all-space text both give an empty id.
            Assert.True(new StringID(null).IsEmpty() && new StringID("  ").IsEmpty());
            // Comparison also ignores case, so 'walk left' sorts before 'walk right'.
            Assert.True(id.CompareTo(new StringID("walk right")) < 0);

            // A default StringID is empty, equals an id built from "", prints as "" and compares
            // equal to a null-text id; as a dictionary key it finds an id of one space, so all
            // empty ids hash alike.
            var unset = default(StringID);
            Assert.True(unset.IsEmpty() && unset == new StringID(""));
            Assert.Equal("", unset.ToString());
            Assert.Equal(0, unset.CompareTo(new StringID(null)));
            Assert.Equal(1, new Dictionary<StringID, int> { { unset, 1 } }[new StringID(" ")]);
        }

        [Fact]
        public void XmlUtilsSavesAndLoads()
        {
            // A new directory under temp, named by a GUID, keeps runs apart; SaveFile adds the
            // .xml extension, as the read of settings.xml shows.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            XmlUtils.SaveFile(dir, "settings", new Settings { Name = "a", Level = 3, Mode = Mode.On, Zoom = new FloatRange(1, 2) });

            var loaded = XmlUtils.LoadFile<Settings>(dir, "settings");
            Assert.Equal(new object[] { "a", 3, Mode.On, new FloatRange(1, 2) }, new object[] { loaded.Name, loaded.Level, loaded.Mode, loaded.Zoom });
            // No namespace declarations are written into the file.
            Assert.DoesNotContain("xmlns", File.ReadAllText(Path.Combine(dir, "settings.xml")));
            // A missing file gives null rather than an exception.
            Assert.Null(XmlUtils.LoadFile<Settings>(dir, "missing"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReflectionUtilsDumpsAndRestoresPublicMembers()
        {
            var dict = new Dictionary<string, string>();
            // The dump leaves out the NonSerialized field.
            ReflectionUtils.DumpObjectToDictionary(new Settings { Name = "a", Level = 3, Mode = Mode.On, Skipped = 5 }, ref dict);
            Assert.False(dict.ContainsKey("Skipped"));

            // The Mode text is lower-cased to show that restore parses enum names regardless of
            // case.
            dict["Mode"] = "on";
            var settings = new Settings { Skipped = 7 };
            // Restore writes only the keys it is given, so Skipped keeps its 7.
            ReflectionUtils.InitObjectFromDictionary(settings, dict);
            Assert.Equal(new object[] { "a", 3, Mode.On, 7 }, new object[] { settings.Name, settings.Level, settings.Mode, settings.Skipped });

            // Neither value parses, so the call returns false and both members keep their earlier
            // values.
            Assert.False(ReflectionUtils.InitObjectFromDictionary(settings, new Dictionary<string, string> { { "Level", "x" }, { "Mode", "bad" } }));
            Assert.Equal(3, settings.Level);
            Assert.Equal(Mode.On, settings.Mode);

            var counter = new Counter();
            Assert.True(ReflectionUtils.InitObjectFromDictionary(counter, new Dictionary<string, string> { { "Count", "4" } }));
            Assert.Equal(4, counter.Count);
        }

        [Fact]
        public void OnceTypeSwitchAndMultiLock()
        {
            var count = 0;
            Action evt = null;
            // Once.Action is given a way to remove its own handler, and uses it when run, so evt
            // is null after one call.
            evt += Once.Action(h => evt -= h, () => count++);
            evt();
            Assert.Null(evt);
            Assert.Equal(1, count);

            var hits = new List<string>();
            // Cases are tried in order: List<int> is not a string but is an IEnumerable<int>, so
            // 'enumerable' runs and Default is skipped; 1 matches no case, so Default runs; the
            // float case gets the value as x.
            TypeSwitch.Do(new List<int>(), TypeSwitch.Case<string>(() => hits.Add("string")),
                TypeSwitch.Case<IEnumerable<int>>(() => hits.Add("enumerable")), TypeSwitch.Default(() => hits.Add("default")));
            TypeSwitch.Do(1, TypeSwitch.Case<string>(() => hits.Add("string")), TypeSwitch.Default(() => hits.Add("default")));
            TypeSwitch.Do(1.5f, TypeSwitch.Case<int>(() => hits.Add("int")), TypeSwitch.Case<float>(x => hits.Add("float " + x)));
            Assert.Equal(new[] { "enumerable", "default", "float 1.5" }, hits);

            var multiLock = new MultiLock();
            var changes = new List<bool>();
            multiLock.Changed += changes.Add;
            object a = new object(), b = new object();
            // Lock returns true only when the lock goes from free to held; locking again, by
            // another owner or the same one, returns false.
            Assert.True(multiLock.Lock(a));
            Assert.False(multiLock.Lock(b));
            Assert.False(multiLock.Lock(a));
            // Unlock(a) returns false because b still holds the lock, and one Unlock releases a
            // even though it locked twice.
            Assert.False(multiLock.Unlock(a));
            Assert.True(multiLock.IsLockedBy(b) && !multiLock.IsLockedBy(a));
            // The -= operator releases b, and the lock converts to bool as its held state; Changed
            // fired once when taken and once when freed.
            multiLock -= b;
            Assert.False(multiLock);
            Assert.Equal(new[] { true, false }, changes);
        }

        [Fact]
        public void MonadsPassNullThrough()
        {
            string none = null;
            // Return maps a non-null value and gives the fallback for null; If gives null when the
            // predicate fails; Recover supplies a value for null; ToType gives null when the cast
            // does not fit.
            Assert.Equal(3, "abc".Return(x => x.Length, -1));
            Assert.Equal(-1, none.Return(x => x.Length, -1));
            Assert.Null("abc".If(x => x.Length > 5));
            Assert.Equal("d", none.Recover(() => "d"));
            Assert.Null("abc".ToType<List<int>>());
            Assert.Throws<ArgumentException>(() => none.CheckNull(new ArgumentException()));

            var dict = new Dictionary<string, string> { { "k", "v" } };
            // ByKey gives the fallback for a missing key; ByKeyOrDefault and Map pass a null
            // collection through as null, and ByIndex gives null past the end.
            Assert.Equal("v", dict.ByKey("k", "d"));
            Assert.Equal("d", dict.ByKey("z", "d"));
            Assert.Null(((Dictionary<string, string>)null).ByKeyOrDefault("k"));
            Assert.Null(((int[])null).Map(x => x));
            Assert.Null(new[] { "a" }.ByIndex(1));
            var seen = new List<string>();
            // ForEach passes each element along with its index.
            new[] { "x", "y" }.ForEach((s, i) => seen.Add(s + i));
            Assert.Equal(new[] { "x0", "y1" }, seen);
        }

        [Fact]
        public void Dictionaries()
        {
            var inner = new Dictionary<string, int> { { "a", 1 } };
            // ImmutableDictionary wraps the given dictionary rather than copying it, so the later
            // add of 'b' shows through, while its own Keys reject changes.
            var immutable = new ImmutableDictionary<string, int>(inner);
            inner["b"] = 2;
            Assert.Equal(2, immutable.Count);
            Assert.Equal(2, immutable["b"]);
            Assert.Throws<KeyNotFoundException>(() => immutable["z"]);
            Assert.Throws<NotSupportedException>(() => immutable.Keys.Add("c"));

            var multi = new MultiValueDictionary<string, int>();
            // FetchFirst removes and returns values in insertion order and drops the key with its
            // last value; FetchAll takes every value and removes the key, so a second FetchAll
            // throws.
            multi.Add("k", 1);
            multi.Add("k", 2);
            Assert.Equal(1, multi.FetchFirst("k"));
            Assert.Equal(2, multi.FetchFirst("k"));
            Assert.False(multi.ContainsKey("k"));
            multi.Add("k", 3);
            Assert.Equal(new[] { 3 }, multi.FetchAll("k"));
            Assert.Equal("The key 'k' was not present", Assert.Throws<KeyNotFoundException>(() => multi.FetchAll("k")).Message);
        }
    }
}
