/*
 * Two parameterless factory delegates: the internal generic Creator<T> and the public D1, which
 * returns object.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();

	public delegate object D1();
}
