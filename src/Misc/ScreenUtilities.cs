/*
 * Keeps pairs of an arbitrary value and its display text, so that list controls can show the text
 * while code looks up entries by either half. ItemPlusDescriptionList builds on CollectionBase and
 * adds typed indexing, bulk adds, a typed enumerator and two linear searches that return the first
 * match or null. ItemPlusDescription holds one pair, and its ToString returns only the
 * description, so that text is what a list control shows.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace P3Tools.Misc
{
    [Serializable()]
    public class ItemPlusDescriptionList : System.Collections.CollectionBase
    {
        public ItemPlusDescriptionList(){}
        public ItemPlusDescriptionList(ItemPlusDescriptionList val){ AddRange(val);}
        public ItemPlusDescriptionList(ItemPlusDescription[] val){ AddRange(val);}
        /// <summary>
        /// Each string is paired with its position as a boxed int, so ("C", "D") becomes (0, "C")
        /// and (1, "D").
        /// </summary>
        public ItemPlusDescriptionList(params string[] stringList)
        {
            for(int idx=0; idx<stringList.Length; idx++)
                Add(idx, stringList[idx]);
        }
    
        /// <summary>
        /// Matches on exact runtime type plus equal hash code rather than Equals, so a boxed int 3
        /// finds a stored int 3 but a long 3 does not. The argument and every stored Item examined
        /// must be non-null, since GetType is called on each.
        /// </summary>
        public ItemPlusDescription FindByItem(object item)
        {
            foreach (ItemPlusDescription phrase in this.List)
                if (phrase.Item.GetType() == item.GetType() && phrase.Item.GetHashCode() == item.GetHashCode())
                    return phrase;

            return null;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, and the first match in list order wins.
        /// </summary>
        public ItemPlusDescription FindByDescription(string description)
        {
            foreach (ItemPlusDescription phrase in this.List)
                if (phrase.Description == description)
                    return phrase;

            return null;
        }

        public ItemPlusDescription this[int index]
        {
            get{	return ( ItemPlusDescription ) List[index];}
            set{	List[index] = value;}		
        }

        public int Add(ItemPlusDescription val){	return List.Add( val );}
        /// <summary>
        /// Returns the zero-based index the new pair was stored at.
        /// </summary>
        public int Add(Object item, string description){	return this.List.Add(new ItemPlusDescription(item, description));}

        public void AddRange(ItemPlusDescription[] val)
        {
            for (int i = 0; i < val.Length; i++)
                this.Add(val[i]);
        }

        public void AddRange(ItemPlusDescriptionList val)
        {
            for (int i = 0; i < val.Count; i++)
                this.Add(val[i]);
        }

        public bool Contains(ItemPlusDescription val){ return this.List.Contains(val);}
        public void CopyTo(ItemPlusDescription[] array, int index){	List.CopyTo (array, index);}
        public int IndexOf(ItemPlusDescription val){ return List.IndexOf(val);}
        public void Insert(int index, ItemPlusDescription val){ List.Insert(index, val);}
        /// <summary>
        /// Returning the typed enumerator lets foreach loops over this list see ItemPlusDescription
        /// values without casting.
        /// </summary>
        public ItemPlusDescriptionEnumerator GetEnumerator(){ return new ItemPlusDescriptionEnumerator( this );}
        public void Remove(ItemPlusDescription val){ List.Remove(val);}

        public class ItemPlusDescriptionEnumerator : IEnumerator
        {
            private IEnumerator baseEnumerator;
            private IEnumerable temp;
            public ItemPlusDescriptionEnumerator(ItemPlusDescriptionList mappings)
            {
                // Calling through IEnumerable reaches the base collection's enumerator rather than
                // the typed GetEnumerator declared above.
                this.temp = (IEnumerable)(mappings);
                this.baseEnumerator = temp.GetEnumerator();
            }
            public ItemPlusDescription Current{	get{ return ((ItemPlusDescription)(this.baseEnumerator.Current));}}
            object IEnumerator.Current{	get{	return baseEnumerator.Current;}}
            public bool MoveNext(){	return baseEnumerator.MoveNext();}
            public void Reset(){	baseEnumerator.Reset();}
        }
    }

    public class ItemPlusDescription
    {
        private string mDescription = "";
        private object mItem = null;

        public ItemPlusDescription(object item, string description)
        {
            this.mItem = item;
            this.mDescription = description;
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public object Item
        {
            get { return mItem; }
            set { mItem = value; }
        }

        /// <summary>
        /// List and combo controls show an object's ToString, so only the description appears
        /// there.
        /// </summary>
        public override string ToString()
        {
            return mDescription;
        }
    }
}
