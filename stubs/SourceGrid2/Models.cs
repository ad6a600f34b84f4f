// Small working replacement for SourceGrid2's visual, behaviour and data models, written from how
// P3Tools uses them; not the original library.
using System;
using System.Drawing;
using System.Globalization;
using SourceLibrary.Windows.Forms;

namespace SourceGrid2.VisualModels
{
	/// <summary>The looks of a header cell; ColumnHeader is the shared template.</summary>
	public class Header
	{
		private Color m_BackColor = SystemColors.Control;
		private Color m_ForeColor = SystemColors.ControlText;

		public static readonly Header ColumnHeader = new Header();

		internal Color BackColor { get { return m_BackColor; } }
		internal Color ForeColor { get { return m_ForeColor; } }

		public object Clone(bool p_ReadOnly)
		{
			return MemberwiseClone();
		}
	}
}

namespace SourceGrid2.BehaviorModels
{
	/// <summary>How a header reacts to clicks; this grid neither sorts nor resizes, so it is only a token.</summary>
	public class ColumnHeader
	{
		public static readonly ColumnHeader NoSortNoResizeHeader = new ColumnHeader();

		private ColumnHeader()
		{
		}
	}
}

namespace SourceGrid2.DataModels
{
	/// <summary>
	/// In-place numeric editing for cells: the text box takes digits and a sign, and the typed
	/// text becomes a value of the given type when it parses and lies within the limits.
	/// </summary>
	public class EditorTextBoxNumeric
	{
		#region Fields
		private Type m_ValueType;
		private NumericCharStyle m_NumericCharStyle = NumericCharStyle.Normal;
		private object m_MinimumValue = null;
		private object m_MaximumValue = null;
		private bool m_AllowNull = true;
		#endregion

		public EditorTextBoxNumeric(Type p_Type)
		{
			m_ValueType = p_Type;
		}

		#region Properties
		public NumericCharStyle NumericCharStyle { get { return m_NumericCharStyle; } set { m_NumericCharStyle = value; } }

		/// <summary>Null means no lower limit.</summary>
		public object MinimumValue { get { return m_MinimumValue; } set { m_MinimumValue = value; } }

		/// <summary>Null means no upper limit.</summary>
		public object MaximumValue { get { return m_MaximumValue; } set { m_MaximumValue = value; } }

		/// <summary>Whether an empty text gives a null value.</summary>
		public bool AllowNull { get { return m_AllowNull; } set { m_AllowNull = value; } }
		#endregion

		#region Editing
		internal bool IsValidChar(char p_Char)
		{
			return char.IsDigit(p_Char) || char.IsControl(p_Char) || p_Char == '-' || p_Char == '+';
		}

		/// <summary>False when the text is not a number of the type, or is out of the limits.</summary>
		internal bool TryParse(string p_Text, out object p_Value)
		{
			p_Value = null;
			string l_Text = p_Text.Trim();
			if (l_Text.Length == 0)
				return m_AllowNull;
			try
			{
				p_Value = Convert.ChangeType(l_Text, m_ValueType, CultureInfo.CurrentCulture);
				decimal l_Number = Convert.ToDecimal(p_Value);
				if (m_MinimumValue != null && l_Number < Convert.ToDecimal(m_MinimumValue))
					return false;
				if (m_MaximumValue != null && l_Number > Convert.ToDecimal(m_MaximumValue))
					return false;
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
		}
		#endregion
	}
}
