/*
 * A non-generic list that also exposes its underlying list as an object.
 */
namespace Newtonsoft.Json.Utilities
{
    using System.Collections;

    internal interface IWrappedList : IList, ICollection, IEnumerable
    {
        object UnderlyingList { get; }
    }
}
