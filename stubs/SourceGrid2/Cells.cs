// Small working replacement for SourceGrid2's cells, written from how P3Tools uses them; not the
// original library. A cell draws its text in its own colours and font; a cell already in a grid
// repaints it when its value or looks change.
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid2.Cells
{
	/// <summary>Something a grid position holds and the selection hands out: it draws itself.</summary>
	public interface ICellVirtual
	{
		void Draw(Graphics p_Graphics, Rectangle p_Rect, Font p_DefaultFont);
	}
}

namespace SourceGrid2.Cells.Virtual
{
	/// <summary>The looks of a cell (colours, font) and the plain drawing of its text.</summary>
	public abstract class CellVirtual : ICellVirtual
	{
		#region Fields
		private Color m_BackColor = SystemColors.Window;
		private Color m_ForeColor = SystemColors.WindowText;
		private Font m_Font = null;
		#endregion

		#region Properties
		public Color BackColor
		{
			get { return m_BackColor; }
			set { m_BackColor = value; Changed(); }
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; Changed(); }
		}

		/// <summary>Null uses the grid's font.</summary>
		public Font Font
		{
			get { return m_Font; }
			set { m_Font = value; Changed(); }
		}
		#endregion

		#region Drawing
		/// <summary>Background, a light grid line at the right and bottom, and ToString() at the left.</summary>
		public virtual void Draw(Graphics p_Graphics, Rectangle p_Rect, Font p_DefaultFont)
		{
			using (SolidBrush l_Brush = new SolidBrush(m_BackColor))
				p_Graphics.FillRectangle(l_Brush, p_Rect);
			p_Graphics.DrawLine(Pens.LightGray, p_Rect.Left, p_Rect.Bottom - 1, p_Rect.Right - 1, p_Rect.Bottom - 1);
			p_Graphics.DrawLine(Pens.LightGray, p_Rect.Right - 1, p_Rect.Top, p_Rect.Right - 1, p_Rect.Bottom - 1);
			DrawText(p_Graphics, p_Rect, p_DefaultFont, TextFormatFlags.Left);
		}

		internal void DrawText(Graphics p_Graphics, Rectangle p_Rect, Font p_DefaultFont, TextFormatFlags p_Align)
		{
			Rectangle l_Text = Rectangle.Inflate(p_Rect, -3, -1);
			TextRenderer.DrawText(p_Graphics, ToString(), m_Font ?? p_DefaultFont, l_Text, m_ForeColor,
				p_Align | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
				| TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}

		/// <summary>Size that shows the whole text, with the padding Draw uses.</summary>
		internal Size GetPreferredSize(Font p_DefaultFont)
		{
			Size l_Size = TextRenderer.MeasureText(ToString(), m_Font ?? p_DefaultFont);
			return new Size(l_Size.Width + 10, l_Size.Height + 4);
		}

		internal virtual void Changed()
		{
		}
		#endregion
	}
}

namespace SourceGrid2.Cells.Real
{
	/// <summary>A cell holding a value; with a numeric editor a click edits it in place.</summary>
	public class Cell : SourceGrid2.Cells.Virtual.CellVirtual
	{
		#region Fields
		private object m_Value = null;
		private int m_RowSpan = 1;
		private int m_Row = -1;
		private int m_Column = -1;
		private Grid m_Grid = null;
		private SourceGrid2.DataModels.EditorTextBoxNumeric m_Editor = null;
		#endregion

		public Cell()
		{
		}

		public Cell(object p_Value)
		{
			m_Value = p_Value;
		}

		public Cell(object p_Value, SourceGrid2.DataModels.EditorTextBoxNumeric p_Editor)
		{
			m_Value = p_Value;
			m_Editor = p_Editor;
		}

		#region Properties
		public object Value
		{
			get { return m_Value; }
			set { m_Value = value; Changed(); }
		}

		/// <summary>Rows the cell covers downwards; the positions it covers stay empty.</summary>
		public int RowSpan
		{
			get { return m_RowSpan; }
			set { m_RowSpan = value; Changed(); }
		}

		/// <summary>-1 while the cell is in no grid.</summary>
		public int Row { get { return m_Row; } }

		public int Column { get { return m_Column; } }

		internal Grid Grid { get { return m_Grid; } }

		internal SourceGrid2.DataModels.EditorTextBoxNumeric Editor { get { return m_Editor; } }
		#endregion

		#region Methods
		public override string ToString()
		{
			return m_Value == null ? "" : m_Value.ToString();
		}

		internal void Attach(Grid p_Grid, int p_Row, int p_Column)
		{
			m_Grid = p_Grid;
			m_Row = p_Row;
			m_Column = p_Column;
		}

		internal void Detach()
		{
			m_Grid = null;
			m_Row = -1;
			m_Column = -1;
		}

		internal override void Changed()
		{
			if (m_Grid != null)
				m_Grid.InvalidateCells();
		}
		#endregion
	}

	/// <summary>A raised caption cell in the looks of a Header model.</summary>
	public class ColumnHeader : Cell
	{
		public ColumnHeader(string p_Caption, SourceGrid2.VisualModels.Header p_Model,
			SourceGrid2.BehaviorModels.ColumnHeader p_Behavior) : base(p_Caption)
		{
			BackColor = p_Model.BackColor;
			ForeColor = p_Model.ForeColor;
		}

		public override void Draw(Graphics p_Graphics, Rectangle p_Rect, Font p_DefaultFont)
		{
			using (SolidBrush l_Brush = new SolidBrush(BackColor))
				p_Graphics.FillRectangle(l_Brush, p_Rect);
			ControlPaint.DrawBorder3D(p_Graphics, p_Rect, Border3DStyle.RaisedInner);
			DrawText(p_Graphics, p_Rect, p_DefaultFont, TextFormatFlags.HorizontalCenter);
		}
	}

	/// <summary>A cell drawn as a push button with its caption.</summary>
	public class Button : Cell
	{
		public Button(string p_Caption) : base(p_Caption)
		{
			BackColor = SystemColors.Control;
			ForeColor = SystemColors.ControlText;
		}

		public override void Draw(Graphics p_Graphics, Rectangle p_Rect, Font p_DefaultFont)
		{
			ControlPaint.DrawButton(p_Graphics, p_Rect, ButtonState.Normal);
			DrawText(p_Graphics, p_Rect, p_DefaultFont, TextFormatFlags.HorizontalCenter);
		}
	}
}
