/*
 * Exposes a System.Type named MetadataClassType, internal to its assembly.
 */
namespace Newtonsoft.Json.Serialization
{
    internal interface IMetadataTypeAttribute
    {
        System.Type MetadataClassType { get; }
    }
}
