/*
 * Reads drum kits once from drumkits.txt beside the executable and exposes them through one shared
 * instance, with both kits and drums sorted by name. The form uses Instance and LargestKitCount to
 * size and fill its grid.
 */
using System;
using System.Collections;
using System.IO;
using P3Tools.Misc;

namespace P3Tools.DrumSelection
{
	[Serializable()]
	public sealed class DrumSet : System.Collections.CollectionBase
	{
		/// <summary>
		/// Built on first use of the type, so the file is read once.
		/// </summary>
		private static DrumSet instance = new DrumSet();

		public static DrumSet Instance
		{
			get
			{
				return instance;
			}
		}

		private DrumSet()
		{
			string line = "";

			DrumKit k = null;
	
			try
			{
				StreamReader sr = new StreamReader(Utilities.GetExeDirectory() + "drumkits.txt");

				// A line counts only if it has exactly one '=' and a non-empty right side. 'Kit =
				// Rock' starts a kit, and '36 = Kick' adds note 36 on channel 0 to the current
				// kit.
				while ((line = sr.ReadLine()) != null)
				{
					string[] bits = line.Split('=');
					string leftSide = "";
					string rightSide = "";

					if (bits.Length == 2)
					{
						leftSide = bits[0].Trim();
						rightSide = bits[1].Trim();

						if (rightSide != "")
						{
							if (leftSide.ToLower() == "kit")
							{
								// The previous kit is complete at this point, so it is sorted
								// before the next one begins. The last kit is sorted after the
								// loop.
								if (k != null)
									k.Sort();
								k = new DrumKit(rightSide);
								this.Add(k);
							}
							else 
							{
								// A left side that is not a number from 0 to 255 throws from
								// byte.Parse. A drum line before any kit line throws on the null
								// kit. Either way, that line is dropped.
								try
								{
									byte note = byte.Parse(leftSide);
									k.Add(new DrumDefinition(rightSide, note, 0));
								}
								catch
								{
								}
							}
						}
					}
				}
				if (k != null)
					k.Sort();
				sr.Close();
			}
			catch
			{
			}
			finally
			{
				// Runs even when the file is missing or unreadable, so an empty or partial set is
				// still ordered by kit name.
				this.Sort();
			}
		}

		/// <summary>
		/// Type-specific indexer property
		/// </summary>
		public DrumKit this[int index] 
		{
			get { return (DrumKit)List[index]; }
			set { List[index] = value; }
		}

		public int Add(DrumKit val) 
		{ 
			return List.Add(val); 
		}

		public void AddRange(DrumKit[] val) 
		{
			for (int i = 0; (i < val.Length); i++)
			{this.Add(val[i]);}
		}

		public void AddRange(DrumSet val) 
		{
			for (int i = 0; (i < val.Count); i++)
			{this.Add(val[i]);}
		}

		public bool Contains(DrumKit val) 
		{ 
			return List.Contains(val); 
		}

		public void CopyTo(DrumKit[] array, int index) 
		{ 
			((ICollection)List).CopyTo(array,index); 
		}

		public int IndexOf(DrumKit val) 
		{ 
			return List.IndexOf(val); 
		}

		public void Insert(int index, DrumKit val) 
		{ 
			List.Insert(index,val); 
		}

		public DrumKitEnumerator GetEnumerator() 
		{ 
			return new DrumKitEnumerator(this); 
		}

		public void Remove(DrumKit val) 
		{ 
			List.Remove(val); 
		}

		public void Sort()
		{
			this.InnerList.Sort();
		}

		public int LargestKitCount
		{
			get
			{
				int result = 0;

				foreach (DrumKit k in this)
					if (k.Count > result)
						result = k.Count;

				return result;
			}
		}

		public class DrumKitEnumerator : IEnumerator 
		{
			private IEnumerator baseEnumerator;
			private IEnumerable temp;

			public DrumKitEnumerator(DrumSet mappings) 
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public DrumKit Current 
			{
				get {return (DrumKit)(this.baseEnumerator.Current);}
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
