/*
 * Generic parameterless factory delegate returning a T, internal to its assembly.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();
}
