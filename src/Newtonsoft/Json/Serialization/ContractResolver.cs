/*
 * Declares the interface that resolves a Type to its JsonContract, and a constructor delegate that
 * takes variable arguments and returns object.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Utilities;
using Newtonsoft.Json.ObservableSupport;

namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract(Type type);
	}

	public delegate object ObjectConstructor<T>(params object[] args);
}
