/*
 * A non-generic dictionary that also exposes its underlying dictionary as an object.
 */
namespace Newtonsoft.Json.Utilities
{
    using System.Collections;

    internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
    {
        object UnderlyingDictionary { get; }
    }
}
