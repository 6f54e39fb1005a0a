// Stands in for Json.NET's internal CollectionWrapper, which the Newtonsoft.Json package keeps out of reach.
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class CollectionWrapper<T>
    {
        private readonly ICollection<T> _genericCollection;

        public CollectionWrapper(ICollection<T> coll)
        {
            _genericCollection = coll;
        }
    }
}
