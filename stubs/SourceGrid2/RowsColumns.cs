// Small working replacement for SourceGrid2's rows and columns, written from how P3Tools uses
// them; not the original library. A RowInfo holds its row's cells; a ColumnInfo its width.
using System;
using System.Collections;
using System.Collections.Generic;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	#region Rows
	public class RowInfo
	{
		private Grid m_Grid;
		private int m_Index;
		private int m_Height;
		private Cell[] m_Cells;

		internal RowInfo(Grid p_Grid, int p_Index, int p_Columns)
		{
			m_Grid = p_Grid;
			m_Index = p_Index;
			m_Height = p_Grid.Font.Height + 6;
			m_Cells = new Cell[p_Columns];
		}

		public int Index { get { return m_Index; } }

		public int Height
		{
			get { return m_Height; }
			set { m_Height = Math.Max(0, value); m_Grid.SizesChanged(); }
		}

		/// <summary>The row's cells by column; null where a position is empty.</summary>
		public Cell[] Cells { get { return (Cell[])m_Cells.Clone(); } }

		internal Cell[] CellArray { get { return m_Cells; } }

		internal void SetIndex(int p_Index)
		{
			m_Index = p_Index;
			foreach (Cell l_Cell in m_Cells)
				if (l_Cell != null)
					l_Cell.Attach(m_Grid, p_Index, l_Cell.Column);
		}

		/// <summary>Cells past the new count leave the grid; 0 empties the row before it is taken out.</summary>
		internal void SetColumns(int p_Columns)
		{
			for (int c = p_Columns; c < m_Cells.Length; c++)
				if (m_Cells[c] != null)
					m_Cells[c].Detach();
			Array.Resize(ref m_Cells, p_Columns);
		}

		internal void AutoSize()
		{
			int l_Height = m_Grid.AutoSizeMinHeight;
			foreach (Cell l_Cell in m_Cells)
				if (l_Cell != null && l_Cell.RowSpan <= 1)
					l_Height = Math.Max(l_Height, l_Cell.GetPreferredSize(m_Grid.Font).Height);
			m_Height = l_Height;
		}
	}

	public class RowInfoCollection : IEnumerable<RowInfo>
	{
		private Grid m_Grid;
		private List<RowInfo> m_Rows = new List<RowInfo>();

		internal RowInfoCollection(Grid p_Grid)
		{
			m_Grid = p_Grid;
		}

		public int Count { get { return m_Rows.Count; } }

		internal RowInfo this[int p_Index] { get { return m_Rows[p_Index]; } }

		/// <summary>Takes the row and its cells out; the rows below move up.</summary>
		public void Remove(int p_Index)
		{
			m_Grid.ScrollablePanel.EndEdit(false);
			m_Rows[p_Index].SetColumns(0);
			m_Rows.RemoveAt(p_Index);
			for (int i = p_Index; i < m_Rows.Count; i++)
				m_Rows[i].SetIndex(i);
			m_Grid.SizesChanged();
		}

		public IEnumerator<RowInfo> GetEnumerator()
		{
			return m_Rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Rows.GetEnumerator();
		}

		internal void SetCount(int p_Rows, int p_Columns)
		{
			while (m_Rows.Count > p_Rows)
			{
				m_Rows[m_Rows.Count - 1].SetColumns(0);
				m_Rows.RemoveAt(m_Rows.Count - 1);
			}
			foreach (RowInfo l_Row in m_Rows)
				l_Row.SetColumns(p_Columns);
			while (m_Rows.Count < p_Rows)
				m_Rows.Add(new RowInfo(m_Grid, m_Rows.Count, p_Columns));
		}

		/// <summary>Top of each row from the first row, plus the total height at the end.</summary>
		internal int[] Starts()
		{
			int[] l_Starts = new int[m_Rows.Count + 1];
			for (int i = 0; i < m_Rows.Count; i++)
				l_Starts[i + 1] = l_Starts[i] + m_Rows[i].Height;
			return l_Starts;
		}

		internal int Start(int p_Index)
		{
			int l_Top = 0;
			for (int i = 0; i < p_Index && i < m_Rows.Count; i++)
				l_Top += m_Rows[i].Height;
			return l_Top;
		}

		internal int Total { get { return Start(m_Rows.Count); } }

		internal void AutoSize()
		{
			foreach (RowInfo l_Row in m_Rows)
				l_Row.AutoSize();
		}

		internal void Stretch(int p_Height)
		{
			int l_Extra = p_Height - Total;
			if (l_Extra <= 0 || m_Rows.Count == 0)
				return;
			for (int i = 0; i < m_Rows.Count; i++)
				m_Rows[i].Height += l_Extra / m_Rows.Count + (i == m_Rows.Count - 1 ? l_Extra % m_Rows.Count : 0);
		}
	}
	#endregion

	#region Columns
	public class ColumnInfo
	{
		private Grid m_Grid;
		private int m_Index;
		private int m_Width = 50;
		private AutoSizeMode m_AutoSizeMode = AutoSizeMode.EnableAutoSize;

		internal ColumnInfo(Grid p_Grid, int p_Index)
		{
			m_Grid = p_Grid;
			m_Index = p_Index;
		}

		public int Index { get { return m_Index; } }

		public int Width
		{
			get { return m_Width; }
			set { m_Width = Math.Max(0, value); m_Grid.SizesChanged(); }
		}

		public AutoSizeMode AutoSizeMode { get { return m_AutoSizeMode; } set { m_AutoSizeMode = value; } }

		/// <summary>Widens the column to its widest cell text; with p_MakeSmaller it may also narrow.</summary>
		public void AutoSize(bool p_MakeSmaller)
		{
			int l_Width = m_Grid.AutoSizeMinWidth;
			foreach (RowInfo l_Row in m_Grid.Rows)
			{
				Cell l_Cell = l_Row.CellArray[m_Index];
				if (l_Cell != null)
					l_Width = Math.Max(l_Width, l_Cell.GetPreferredSize(m_Grid.Font).Width);
			}
			if (p_MakeSmaller || l_Width > m_Width)
				Width = l_Width;
		}
	}

	public class ColumnInfoCollection : IEnumerable<ColumnInfo>
	{
		private Grid m_Grid;
		private List<ColumnInfo> m_Columns = new List<ColumnInfo>();

		internal ColumnInfoCollection(Grid p_Grid)
		{
			m_Grid = p_Grid;
		}

		public int Count { get { return m_Columns.Count; } }

		public ColumnInfo this[int p_Index] { get { return m_Columns[p_Index]; } }

		/// <summary>Auto-sizes every column whose AutoSizeMode has EnableAutoSize.</summary>
		public void AutoSize(bool p_MakeSmaller)
		{
			foreach (ColumnInfo l_Column in m_Columns)
				if ((l_Column.AutoSizeMode & AutoSizeMode.EnableAutoSize) != 0)
					l_Column.AutoSize(p_MakeSmaller);
		}

		public IEnumerator<ColumnInfo> GetEnumerator()
		{
			return m_Columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Columns.GetEnumerator();
		}

		internal void SetCount(int p_Columns)
		{
			if (m_Columns.Count > p_Columns)
				m_Columns.RemoveRange(p_Columns, m_Columns.Count - p_Columns);
			while (m_Columns.Count < p_Columns)
				m_Columns.Add(new ColumnInfo(m_Grid, m_Columns.Count));
		}

		internal int[] Starts()
		{
			int[] l_Starts = new int[m_Columns.Count + 1];
			for (int i = 0; i < m_Columns.Count; i++)
				l_Starts[i + 1] = l_Starts[i] + m_Columns[i].Width;
			return l_Starts;
		}

		internal int Start(int p_Index)
		{
			int l_Left = 0;
			for (int i = 0; i < p_Index && i < m_Columns.Count; i++)
				l_Left += m_Columns[i].Width;
			return l_Left;
		}

		internal int Total { get { return Start(m_Columns.Count); } }

		internal void Stretch(int p_Width)
		{
			int l_Extra = p_Width - Total;
			if (l_Extra <= 0 || m_Columns.Count == 0)
				return;
			for (int i = 0; i < m_Columns.Count; i++)
				m_Columns[i].Width += l_Extra / m_Columns.Count + (i == m_Columns.Count - 1 ? l_Extra % m_Columns.Count : 0);
		}
	}
	#endregion
}
