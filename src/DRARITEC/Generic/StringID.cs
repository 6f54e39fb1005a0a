using System;
using System.Collections.Generic;
using System.Globalization;

namespace DRARITEC.Generic
{
    // StringID is used to store string and compare them fast.
    //
    // Actually all instances of StringID with the same text shares one memory sector.
    // Comparison check of pointers to this memory sector.
    //
    // Use of string IDs:
    // 1. When you need compare strings very often.
    // 2. When you want to quickly find some value in a dictionary. For example find animation by its name.
    public struct StringID : IEquatable<StringID>, IComparable<StringID>
    {
        #region private

        private class Entry
        {
            public string OrigStr;
            public string LowcaseStr;
        }

        /// <summary>
        /// Keyed by trimmed, invariant-lowercase text. There is one Entry per key, shared by every
        /// StringID with that text, which is why equality is a reference check. Entries are never
        /// removed.
        /// </summary>
        private static readonly Dictionary<string, Entry> Registry;

        private static readonly Entry NullEntry;

        static StringID() 
        {
            Registry = new Dictionary<string, Entry>();
            NullEntry = new Entry { OrigStr = string.Empty, LowcaseStr = string.Empty };
            // Null, empty and whitespace-only input all map to this entry, so IsEmpty is true for
            // each of them.
            Registry[string.Empty] = NullEntry;
        }

        private readonly Entry _id;

        /// <summary> A default StringID has no entry and reads as the empty one. </summary>
        private Entry Id { get { return _id ?? NullEntry; } }

        #endregion

        #region public

        public StringID(string str)
        {
            // Example: "Run " and "run" both give the key "run" and share one Entry. ToString then
            // returns whichever text was registered first, untrimmed.
            string loCase = str != null ? str.ToLower(CultureInfo.InvariantCulture).Trim() : string.Empty;

            if (Registry.TryGetValue(loCase, out _id) == false)
            {
                Registry[loCase] = _id = new Entry {OrigStr = str, LowcaseStr = loCase};
            }
        }

        public override int GetHashCode()
        {
            // Hashes the shared Entry reference, which matches reference equality.
            return Id.GetHashCode();
        }

        public bool IsEmpty()
        {
            return ReferenceEquals(Id, NullEntry);
        }

        public bool IsNotEmpty()
        {
            return ReferenceEquals(Id, NullEntry) == false;
        }

        #region IEquatable

        public bool Equals(StringID other)
        {
            // Both strings don't have case-dependent characters
            // Comparison of references is enough
            return ReferenceEquals(Id, other.Id);
        }

        #endregion

        #region Object

        public override bool Equals(object other)
        {
            return other is StringID id && ReferenceEquals(Id, id.Id);
        }

        #endregion

        #region IComparable

        public int CompareTo(StringID other)
        {
            // Orders by the lowercase key, so ids that are equal compare as 0.
            return string.Compare(Id.LowcaseStr, other.Id.LowcaseStr, StringComparison.Ordinal);
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            // Returns original (not lowcase) string in registry
            return Id.OrigStr;
        }

        public string ToLowcaseString()
        {
            return Id.LowcaseStr;
        }

        #endregion

        #region static

        public static int RegistrySize()
        {
            return Registry.Count;
        }

        #endregion
        
        #region operators
        
        public static bool operator ==(StringID id1, StringID id2)
        {
            return ReferenceEquals(id1.Id, id2.Id);
        }

        public static bool operator !=(StringID id1, StringID id2)
        {
            return ReferenceEquals(id1.Id, id2.Id) == false;
        }
        
        public static implicit operator StringID(string str)
        {
            return new StringID(str);
        }

        public static implicit operator string(StringID id)
        {
            // Gives the text first registered for this key, not necessarily the string that built
            // this id.
            return id.Id.OrigStr;
        }
        
        #endregion
        
        #endregion
    }
}
