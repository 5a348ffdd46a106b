/*
 * Declares internal XML element and declaration node interfaces, plus the enum of date-time
 * serialization modes.
 */
using System;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode(IXmlNode attribute);
		string GetPrefixOfNamespace(string namespaceURI);
	}

	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }
		/// <summary>
		/// Encoding and Standalone can be changed, while Version can only be read.
		/// </summary>
		string Encoding { get; set; }
		string Standalone { get; set; }
	}

	/// <summary>
	/// No member sets a number, so Local is zero, the default value.
	/// </summary>
	public enum JsonDateTimeSerializationMode
	{
		
		Local,
		
		Utc,
		
		Unspecified,
		
		RoundtripKind
	}
}
