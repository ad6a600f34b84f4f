/*
 * Bundles one P3Seq with its grid, track-width slider, three mode radio buttons and selector combo
 * box, so they can be passed around and swapped as one unit. It only holds references: it wires no
 * events and keeps nothing in step between the sequence and the controls.
 */
using System.Windows.Forms;
using SourceGrid2;
using P3Tools.P3;

namespace P3Tools
{
	/// <summary>
	/// Summary description for P3ControlSet.
	/// </summary>
	public class P3ControlSet
	{
		private P3Seq m_P3;
		private Grid m_Grid;
		private System.Windows.Forms.TrackBar m_TrackWidth;
		private System.Windows.Forms.RadioButton m_Mode3x16;
		private System.Windows.Forms.RadioButton m_Mode6x8;
		private System.Windows.Forms.RadioButton m_Mode12x4;
		private System.Windows.Forms.ComboBox m_P3Select;

		
		/// <summary>
		/// Stores the arguments as given, with no null checks, so any property may read back null.
		/// </summary>
		public P3ControlSet(
			P3Seq p_P3, 
			Grid p_Grid, 
			System.Windows.Forms.TrackBar p_TrackWidth, 
			System.Windows.Forms.RadioButton p_Mode3x16, 
			System.Windows.Forms.RadioButton p_Mode6x8, 
			System.Windows.Forms.RadioButton p_Mode12x4,
			ComboBox p_P3Select)
		{
			m_P3 = p_P3;
			m_Grid = p_Grid;
			m_TrackWidth = p_TrackWidth;
			m_Mode3x16 = p_Mode3x16;
			m_Mode6x8 = p_Mode6x8;
			m_Mode12x4 = p_Mode12x4;
			m_P3Select=p_P3Select;
		}

		public P3Seq P3
		{
			set{m_P3 = value;}
			get{return m_P3;}
		}
		public Grid Grid
		{
			set{m_Grid = value;}
			get{return m_Grid;}
		}
		public System.Windows.Forms.TrackBar TrackWidth
		{
			set{m_TrackWidth = value;}
			get{return m_TrackWidth;}
		}
		public System.Windows.Forms.RadioButton Mode3x16
		{
			set{m_Mode3x16 = value;}
			get{return m_Mode3x16;}
		}
		public System.Windows.Forms.RadioButton Mode6x8
		{
			set{m_Mode6x8 = value;}
			get{return m_Mode6x8;}
		}
		public System.Windows.Forms.RadioButton Mode12x4
		{
			set{m_Mode12x4 = value;}
			get{return m_Mode12x4;}
		}
		public ComboBox P3Select
		{
			set{m_P3Select = value;}
			get{return m_P3Select;}
		}
	}
}
