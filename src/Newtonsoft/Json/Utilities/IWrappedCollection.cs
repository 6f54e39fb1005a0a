/*
 * A non-generic list that also exposes the collection it wraps as an object.
 */
namespace Newtonsoft.Json.Utilities
{
    using System.Collections;

    internal interface IWrappedCollection : IList, ICollection, IEnumerable
    {
        object UnderlyingCollection { get; }
    }
}
