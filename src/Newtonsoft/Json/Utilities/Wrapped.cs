/*
 * Internal interfaces for wrappers that present an IList or IDictionary view and expose the
 * underlying object behind it, plus a delegate that calls a method on a target with variable
 * arguments.
 */
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);

	internal interface IWrappedCollection : IList
	{
		object UnderlyingCollection { get; }
	}

	internal interface IWrappedDictionary : IDictionary
	{
		object UnderlyingDictionary { get; }
	}

	internal interface IWrappedList : IList
	{
		object UnderlyingList { get; }
	}
}
