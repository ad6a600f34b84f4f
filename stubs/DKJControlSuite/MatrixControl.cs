// Small working replacement for DKJControlSuite's MatrixControl, written from how P3Tools uses it;
// not the original library. An LCD of Rows x Columns characters: lit text in OnColor on BkColor,
// unlit character cells in OffColor.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DKJControlSuite
{
	public class MatrixControl : Control
	{
		#region fields
		private int m_Rows = 2;
		private int m_Columns = 16;
		private char[][] m_Chars;
		private Color m_BkColor = Color.Black;
		private Color m_OnColor = Color.Yellow;
		private Color m_OffColor = Color.DimGray;
		#endregion

		public MatrixControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			Resize();
		}

		#region properties
		public int Rows
		{
			get { return m_Rows; }
			set { m_Rows = value; Resize(); }
		}

		public int Columns
		{
			get { return m_Columns; }
			set { m_Columns = value; Resize(); }
		}

		public Color BkColor
		{
			get { return m_BkColor; }
			set { m_BkColor = value; Invalidate(); }
		}

		public Color OnColor
		{
			get { return m_OnColor; }
			set { m_OnColor = value; Invalidate(); }
		}

		public Color OffColor
		{
			get { return m_OffColor; }
			set { m_OffColor = value; Invalidate(); }
		}

		/// <summary>
		/// What the LCD shows, one line a row. Setting it clears the LCD and writes the text
		/// from the top left, running on to the next rows.
		/// </summary>
		public override string Text
		{
			get
			{
				string[] lines = new string[m_Rows];
				for (int row = 0; row < m_Rows; row++)
					lines[row] = new string(m_Chars[row]);
				return string.Join("\n", lines);
			}
			set
			{
				Clear();
				string text = value == null ? "" : value;
				for (int row = 0; row < m_Rows && row * m_Columns < text.Length; row++)
					WriteText(0, row, text.Substring(row * m_Columns));
			}
		}
		#endregion

		#region methods
		public void Clear()
		{
			foreach (char[] line in m_Chars)
				for (int col = 0; col < line.Length; col++)
					line[col] = ' ';
			Invalidate();
		}

		/// <summary>
		/// Writes the text into the row from the column on, over what is shown; what passes the
		/// last column is not shown.
		/// </summary>
		public void WriteText(int p_Column, int p_Row, string p_Text)
		{
			if (p_Row < 0 || p_Row >= m_Rows || p_Text == null)
				return;
			for (int idx = 0; idx < p_Text.Length && p_Column + idx < m_Columns; idx++)
				if (p_Column + idx >= 0)
					m_Chars[p_Row][p_Column + idx] = p_Text[idx];
			Invalidate();
		}

		private new void Resize()
		{
			m_Chars = new char[m_Rows][];
			for (int row = 0; row < m_Rows; row++)
				m_Chars[row] = new string(' ', m_Columns).ToCharArray();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs p_Args)
		{
			Graphics g = p_Args.Graphics;
			g.Clear(m_BkColor);
			float cellWidth = (float)Width / m_Columns;
			float cellHeight = (float)Height / m_Rows;
			using (Font font = new Font(FontFamily.GenericMonospace, cellHeight * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
			using (Brush off = new SolidBrush(m_OffColor))
			using (Brush on = new SolidBrush(m_OnColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				for (int row = 0; row < m_Rows; row++)
					for (int col = 0; col < m_Columns; col++)
					{
						RectangleF cell = new RectangleF(col * cellWidth + 1, row * cellHeight + 1, cellWidth - 2, cellHeight - 2);
						g.FillRectangle(off, cell);
						if (m_Chars[row][col] != ' ')
							g.DrawString(m_Chars[row][col].ToString(), font, on, cell, format);
					}
			}
		}
		#endregion
	}
}
