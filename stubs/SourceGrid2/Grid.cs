// Small working replacement for the SourceGrid2 grid control, written from how P3Tools uses it;
// not the original library. The Grid holds cells by row and column, keeps fixed rows and columns
// in place while the rest scrolls, and draws and hit-tests through its GridSubPanel.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	#region Enums
	/// <summary>Menu the grid would add on its own; P3Tools only turns it off.</summary>
	public enum ContextMenuStyle
	{
		None = 0
	}

	/// <summary>Keys the grid handles itself; stored only.</summary>
	public enum GridSpecialKeys
	{
		Default = 0
	}

	/// <summary>A click selects the cell, or every cell of its row.</summary>
	public enum GridSelectionMode
	{
		Cell,
		Row
	}

	/// <summary>Columns with EnableAutoSize (the default) are measured by the auto-size calls.</summary>
	[Flags]
	public enum AutoSizeMode
	{
		None = 0,
		EnableAutoSize = 1
	}
	#endregion

	/// <summary>A row and column in the grid; empty when the point hit no cell position.</summary>
	public struct Position
	{
		private int m_Row;
		private int m_Column;

		internal static readonly Position Empty = new Position(-1, -1);

		public Position(int p_Row, int p_Column)
		{
			m_Row = p_Row;
			m_Column = p_Column;
		}

		public int Row { get { return m_Row; } }
		public int Column { get { return m_Column; } }

		public bool IsEmpty()
		{
			return m_Row < 0 || m_Column < 0;
		}
	}

	public class Grid : UserControl
	{
		#region Fields
		private RowInfoCollection m_Rows;
		private ColumnInfoCollection m_Columns;
		private Selection m_Selection;
		private GridSubPanel m_Panel;
		private HScrollBar m_HScroll;
		private VScrollBar m_VScroll;
		private int m_FixedRows = 0;
		private int m_FixedColumns = 0;
		private int m_AutoSizeMinHeight = 10;
		private int m_AutoSizeMinWidth = 10;
		private bool m_AutoStretchColumnsToFitWidth = false;
		private bool m_AutoStretchRowsToFitHeight = false;
		private bool m_CustomSort = false;
		private bool m_GridToolTipActive = true;
		private ContextMenuStyle m_ContextMenuStyle = ContextMenuStyle.None;
		private GridSpecialKeys m_SpecialKeys = GridSpecialKeys.Default;
		private bool m_InLayout = false;
		#endregion

		public Grid()
		{
			m_Rows = new RowInfoCollection(this);
			m_Columns = new ColumnInfoCollection(this);
			m_Selection = new Selection(this);
			m_Panel = new GridSubPanel(this);
			m_HScroll = new HScrollBar();
			m_VScroll = new VScrollBar();
			m_HScroll.Visible = false;
			m_VScroll.Visible = false;
			m_HScroll.SmallChange = 20;
			m_VScroll.SmallChange = 20;
			m_HScroll.ValueChanged += new EventHandler(ScrollValueChanged);
			m_VScroll.ValueChanged += new EventHandler(ScrollValueChanged);
			Controls.Add(m_Panel);
			Controls.Add(m_HScroll);
			Controls.Add(m_VScroll);
		}

		#region Designer properties
		public int AutoSizeMinHeight { get { return m_AutoSizeMinHeight; } set { m_AutoSizeMinHeight = value; } }

		public int AutoSizeMinWidth { get { return m_AutoSizeMinWidth; } set { m_AutoSizeMinWidth = value; } }

		/// <summary>AutoSize() widens the columns to fill the grid's width.</summary>
		public bool AutoStretchColumnsToFitWidth { get { return m_AutoStretchColumnsToFitWidth; } set { m_AutoStretchColumnsToFitWidth = value; } }

		/// <summary>AutoSize() heightens the rows to fill the grid's height.</summary>
		public bool AutoStretchRowsToFitHeight { get { return m_AutoStretchRowsToFitHeight; } set { m_AutoStretchRowsToFitHeight = value; } }

		/// <summary>Stored only; this grid never sorts.</summary>
		public bool CustomSort { get { return m_CustomSort; } set { m_CustomSort = value; } }

		/// <summary>Stored only; this grid shows no tool tips.</summary>
		public bool GridToolTipActive { get { return m_GridToolTipActive; } set { m_GridToolTipActive = value; } }

		public ContextMenuStyle ContextMenuStyle { get { return m_ContextMenuStyle; } set { m_ContextMenuStyle = value; } }

		public GridSpecialKeys SpecialKeys { get { return m_SpecialKeys; } set { m_SpecialKeys = value; } }
		#endregion

		#region Cells and dimensions
		public RowInfoCollection Rows { get { return m_Rows; } }
		public ColumnInfoCollection Columns { get { return m_Columns; } }
		public Selection Selection { get { return m_Selection; } }
		public GridSubPanel ScrollablePanel { get { return m_Panel; } }

		public int RowsCount
		{
			get { return m_Rows.Count; }
			set { Redim(value, m_Columns.Count); }
		}

		public int ColumnsCount
		{
			get { return m_Columns.Count; }
			set { Redim(m_Rows.Count, value); }
		}

		public int FixedRows
		{
			get { return m_FixedRows; }
			set { m_FixedRows = value; SizesChanged(); }
		}

		public int FixedColumns
		{
			get { return m_FixedColumns; }
			set { m_FixedColumns = value; SizesChanged(); }
		}

		/// <summary>The cell last clicked, or null; a cell taken out of the grid is no longer the focus.</summary>
		public Cell FocusCell
		{
			get { return m_Selection.Focus; }
		}

		/// <summary>Cells inside the new size stay where they are; the others leave the grid.</summary>
		public void Redim(int p_Rows, int p_Columns)
		{
			m_Panel.EndEdit(false);
			m_Columns.SetCount(p_Columns);
			m_Rows.SetCount(p_Rows, p_Columns);
			SizesChanged();
		}

		/// <summary>
		/// Setting a cell gives it its row, column and owner; a cell already elsewhere in this
		/// grid leaves its old place. Null empties the position.
		/// </summary>
		public Cell this[int p_Row, int p_Column]
		{
			get { return m_Rows[p_Row].CellArray[p_Column]; }
			set
			{
				Cell[] l_Cells = m_Rows[p_Row].CellArray;
				if (l_Cells[p_Column] == value)
					return;
				if (l_Cells[p_Column] != null)
					l_Cells[p_Column].Detach();
				if (value != null)
				{
					if (value.Grid != null)
						value.Grid.RemoveCell(value.Row, value.Column);
					value.Attach(this, p_Row, p_Column);
				}
				l_Cells[p_Column] = value;
				InvalidateCells();
			}
		}

		public void RemoveCell(int p_Row, int p_Column)
		{
			if (m_Panel.EditCell != null && m_Panel.EditCell == this[p_Row, p_Column])
				m_Panel.EndEdit(false);
			this[p_Row, p_Column] = null;
		}
		#endregion

		#region Auto size
		/// <summary>
		/// Fits the auto-size columns and all rows to their text, then stretches them to fill the
		/// grid when AutoStretchColumnsToFitWidth / AutoStretchRowsToFitHeight are set. Hides
		/// Control.AutoSize.
		/// </summary>
		public new void AutoSize()
		{
			m_Columns.AutoSize(true);
			m_Rows.AutoSize();
			int l_BarW = SystemInformation.VerticalScrollBarWidth;
			int l_BarH = SystemInformation.HorizontalScrollBarHeight;
			if (m_AutoStretchColumnsToFitWidth)
				m_Columns.Stretch(ClientSize.Width - (m_Rows.Total > ClientSize.Height ? l_BarW : 0));
			if (m_AutoStretchRowsToFitHeight)
				m_Rows.Stretch(ClientSize.Height - (m_Columns.Total > ClientSize.Width ? l_BarH : 0));
			SizesChanged();
		}
		#endregion

		#region Hit testing and visibility
		/// <summary>
		/// Takes a point in the grid's client coordinates (as from PointToClient or
		/// ScrollablePanel.PointPanelToGrid). A point on a row covered by a cell's RowSpan gives
		/// that cell's position.
		/// </summary>
		public Position PositionAtPoint(Point p_Point)
		{
			int l_X = p_Point.X - m_Panel.Left;
			int l_Y = p_Point.Y - m_Panel.Top;
			if (l_X < 0 || l_Y < 0 || l_X >= m_Panel.Width || l_Y >= m_Panel.Height)
				return Position.Empty;

			int l_Column = IndexAt(m_Columns.Starts(), m_FixedColumns, ScrollX, l_X);
			int l_Row = IndexAt(m_Rows.Starts(), m_FixedRows, ScrollY, l_Y);
			if (l_Column < 0 || l_Row < 0)
				return Position.Empty;

			if (this[l_Row, l_Column] == null)
			{
				for (int r = l_Row - 1; r >= 0; r--)
				{
					Cell l_Cell = this[r, l_Column];
					if (l_Cell != null)
					{
						if (r + l_Cell.RowSpan > l_Row)
							return new Position(r, l_Column);
						break;
					}
				}
			}
			return new Position(l_Row, l_Column);
		}

		/// <summary>True when the whole cell shows; fixed cells, null and cells of other grids count as visible.</summary>
		public bool IsCellVisible(Cell p_Cell)
		{
			if (p_Cell == null || p_Cell.Grid != this)
				return true;
			Rectangle l_Rect = GetCellRectangle(p_Cell);
			int l_FixedW = m_Columns.Start(m_FixedColumns);
			int l_FixedH = m_Rows.Start(m_FixedRows);
			bool l_XOk = p_Cell.Column < m_FixedColumns || (l_Rect.Left >= l_FixedW && l_Rect.Right <= m_Panel.Width);
			bool l_YOk = p_Cell.Row < m_FixedRows || (l_Rect.Top >= l_FixedH && l_Rect.Bottom <= m_Panel.Height);
			return l_XOk && l_YOk;
		}

		/// <summary>Scrolls the least needed to bring the cell into view.</summary>
		public void ShowCell(Cell p_Cell)
		{
			if (p_Cell == null || p_Cell.Grid != this)
				return;
			if (p_Cell.Column >= m_FixedColumns)
			{
				int l_FixedW = m_Columns.Start(m_FixedColumns);
				ScrollInto(m_HScroll, ScrollX, m_Columns.Start(p_Cell.Column) - l_FixedW, m_Columns[p_Cell.Column].Width, m_Panel.Width - l_FixedW);
			}
			if (p_Cell.Row >= m_FixedRows)
			{
				int l_FixedH = m_Rows.Start(m_FixedRows);
				ScrollInto(m_VScroll, ScrollY, m_Rows.Start(p_Cell.Row) - l_FixedH, GetCellRectangle(p_Cell).Height, m_Panel.Height - l_FixedH);
			}
		}

		/// <summary>Scrolls the bar the least needed to show p_Size from p_Start (scrolled coordinates) in a view of p_View.</summary>
		private void ScrollInto(ScrollBar p_Bar, int p_Scroll, int p_Start, int p_Size, int p_View)
		{
			if (p_Start < p_Scroll)
				SetScroll(p_Bar, p_Start);
			else if (p_Start + p_Size > p_Scroll + p_View)
				SetScroll(p_Bar, p_Start + p_Size - p_View);
		}

		/// <summary>Index of the row or column under a panel coordinate, or -1.</summary>
		private static int IndexAt(int[] p_Starts, int p_Fixed, int p_Scroll, int p_Coord)
		{
			int l_Count = p_Starts.Length - 1;
			int l_Fixed = Math.Min(p_Fixed, l_Count);
			int l_From = 0;
			int l_To = l_Fixed;
			if (p_Coord >= p_Starts[l_Fixed])
			{
				p_Coord += p_Scroll;
				l_From = l_Fixed;
				l_To = l_Count;
			}
			for (int i = l_From; i < l_To; i++)
				if (p_Coord >= p_Starts[i] && p_Coord < p_Starts[i + 1])
					return i;
			return -1;
		}
		#endregion

		#region Internal helpers for the panel, cells, rows and columns
		internal int ScrollX { get { return m_HScroll.Visible ? m_HScroll.Value : 0; } }
		internal int ScrollY { get { return m_VScroll.Visible ? m_VScroll.Value : 0; } }

		/// <summary>The cell's rectangle in panel coordinates, over its RowSpan.</summary>
		internal Rectangle GetCellRectangle(Cell p_Cell)
		{
			int l_Row = p_Cell.Row;
			int l_Column = p_Cell.Column;
			int l_LastRow = Math.Min(m_Rows.Count, l_Row + Math.Max(1, p_Cell.RowSpan));
			int l_X = m_Columns.Start(l_Column) - (l_Column >= m_FixedColumns ? ScrollX : 0);
			int l_Y = m_Rows.Start(l_Row) - (l_Row >= m_FixedRows ? ScrollY : 0);
			return new Rectangle(l_X, l_Y, m_Columns[l_Column].Width, m_Rows.Start(l_LastRow) - m_Rows.Start(l_Row));
		}

		internal void InvalidateCells()
		{
			m_Panel.Invalidate();
		}

		/// <summary>Row or column sizes or counts changed: scroll bars and panel follow.</summary>
		internal void SizesChanged()
		{
			UpdateScrollBars();
			m_Panel.Invalidate();
		}

		internal void RaiseMouseDown(MouseEventArgs p_Args)
		{
			OnMouseDown(p_Args);
		}

		internal void RaiseDoubleClick()
		{
			OnDoubleClick(EventArgs.Empty);
		}

		internal void ScrollRows(int p_Delta)
		{
			if (m_VScroll.Visible)
				SetScroll(m_VScroll, m_VScroll.Value + p_Delta);
		}
		#endregion

		#region Layout and scrolling
		protected override void OnLayout(LayoutEventArgs p_Args)
		{
			base.OnLayout(p_Args);
			UpdateScrollBars();
		}

		protected override void OnResize(EventArgs p_Args)
		{
			base.OnResize(p_Args);
			UpdateScrollBars();
		}

		/// <summary>Shows a scroll bar for each direction the cells outgrow, and lays out the panel beside them.</summary>
		private void UpdateScrollBars()
		{
			if (m_InLayout)
				return;
			m_InLayout = true;
			try
			{
				Size l_Client = ClientSize;
				int l_TotalW = m_Columns.Total;
				int l_TotalH = m_Rows.Total;
				int l_BarW = SystemInformation.VerticalScrollBarWidth;
				int l_BarH = SystemInformation.HorizontalScrollBarHeight;
				bool l_NeedH = l_TotalW > l_Client.Width;
				bool l_NeedV = l_TotalH > l_Client.Height;
				if (l_NeedH && !l_NeedV)
					l_NeedV = l_TotalH > l_Client.Height - l_BarH;
				if (l_NeedV && !l_NeedH)
					l_NeedH = l_TotalW > l_Client.Width - l_BarW;
				int l_W = Math.Max(0, l_Client.Width - (l_NeedV ? l_BarW : 0));
				int l_H = Math.Max(0, l_Client.Height - (l_NeedH ? l_BarH : 0));
				m_Panel.SetBounds(0, 0, l_W, l_H);

				int l_FixedW = m_Columns.Start(m_FixedColumns);
				int l_FixedH = m_Rows.Start(m_FixedRows);
				SetupBar(m_HScroll, l_NeedH, new Rectangle(0, l_H, l_W, l_BarH), l_TotalW - l_FixedW, l_W - l_FixedW);
				SetupBar(m_VScroll, l_NeedV, new Rectangle(l_W, 0, l_BarW, l_H), l_TotalH - l_FixedH, l_H - l_FixedH);
			}
			finally
			{
				m_InLayout = false;
			}
		}

		private static void SetupBar(ScrollBar p_Bar, bool p_Need, Rectangle p_Bounds, int p_Content, int p_View)
		{
			if (!p_Need)
			{
				p_Bar.Value = 0;
				p_Bar.Visible = false;
				return;
			}
			int l_MaxValue = Math.Max(0, p_Content - p_View);
			if (p_Bar.Value > l_MaxValue)
				p_Bar.Value = l_MaxValue;
			p_Bar.Minimum = 0;
			p_Bar.Maximum = Math.Max(0, p_Content - 1);
			p_Bar.LargeChange = Math.Max(1, p_View);
			p_Bar.Bounds = p_Bounds;
			p_Bar.Visible = true;
		}

		private void SetScroll(ScrollBar p_Bar, int p_Value)
		{
			if (!p_Bar.Visible)
				return;
			int l_MaxValue = Math.Max(0, p_Bar.Maximum - p_Bar.LargeChange + 1);
			p_Bar.Value = Math.Max(0, Math.Min(l_MaxValue, p_Value));
		}

		private void ScrollValueChanged(object sender, EventArgs e)
		{
			m_Panel.EndEdit(true);
			m_Panel.Invalidate();
		}
		#endregion
	}
}
