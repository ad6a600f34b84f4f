/*
 * Walks a P3PatternSet by forwarding every call to its InnerHash enumerator, casting keys to int
 * and values to P3Pattern. The order follows the inner enumerator, and a mismatched key or value
 * type throws InvalidCastException.
 */
using System.Collections;

namespace P3Tools.P3
{
	#region P3PatternSetEnumerator

	public class P3PatternSetEnumerator : IDictionaryEnumerator
	{
		internal P3PatternSetEnumerator(P3PatternSet enumerable)
		{
			innerEnumerator = enumerable.InnerHash.GetEnumerator();
		}

		#region IDictionaryEnumerator implementation
		
		public int Key {get {return (int)innerEnumerator.Key;}}
		object IDictionaryEnumerator.Key {get {return Key;}}

		public P3Pattern Value {get {return (P3Pattern)innerEnumerator.Value;}}
		object IDictionaryEnumerator.Value {get {return Value;}}

		public DictionaryEntry Entry {get {return innerEnumerator.Entry;}}
		#endregion

		#region IEnumerator implementation
		public void Reset()
		{
			innerEnumerator.Reset();
		}

		public bool MoveNext()
		{
			return innerEnumerator.MoveNext();
		}
		
		public object Current	{get{return innerEnumerator.Current;}}

		#endregion

		private IDictionaryEnumerator innerEnumerator;
	}
	#endregion
}
