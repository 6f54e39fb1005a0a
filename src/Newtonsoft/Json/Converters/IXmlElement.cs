/*
 * XML element node that sets attribute nodes and finds namespace prefixes.
 */
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode(IXmlNode attribute);

		string GetPrefixOfNamespace(string namespaceURI);
	}
}
