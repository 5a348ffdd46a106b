#if !(SILVERLIGHT || WINDOWS_PHONE || PORTABLE)
using System.Xml.Schema;

namespace Newtonsoft.Json.Schema
{
	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
#endif
