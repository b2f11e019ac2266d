/*
 * Stand-in for UnityScript's runtime, part of the Unity engine (not the engine itself): the
 * dynamic Array and the helpers that compiled UnityScript loops call.
 */
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public int length { get { return Count; } }

		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }

		public void Add (object value) { InnerList.Add (value); }

		public int Push (object value)
		{
			InnerList.Add (value);
			return Count;
		}

		public System.Array ToBuiltin (Type type)
		{
			System.Array result = System.Array.CreateInstance (type, Count);
			InnerList.CopyTo (result);
			return result;
		}
	}

	public class UnityRuntimeServices
	{
		// An enumerator that knows its place, so that Update can write back the current item.
		class ListEnumerator : IEnumerator
		{
			internal IList list;
			internal int index = -1;
			public object Current { get { return list[index]; } }
			public bool MoveNext () { return ++index < list.Count; }
			public void Reset () { index = -1; }
		}

		public static IEnumerator GetEnumerator (object obj)
		{
			return obj is IList ? new ListEnumerator { list = (IList)obj } : ((IEnumerable)obj).GetEnumerator ();
		}

		public static void Update (IEnumerator e, object newValue)
		{
			ListEnumerator le = e as ListEnumerator;
			if (le != null) le.list[le.index] = newValue;
		}
	}
}
