/*
 * Internal interface that exposes the Type of a metadata class.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
	interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}
}
