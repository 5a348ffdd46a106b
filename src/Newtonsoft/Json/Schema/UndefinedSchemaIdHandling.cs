/*
 * Three options for undefined schema ids: none, the type name, or the assembly-qualified name.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Schema
{
	public enum UndefinedSchemaIdHandling
	{
		
		None = 0,
		
		UseTypeName = 1,
		
		UseAssemblyQualifiedName = 2
	}
}
