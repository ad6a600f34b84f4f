// Small working replacement for SourceGrid2's selection, written from how P3Tools uses it; not
// the original library. A click selects one cell (or its whole row in Row mode) and focuses it.
using System;
using System.Collections.Generic;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	public class SelectionChangeEventArgs : EventArgs
	{
	}

	/// <summary>The sender is the grid's Selection.</summary>
	public delegate void SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e);

	/// <summary>The selected cells at the moment GetCells was called.</summary>
	public class CellVirtualCollection
	{
		private List<ICellVirtual> m_Cells;

		internal CellVirtualCollection(List<ICellVirtual> p_Cells)
		{
			m_Cells = p_Cells;
		}

		public int Count { get { return m_Cells.Count; } }

		public ICellVirtual this[int p_Index] { get { return m_Cells[p_Index]; } }
	}

	public class Selection
	{
		#region Fields
		private Grid m_Grid;
		private List<Cell> m_Cells = new List<Cell>();
		private Cell m_Focus = null;
		private bool m_EnableMultiSelection = true;
		private GridSelectionMode m_SelectionMode = GridSelectionMode.Cell;
		#endregion

		public event SelectionChangeEventHandler SelectionChange;

		internal Selection(Grid p_Grid)
		{
			m_Grid = p_Grid;
		}

		#region Properties
		public Grid Grid { get { return m_Grid; } }

		/// <summary>Stored only: a click always selects a single cell or row.</summary>
		public bool EnableMultiSelection { get { return m_EnableMultiSelection; } set { m_EnableMultiSelection = value; } }

		public GridSelectionMode SelectionMode { get { return m_SelectionMode; } set { m_SelectionMode = value; } }

		/// <summary>Rows holding a selected cell that is still in the grid, top first.</summary>
		public RowInfo[] SelectedRows
		{
			get
			{
				List<RowInfo> l_Rows = new List<RowInfo>();
				foreach (Cell l_Cell in m_Cells)
				{
					if (l_Cell.Grid != m_Grid)
						continue;
					RowInfo l_Row = m_Grid.Rows[l_Cell.Row];
					if (!l_Rows.Contains(l_Row))
						l_Rows.Add(l_Row);
				}
				l_Rows.Sort(delegate(RowInfo a, RowInfo b) { return a.Index.CompareTo(b.Index); });
				return l_Rows.ToArray();
			}
		}

		internal Cell Focus
		{
			get { return (m_Focus != null && m_Focus.Grid == m_Grid) ? m_Focus : null; }
		}
		#endregion

		#region Methods
		/// <summary>Selected cells that are still in the grid.</summary>
		public CellVirtualCollection GetCells()
		{
			List<ICellVirtual> l_Cells = new List<ICellVirtual>();
			foreach (Cell l_Cell in m_Cells)
				if (l_Cell.Grid == m_Grid)
					l_Cells.Add(l_Cell);
			return new CellVirtualCollection(l_Cells);
		}

		/// <summary>Deselects everything and drops the focus cell, then raises SelectionChange.</summary>
		public void Clear()
		{
			m_Cells.Clear();
			m_Focus = null;
			OnSelectionChange();
		}

		internal bool Contains(Cell p_Cell)
		{
			return m_Cells.Contains(p_Cell);
		}

		/// <summary>Focuses the cell (null for an empty position) and selects it or its row.</summary>
		internal void Select(Cell p_Cell)
		{
			m_Cells.Clear();
			m_Focus = p_Cell;
			if (p_Cell != null)
			{
				if (m_SelectionMode == GridSelectionMode.Row)
				{
					foreach (Cell l_Cell in m_Grid.Rows[p_Cell.Row].CellArray)
						if (l_Cell != null)
							m_Cells.Add(l_Cell);
				}
				else
					m_Cells.Add(p_Cell);
			}
			OnSelectionChange();
		}

		private void OnSelectionChange()
		{
			m_Grid.InvalidateCells();
			if (SelectionChange != null)
				SelectionChange(this, new SelectionChangeEventArgs());
		}
		#endregion
	}
}
