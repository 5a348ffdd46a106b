/*
 * Provider that returns a Unity Object of type T for a resource path.
 */
using UnityEngine;

namespace ResourceCaches
{
	interface ResourceCache : Provider 
	{
		T GetResource<T> (string resourcePath) where T : Object;
	}
}
