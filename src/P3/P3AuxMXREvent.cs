/*
 * Loads a catalogue of aux events from a tab-separated file in the executable's directory into a
 * process-wide singleton list of read-only P3AuxEvent entries. Each line is split into a hex
 * number, a done marker, a name, a description and a range. Each field is parsed in its own try
 * block, so a missing column falls back to a default instead of losing the line. Only lines marked
 * done, with a name and a number that parses, become entries. The list wraps CollectionBase with
 * typed members and a typed enumerator, and events sort by name.
 */
using System;

namespace P3Tools.P3
{
	/// <summary>
	/// Summary description for P3AuxEvent.
	/// </summary>

	#region P3AuxEvent

	public class P3AuxEvent : IComparable
	{
		private byte m_PAENumber;
		private bool m_Done;
		private string m_Name;
		private string m_Description;
		private string m_Range;

		public P3AuxEvent(byte PAENumber, bool Done, string Name,
			string Description, string Range)
		{
			m_PAENumber = PAENumber;
			m_Done = Done;
			m_Name = Name;
			m_Description = Description;
			m_Range = Range;
		}

		public byte PAENumber
		{
			get {return m_PAENumber;}
		}

		public byte Id
		{
			// Masks off the top bit, so a PAENumber of 0x85 gives Id 0x05, while PAENumber keeps
			// the full byte.
			get {return (byte)(m_PAENumber & 0x7F);}
		}

		public bool Done
		{
			get {return m_Done;}
		}

		public string Name
		{
			get {return m_Name;}
		}

		public string Description
		{
			get {return m_Description;}
		}

		public string Range
		{
			get {return m_Range;}
		}

		public override string ToString()
		{
			return this.Name;
		}

		#region IComparable Members
		public int CompareTo(object pObjectToCompare)
		{
			// Objects of another type sort before this one; passing null throws, because GetType
			// is called on it.
			if(this.GetType() == pObjectToCompare.GetType())
				return this.Name.CompareTo(((P3AuxEvent)pObjectToCompare).Name);
			else
				return -1;
		}
		#endregion
	}
	#endregion

	#region P3AEL
	[Serializable]
	public sealed class P3AuxEventList : System.Collections.CollectionBase
	{
		public static P3AuxEventList Instance { get {return instance;} }
		/// <summary>
		/// Built when the class is first initialised, so the file is read once per process through
		/// the private constructor.
		/// </summary>
		private static P3AuxEventList instance = new P3AuxEventList();

		private P3AuxEventList()
		{
			string t_Tileout = "";
			// Any failure opening or reading the file is swallowed, leaving the list empty or
			// holding only the entries read before the error.
			try
			{
				System.IO.StreamReader t_Reader = new System.IO.StreamReader(P3Tools.Misc.Utilities.GetExeDirectory() + "auxevents.txt");
				while ((t_Tileout = t_Reader.ReadLine()) != null)
				{
					string[] t_Record = t_Tileout.Split('\t');
					int new_PAENumber=0;
					bool   new_Done=false;
					string new_Name="";
					string new_Description="";
					string new_Range="";
					try
					{
						// Accepts the number with or without a 0x prefix, so 0x1A and 1A both give
						// 26; a missing or unparsable field becomes -1, which excludes the line.
						new_PAENumber = int.Parse(t_Record[0].Trim().Replace("0x", ""), System.Globalization.NumberStyles.HexNumber);
					}
					catch
					{
						new_PAENumber = -1;
					}
					try
					{
						// Only x or X in the second column marks an entry as done.
						new_Done = t_Record[1].Trim().ToLower() == "x";
					}
					catch
					{
						new_Done = false;
					}
					try
					{
						new_Name = t_Record[2].Trim();
						// Only the first letter is capitalised; the rest of the name is kept as
						// written.
						if (new_Name != "") new_Name = new_Name.Substring(0,1).ToUpper() + new_Name.Remove(0, 1);
					}
					catch
					{
						new_Name = "";
					}
					try
					{
						new_Description = t_Record[3].Trim();
						if (new_Description != "")
						{
							new_Description =	new_Description.Substring(0,1).ToUpper() +
												new_Description.Remove(0, 1);
							new_Description = new_Description.Replace("&", "and");
							new_Description = new_Description.Replace("  "," ");
							// A full stop is appended and a doubled stop then collapsed, so "sets
							// level." and "sets level" both end as "Sets level.".
							new_Description = new_Description.Trim() + ".";
							new_Description = new_Description.Replace("..", ".");
						}
					}
					catch
					{
						new_Description = "";
					}
					try
					{
						new_Range = t_Record[4].Trim();
						if (new_Range != "")
						{
							new_Range = 	new_Range.Substring(0,1).ToUpper() +
											new_Range.Remove(0, 1);
							// Parentheses are stripped, so "(0-127)" becomes "0-127".
							new_Range = new_Range.Replace("(", "");
							new_Range = new_Range.Replace(")", "");
							new_Range = new_Range.Replace("&", "and");
							new_Range = new_Range.Replace("  "," ");
							new_Range = new_Range.Trim();
						}
					}
					catch
					{
						new_Range = "";
					}
					//einfüllen
					if (new_Done && (new_Name != "") && (new_PAENumber != -1)) Add(new P3AuxEvent((byte)new_PAENumber,new_Done,new_Name,new_Description,new_Range));
				}
				t_Reader.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// These public constructors copy elements from the source in order and do not read the
		/// file.
		/// </summary>
		public P3AuxEventList(P3AuxEventList val)
		{
			this.AddRange(val);
		}

		public P3AuxEventList(P3AuxEvent[] val)
		{
			this.AddRange(val);
		}

		public P3AuxEvent this[int index]
		{
			get {return (P3AuxEvent)List[index];}
			set {List[index] = value;}
		}

		public int Add(P3AuxEvent val)
		{
			return List.Add(val);
		}

		public void AddRange(P3AuxEvent[] val)
		{
			for (int i = 0; i < val.Length; i++)
				this.Add(val[i]);
		}

		public void AddRange(P3AuxEventList val)
		{
			for (int i = 0; i < val.Count; i++)
				this.Add(val[i]);
		}

		public bool Contains(P3AuxEvent val)
		{
			return List.Contains(val);
		}

		public void CopyTo(P3AuxEvent[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(P3AuxEvent val)
		{
			return List.IndexOf(val);
		}

		public void Insert(int index, P3AuxEvent val)
		{
			List.Insert(index, val);
		}

		/// <summary>
		/// Hides the base GetEnumerator, so foreach over this list yields typed P3AuxEvent items.
		/// </summary>
		public new P3AuxEventEnumerator GetEnumerator()
		{
			return new P3AuxEventEnumerator(this);
		}

		public void Remove(P3AuxEvent val)
		{
			List.Remove(val);
		}

		public class P3AuxEventEnumerator: System.Collections.IEnumerator
		{
			private System.Collections.IEnumerable       temp;
			System.Collections.IEnumerator baseEnumerator;

			public P3AuxEventEnumerator(P3AuxEventList mappings)
			{
				// Going through the IEnumerable interface reaches CollectionBase's own enumerator;
				// calling mappings.GetEnumerator() directly would pick the hiding method and
				// recurse without end.
				this.temp = (System.Collections.IEnumerable)(mappings);
				this.baseEnumerator = temp.GetEnumerator();
			}

			public P3AuxEvent Current
			{
				get {return (P3AuxEvent)(baseEnumerator.Current);}
			}

			object System.Collections.IEnumerator.Current
			{
				get {return baseEnumerator.Current;}
			}

			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}
		}
	}
	#endregion
}
