/*
 * Walks a P3PartsPlaylistsSet by forwarding every call to the enumerator of its InnerHash, casting
 * each key to int and each value to P3PartsPlaylists. The order is whatever that inner enumerator
 * yields, and a non-int key or a value of another type throws InvalidCastException.
 */
using System.Collections;

namespace P3Tools.P3
{
	#region P3PartsPlaylistsSetEnumerator

	public class P3PartsPlaylistsSetEnumerator : IDictionaryEnumerator
	{
		internal P3PartsPlaylistsSetEnumerator(P3PartsPlaylistsSet enumerable)
		{
			innerEnumerator = enumerable.InnerHash.GetEnumerator();
		}

		#region IDictionaryEnumerator implementation
		
		public int Key {get {return (int)innerEnumerator.Key;}}
		object IDictionaryEnumerator.Key {get {return Key;}}

		public P3PartsPlaylists Value {get {return (P3PartsPlaylists)innerEnumerator.Value;}}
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
