// Small working replacement for SourceGrid2's cell panel, written from how P3Tools uses it; not
// the original library. The panel fills the grid beside its scroll bars, draws the cells (fixed
// rows and columns stay put, the rest follows the scroll bars), turns clicks into selection and
// grid events, and hosts the in-place numeric editor.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	public class GridSubPanel : Control
	{
		#region Fields
		private Grid m_Grid;
		private EditBox m_EditBox = null;
		private Cell m_EditCell = null;
		private bool m_DoubleClickPending = false;
		#endregion

		/// <summary>A text box that keeps Enter and Escape for itself instead of the form's buttons.</summary>
		private class EditBox : TextBox
		{
			protected override bool IsInputKey(Keys p_KeyData)
			{
				Keys l_Key = p_KeyData & Keys.KeyCode;
				return l_Key == Keys.Enter || l_Key == Keys.Escape || base.IsInputKey(p_KeyData);
			}
		}

		internal GridSubPanel(Grid p_Grid)
		{
			m_Grid = p_Grid;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
		}

		#region Public
		public Grid Grid { get { return m_Grid; } }

		/// <summary>Turns a point in panel coordinates into the grid's client coordinates.</summary>
		public Point PointPanelToGrid(Point p_Point)
		{
			return new Point(p_Point.X + Left, p_Point.Y + Top);
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics l_G = e.Graphics;
			l_G.Clear(m_Grid.BackColor);
			int[] l_Lefts = m_Grid.Columns.Starts();
			int[] l_Tops = m_Grid.Rows.Starts();
			int l_FixedC = Math.Min(m_Grid.FixedColumns, m_Grid.ColumnsCount);
			int l_FixedR = Math.Min(m_Grid.FixedRows, m_Grid.RowsCount);
			int l_FixedW = l_Lefts[l_FixedC];
			int l_FixedH = l_Tops[l_FixedR];

			// Scrolling cells first, then the fixed bands over them, then the fixed corner.
			PaintArea(l_G, l_Lefts, l_Tops, false, false, new Rectangle(l_FixedW, l_FixedH, Width - l_FixedW, Height - l_FixedH));
			PaintArea(l_G, l_Lefts, l_Tops, true, false, new Rectangle(0, l_FixedH, l_FixedW, Height - l_FixedH));
			PaintArea(l_G, l_Lefts, l_Tops, false, true, new Rectangle(l_FixedW, 0, Width - l_FixedW, l_FixedH));
			PaintArea(l_G, l_Lefts, l_Tops, true, true, new Rectangle(0, 0, l_FixedW, l_FixedH));
		}

		private void PaintArea(Graphics p_G, int[] p_Lefts, int[] p_Tops, bool p_FixedCols, bool p_FixedRows, Rectangle p_Clip)
		{
			if (p_Clip.Width <= 0 || p_Clip.Height <= 0)
				return;
			int l_FixedC = Math.Min(m_Grid.FixedColumns, m_Grid.ColumnsCount);
			int l_FixedR = Math.Min(m_Grid.FixedRows, m_Grid.RowsCount);
			int l_C0 = p_FixedCols ? 0 : l_FixedC;
			int l_C1 = p_FixedCols ? l_FixedC : m_Grid.ColumnsCount;
			int l_R0 = p_FixedRows ? 0 : l_FixedR;
			int l_R1 = p_FixedRows ? l_FixedR : m_Grid.RowsCount;
			int l_Dx = p_FixedCols ? 0 : -m_Grid.ScrollX;
			int l_Dy = p_FixedRows ? 0 : -m_Grid.ScrollY;

			p_G.SetClip(p_Clip);
			// Empty positions show as blank cells.
			Rectangle l_Content = Rectangle.FromLTRB(p_Lefts[l_C0] + l_Dx, p_Tops[l_R0] + l_Dy, p_Lefts[l_C1] + l_Dx, p_Tops[l_R1] + l_Dy);
			p_G.FillRectangle(SystemBrushes.Window, l_Content);
			for (int r = l_R0; r < l_R1; r++)
			{
				for (int c = l_C0; c < l_C1; c++)
				{
					Cell l_Cell = m_Grid[r, c];
					if (l_Cell == null)
						continue;
					int l_LastRow = Math.Min(m_Grid.RowsCount, r + Math.Max(1, l_Cell.RowSpan));
					Rectangle l_Rect = Rectangle.FromLTRB(p_Lefts[c] + l_Dx, p_Tops[r] + l_Dy, p_Lefts[c + 1] + l_Dx, p_Tops[l_LastRow] + l_Dy);
					if (!l_Rect.IntersectsWith(p_Clip))
						continue;
					l_Cell.Draw(p_G, l_Rect, m_Grid.Font);
					if (m_Grid.Selection.Contains(l_Cell))
					{
						using (SolidBrush l_Brush = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
							p_G.FillRectangle(l_Brush, l_Rect);
					}
					if (l_Cell == m_Grid.FocusCell)
					{
						using (Pen l_Pen = new Pen(SystemColors.Highlight, 2))
							p_G.DrawRectangle(l_Pen, l_Rect.X + 1, l_Rect.Y + 1, l_Rect.Width - 3, l_Rect.Height - 3);
					}
				}
			}
			p_G.ResetClip();
		}
		#endregion

		#region Mouse
		/// <summary>
		/// Order: the grid's MouseDown (grid coordinates), then selection and focus with
		/// SelectionChange, then this panel's MouseDown, then the editor for a numeric cell.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			EndEdit(true);
			if (!Focused)
				Focus();
			Point l_GridPoint = PointPanelToGrid(e.Location);
			m_Grid.RaiseMouseDown(new MouseEventArgs(e.Button, e.Clicks, l_GridPoint.X, l_GridPoint.Y, e.Delta));

			Cell l_Cell = null;
			Position l_Pos = m_Grid.PositionAtPoint(l_GridPoint);
			if (!l_Pos.IsEmpty())
				l_Cell = m_Grid[l_Pos.Row, l_Pos.Column];
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
				m_Grid.Selection.Select(l_Cell);
			m_DoubleClickPending = e.Button == MouseButtons.Left && e.Clicks >= 2;

			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left && e.Clicks < 2 && l_Cell != null
				&& l_Cell.Editor != null && l_Cell == m_Grid.FocusCell)
				StartEdit(l_Cell);
		}

		/// <summary>The grid's DoubleClick is raised once the second click's button is up.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_DoubleClickPending)
			{
				m_DoubleClickPending = false;
				m_Grid.RaiseDoubleClick();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			m_Grid.ScrollRows(-e.Delta / 120 * 3 * (m_Grid.Font.Height + 6));
		}
		#endregion

		#region In-place editing
		internal Cell EditCell { get { return m_EditCell; } }

		private void StartEdit(Cell p_Cell)
		{
			m_Grid.ShowCell(p_Cell);
			if (m_EditBox == null)
			{
				m_EditBox = new EditBox();
				m_EditBox.Visible = false;
				m_EditBox.KeyDown += new KeyEventHandler(EditKeyDown);
				m_EditBox.KeyPress += new KeyPressEventHandler(EditKeyPress);
				m_EditBox.LostFocus += new EventHandler(EditLostFocus);
				Controls.Add(m_EditBox);
			}
			m_EditCell = p_Cell;
			m_EditBox.Font = p_Cell.Font ?? m_Grid.Font;
			m_EditBox.Bounds = m_Grid.GetCellRectangle(p_Cell);
			m_EditBox.Text = p_Cell.ToString();
			m_EditBox.Visible = true;
			m_EditBox.Focus();
			m_EditBox.SelectAll();
		}

		/// <summary>With p_Commit a valid number becomes the cell's Value; an invalid one is dropped.</summary>
		internal void EndEdit(bool p_Commit)
		{
			if (m_EditCell == null)
				return;
			Cell l_Cell = m_EditCell;
			m_EditCell = null;
			object l_Value;
			if (p_Commit && l_Cell.Editor.TryParse(m_EditBox.Text, out l_Value))
				l_Cell.Value = l_Value;
			bool l_HadFocus = m_EditBox.Focused;
			m_EditBox.Visible = false;
			if (l_HadFocus)
				Focus();
		}

		private void EditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				EndEdit(e.KeyCode == Keys.Enter);
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		private void EditKeyPress(object sender, KeyPressEventArgs e)
		{
			if (m_EditCell != null && !m_EditCell.Editor.IsValidChar(e.KeyChar))
				e.Handled = true;
		}

		private void EditLostFocus(object sender, EventArgs e)
		{
			EndEdit(true);
		}
		#endregion
	}
}
