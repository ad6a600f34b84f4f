/*
 * Keeps a set of named P3 definitions, each pairing a name with a MIDI input and a MIDI output
 * device index, in one shared dictionary keyed by name. P3DefList wraps a Hashtable and exposes
 * typed members that forward to it. Its explicit IDictionary members cast their object arguments
 * and forward to the typed members. ReadDefinitions and WriteDefinitions move the whole set to and
 * from appSettings keys in the executable's config file: a NumOfP3s count, then P3Name, P3In and
 * P3Out keys numbered from 0. P3DefListEnumerator walks the same inner Hashtable, so entries come
 * out in hash order, not the order they were added.
 */
using System;
using System.Collections;
using P3Tools.Misc;

namespace P3Tools.P3
{
	/// <summary>
	/// Summary description for P3Def.
	/// </summary>
	public class P3Def
	{
		string m_Name="";
		/// <summary>
		/// The -1 defaults never last, because the only constructor overwrites all three fields.
		/// </summary>
		int m_InDevice=-1;
		int m_OutDevice=-1;

		/// <summary>
		/// The device values are positions in the MIDI input and output device lists, as filled
		/// into the combo boxes of the define dialog.
		/// </summary>
		public P3Def(string p_Name, int p_InDevice, int p_OutDevice)
		{
			m_Name = p_Name;
			m_InDevice = p_InDevice;
			m_OutDevice = p_OutDevice;
		}
	
		public string Name
		{
			get{return m_Name;}
		}

		public int InDevice
		{
			get{return m_InDevice;}
		}
		
		public int OutDevice
		{
			get{return m_OutDevice;}
		}
		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Every constructor is private, so Instance, Clone and Synchronized are the only ways to get a
	/// P3DefList from outside the class.
	/// </summary>
	public class P3DefList : IDictionary, ICollection, IEnumerable, ICloneable
	{
		#region Singleton
		/// <summary>
		/// Created once when the type initializes. All callers of Instance share and change this
		/// one dictionary.
		/// </summary>
		private static P3DefList instance = new P3DefList();
		public static P3DefList Instance { get { return instance; } }
		#endregion

		#region Constructors
		private P3DefList()
		{
			innerHash = new Hashtable();
		}
		private P3DefList(P3DefList original)
		{
			innerHash = new Hashtable(original.innerHash);
		}
	
		private P3DefList(IDictionary dictionary)
		{
			innerHash = new Hashtable(dictionary);
		}

		private P3DefList(int capacity)
		{
			innerHash = new Hashtable(capacity);
		}

		private P3DefList(IDictionary dictionary, float loadFactor)
		{
			innerHash = new Hashtable(dictionary, loadFactor);
		}

		private P3DefList(IHashCodeProvider codeProvider, IComparer comparer)
		{
			innerHash = new Hashtable(codeProvider, comparer);
		}
		private P3DefList(int capacity, int loadFactor)
		{
			innerHash = new Hashtable(capacity, loadFactor);
		}

		private P3DefList(IDictionary dictionary, IHashCodeProvider codeProvider, IComparer comparer)
		{
			innerHash = new Hashtable(dictionary, codeProvider, comparer);
		}

		private P3DefList(int capacity, IHashCodeProvider codeProvider, IComparer comparer)
		{
			innerHash = new Hashtable(capacity, codeProvider, comparer);
		}

		private P3DefList(IDictionary dictionary, float loadFactor, IHashCodeProvider codeProvider, IComparer comparer)
		{
			innerHash = new Hashtable(dictionary, loadFactor, codeProvider, comparer);
		}

		private P3DefList(int capacity, float loadFactor, IHashCodeProvider codeProvider, IComparer comparer)
		{
			innerHash = new Hashtable(capacity, loadFactor, codeProvider, comparer);
		}
		#endregion

		#region Enumerator
		public P3DefListEnumerator GetEnumerator()
		{
			return new P3DefListEnumerator(this);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return new P3DefListEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Remove
		public void Remove(string key)
		{
			innerHash.Remove(key);
		}

		/// <summary>
		/// A non-string key throws InvalidCastException here rather than being treated as absent.
		/// The other explicit IDictionary members cast the same way.
		/// </summary>
		void IDictionary.Remove(Object key)
		{
			Remove((string)key);
		}
		#endregion

		#region Contains

		public bool Contains(string key)
		{
			return innerHash.Contains(key);
		}

		bool IDictionary.Contains(Object key)
		{
			return Contains((string)key);
		}
		#endregion

		#region Clear
		public void Clear()
		{
			innerHash.Clear();
		}
		#endregion

		#region Add
		/// <summary>
		/// Hashtable.Add throws ArgumentException when the name is already present. Keys compare
		/// case-sensitively with the default comparer, so "Main" and "main" are two entries.
		/// </summary>
		public void Add (string key, P3Def value)
		{
			innerHash.Add(key, value);
		}
		void IDictionary.Add(Object key, Object value)
		{
			Add((string)key, (P3Def)value);
		}
		#endregion

		#region IDictionary Members

		public bool IsReadOnly
		{
			get
			{
				return innerHash.IsReadOnly;
			}
		}
		#endregion

		#region Indexer

		/// <summary>
		/// Getting an absent name returns null instead of throwing. Setting adds the entry, or
		/// replaces an existing one without the duplicate check that Add makes.
		/// </summary>
		public P3Def this[string key]
		{
			get
			{
				return (P3Def)innerHash[key];
			}
			set
			{
				innerHash[key] = value;
			}
		}

		Object IDictionary.this[Object key]
		{
			get
			{
				return this[(string)key];
			}
			set
			{
				this[(string)key] = (P3Def)value;
			}
		}
		#endregion

		#region IDictionary Keys/Values Properties

		public System.Collections.ICollection Values
		{
			get
			{
				return innerHash.Values;
			}
		}
		public System.Collections.ICollection Keys
		{
			get
			{
				return innerHash.Keys;
			}
		}

		#endregion

		#region IDictionary Fixed-size Property
		public bool IsFixedSize
		{
			get
			{
				return innerHash.IsFixedSize;
			}
		}
		#endregion

		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			innerHash.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get
			{
				return innerHash.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return innerHash.Count;
			}
		}

		public object SyncRoot
		{
			get
			{
				return innerHash.SyncRoot;
			}
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Shallow copy: the clone gets its own Hashtable but shares the same P3Def objects. P3Def
		/// has only getters, so neither list can change a shared entry.
		/// </summary>
		public P3DefList Clone()
		{
			P3DefList clone = new P3DefList();
			clone.innerHash = (Hashtable)innerHash.Clone();
			return clone;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		public bool ContainsKey(string key)
		{
			return innerHash.ContainsKey(key);
		}

		public bool ContainsValue(P3Def value)
		{
			return innerHash.ContainsValue(value);
		}

		/// <summary>
		/// The result wraps nonSync's own Hashtable in a synchronized wrapper, so changes made
		/// through either list are seen by both.
		/// </summary>
		public static P3DefList Synchronized(P3DefList nonSync)
		{
			P3DefList synchronized = new P3DefList();
			synchronized.innerHash = Hashtable.Synchronized(nonSync.innerHash);
			return synchronized;
		}

		internal Hashtable InnerHash {get{return innerHash;}}

		protected Hashtable innerHash;

		#region Define file read/write
		public void ReadDefinitions()
		{
			// Clearing first makes a reread replace the set instead of merging into it.
			Clear();

			ConfigFileAccess cfa = new ConfigFileAccess("exe");

			int ctr = 0;
			try
			{
				// A missing or unreadable count falls back to zero, which leaves the list empty.
				ctr	 = (int)cfa.GetValue(cfa.NodeTagKey("appSettings","add","NumOfP3s"), 0, typeof(int));
			}
			catch
			{
				ctr = 0;
			}
			for (int i = 0;i < ctr;i++)
			{
				try
				{				
					string ItemName = string.Format("P3Name{0}", i);
					string InName = string.Format("P3In{0}", i);
					string OutName = string.Format("P3Out{0}", i);
					string Name = 		(string)cfa.GetValue(cfa.NodeTagKey("appSettings", "add",ItemName),"");
					int InDevice = 	((int)cfa.GetValue(cfa.NodeTagKey("appSettings", "add",InName),0, typeof(int)));
					int OutDevice = ((int)cfa.GetValue(cfa.NodeTagKey("appSettings", "add",OutName),0,typeof(int)));
				
					// Any failure in this entry is swallowed and the entry is skipped, including
					// Add rejecting a name that was already read. Count can therefore end below
					// NumOfP3s.
					Add (Name, new P3Def(Name,InDevice, OutDevice));
				}
				catch
				{
				}

			}

		}

		/// <summary>
		/// False when the count or any entry could not be written to the config file.
		/// </summary>
		public bool WriteDefinitions()
		{
			ConfigFileAccess cfa = new ConfigFileAccess("exe");
			// Starts false so that a failed count write keeps the result false; each &= below can
			// only keep the value or clear it.
			bool written = false;

			try
			{
				written = cfa.SetValue(cfa.NodeTagKey("appSettings", "add","NumOfP3s"), Count.ToString());
			} 
			catch
			{
			}

			int ctr=0;
			// Entries are numbered in Hashtable order, so the numbering can differ from the order
			// in which names were added. Numbered keys at or above Count from a larger set stay in
			// the file, but ReadDefinitions stops at NumOfP3s and never reads them.
			foreach (P3Def p3d in Values)
			{
				try
				{
					string ItemName = string.Format("P3Name{0}",ctr);
					string InName = string.Format("P3In{0}",ctr);
					string OutName = string.Format("P3Out{0}",ctr);
					written &= cfa.SetValue(cfa.NodeTagKey("appSettings", "add",ItemName), (string)p3d.Name);
					written &= cfa.SetValue(cfa.NodeTagKey("appSettings", "add",InName), p3d.InDevice.ToString());
					written &= cfa.SetValue(cfa.NodeTagKey("appSettings", "add",OutName), p3d.OutDevice.ToString());
				}
				catch
				{
					written = false;
				}
				ctr++;
			}
			return written;
		}
		#endregion
	}
	#region P3DefListEnumerator
	/// <summary>
	/// Typed enumerator over the inner Hashtable. Like any Hashtable enumerator, MoveNext throws
	/// InvalidOperationException after the list has been changed, so callers must not add or remove
	/// entries while iterating.
	/// </summary>
	public class P3DefListEnumerator : IDictionaryEnumerator
	{
		internal P3DefListEnumerator(P3DefList enumerable)
		{
			innerEnumerator = enumerable.InnerHash.GetEnumerator();
		}
		#region IDictionaryEnumerator Members
		public string Key {get {return (string)innerEnumerator.Key;}}
		Object IDictionaryEnumerator.Key {get{return Key;}}
		public P3Def Value {get{return (P3Def)innerEnumerator.Value;}}
		Object IDictionaryEnumerator.Value {get{return Value;}}
		#endregion

		#region DictionaryEntry Members
		public DictionaryEntry Entry {get{return innerEnumerator.Entry;}}
		#endregion

		#region IEnumerator Members

		public void Reset()
		{
			innerEnumerator.Reset();
		}

		public bool MoveNext()
		{
			return innerEnumerator.MoveNext();
		}

		/// <summary>
		/// Current is the boxed DictionaryEntry from the Hashtable, not a P3Def; use Value for the
		/// typed entry.
		/// </summary>
		public object Current
		{
			get
			{
				return innerEnumerator.Current;
			}
		}
		#endregion

		IDictionaryEnumerator innerEnumerator;
	}
	#endregion
}
