/*
 * A grid cell tied to one P3BasicItem. Refresh copies the item's Label into the cell's Value, so
 * P3Item must be set first.
 */
using SourceGrid2;
using SourceGrid2.Cells;


namespace P3Tools.P3
{
	/// <summary>
	/// Description of P3VisualItem.
	/// </summary>
	public class P3VisualItem : SourceGrid2.Cells.Real.Cell
	{
		private P3BasicItem m_P3Item = null;


		public P3VisualItem()
		{
		}

        public P3BasicItem P3Item
        {
            get { return m_P3Item; }
            set { m_P3Item = value; }
        }

		public virtual void Refresh() {
			Value = P3Item.Label;
		}
	}
	
}
