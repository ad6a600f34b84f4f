/*
 * Keeps a typed list of DrumDefinition items under a kit name, built on CollectionBase so each
 * member forwards to its inner list. Kits compare by name with case kept, which lets a containing
 * list sort them. Sort orders the drums by their own name comparison. The nested enumerator wraps
 * the base enumerator so foreach yields DrumDefinition values without casts.
 */
using System;
using System.Collections;

namespace P3Tools.DrumSelection
{
	[Serializable()]
	public class DrumKit : System.Collections.CollectionBase, IComparable
	{
		private string mName = "";

		public DrumKit(string name)
		{
			mName = name;
		}

		public DrumKit(DrumKit val) 
		{ 
			this.AddRange(val); 
		}

		public DrumKit(DrumDefinition[] val) 
		{ 
			this.AddRange(val); 
		}

		/// <summary>
		/// Type-specific indexer property
		/// </summary>
		public DrumDefinition this[int index] 
		{
			get { return (DrumDefinition)List[index]; }
			set { List[index] = value; }
		}

		public int Add(DrumDefinition val) 
		{ 
			return List.Add(val); 
		}

		public void AddRange(DrumDefinition[] val) 
		{
			// A null array throws before anything is added. Entries are appended in order, and
			// duplicates are kept.
			for (int i = 0; (i < val.Length); i++)
			{this.Add(val[i]);}
		}

		public void AddRange(DrumKit val) 
		{
			for (int i = 0; (i < val.Count); i++)
			{this.Add(val[i]);}
		}

		public bool Contains(DrumDefinition val) 
		{ 
			return List.Contains(val); 
		}

		public void CopyTo(DrumDefinition[] array, int index) 
		{ 
			((ICollection)List).CopyTo(array,index); 
		}

		public int IndexOf(DrumDefinition val) 
		{ 
			return List.IndexOf(val); 
		}

		public void Insert(int index, DrumDefinition val) 
		{ 
			List.Insert(index,val); 
		}

		public DrumDefinitionEnumerator GetEnumerator() 
		{ 
			return new DrumDefinitionEnumerator(this); 
		}

		public void Remove(DrumDefinition val) 
		{ 
			List.Remove(val); 
		}

		public string Name	{get {return mName;}}

		public override string ToString()
		{
			return mName;
		}

		/// <exclude/>
		public virtual int CompareTo(object value)
		{
			// Null or another type returns 1, placing this kit after it. Unlike DrumDefinition,
			// the name comparison here is case-sensitive.
			int result = 1;
			if ((value != null) && (value.GetType() == this.GetType()))
				result = this.mName.CompareTo(((DrumKit)value).Name);
			return result;
		}

		/// <exclude/>
		public virtual void Sort()
		{
			// ArrayList.Sort calls each DrumDefinition's CompareTo, so the drums end up in
			// case-insensitive name order.
			this.InnerList.Sort();
		}

		public class DrumDefinitionEnumerator : IEnumerator 
		{
			private IEnumerator baseEnumerator;
			private IEnumerable temp;

			/// <summary>
			/// Holding the kit as IEnumerable makes GetEnumerator resolve to CollectionBase's
			/// version rather than the typed one, so it does not recurse back into this class.
			/// </summary>
			public DrumDefinitionEnumerator(DrumKit mappings) 
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public DrumDefinition Current 
			{
				get {return (DrumDefinition)(this.baseEnumerator.Current);}
			}

			object IEnumerator.Current 
			{
				get {return this.baseEnumerator.Current;}
			}

			public bool MoveNext() 
			{
				return this.baseEnumerator.MoveNext();
			}

			public void Reset() 
			{
				this.baseEnumerator.Reset();
			}
		}
	}
}
