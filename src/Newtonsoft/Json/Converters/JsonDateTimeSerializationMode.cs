/*
 * Four date-time modes with explicit values zero through three.
 */
namespace Newtonsoft.Json.Converters
{
	public enum JsonDateTimeSerializationMode
	{
		Local = 0,
		Utc = 1,
		Unspecified = 2,
		RoundtripKind = 3
	}
}
