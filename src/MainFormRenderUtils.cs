/*
 * Fills the main form's grid from the device model held in a P3ControlSet. SetRowTitles writes
 * bank labels into column 0. RenderBankPartPlaylists and RenderTrackPatterns place each item's
 * visual cell into a row, starting at a given column, and return the next free column, so calls
 * can be chained across a row. Cell colours come from the static BackColor fields, picked by bank
 * and track parity through SelectColor, so those fields must be set before rendering.
 * SetCurrentMode copies the model's bank mode onto three check controls.
 */
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using P3Tools.P3;


namespace P3Tools
{
	/// <summary>
	/// Zeichnen von Zeilen in der Datagrid von der Mainform
	/// </summary>
	public class MainFormRenderUtils
	{
		#region definitions
		public static Color BackColor1;
		public static Color BackColor2;
		public static Color BackColor3;
		public static Color BackColor4;
		public static Color BackColor5;
		public static Color BackColor6;
		public static Color BackColor7;
		public static Color BackColor8;
		public static int   ItemWidth;
		#endregion

		private MainFormRenderUtils()
		{
		}

		public static void SetRowTitles(P3ControlSet p_P3CtrlSet)
		{
			// Row 0 is left for headers; titles start at row 1 and advance one row per track, or
			// one row per bank in compressed view.
			int l_Row = 1;
			for (int l_Bank = 0; l_Bank < p_P3CtrlSet.P3.NumOfUserBanks; l_Bank++)
				if (!Consts.Instance.CompressedView)
				{
					for (int l_Track = 0; l_Track < p_P3CtrlSet.P3.NumOfUserTracks; l_Track++)
					{
						// Any exception from the name or BPM lookup or from the grid write is
						// swallowed, and the finally still advances the row, so one failing bank
						// cannot shift the titles of the banks after it.
						try
						{
							p_P3CtrlSet.Grid[l_Row,0].Value = string.Format("{0}, T{1}   [{2}]"	,p_P3CtrlSet.P3.GetBankFTS().GetVisualBankName(l_Bank)
														,(l_Track+1)
														,p_P3CtrlSet.P3.GetBankFTS().GetBankBPM(l_Bank));
						}
						catch
						{
						}
						finally
						{
							l_Row++;
						}
					}
				}
				else
				{
					try
					{
						p_P3CtrlSet.Grid[l_Row,0].Value = string.Format("{0}   [{1}]"	,p_P3CtrlSet.P3.GetBankFTS().GetVisualBankName(l_Bank)
							,p_P3CtrlSet.P3.GetBankFTS().GetBankBPM(l_Bank));
					}
					catch
					{
					}
					finally
					{
						l_Row++;
					}
				}
			p_P3CtrlSet.Grid.Columns[0].AutoSize(true);
		}

		public static int RenderBankPartPlaylists(P3ControlSet p_P3CtrlSet, bool CompressedMode, int Bank, int Track, int Row, int StartColumn)
		{
			int l_Col = StartColumn;
			for (int Part = 0; Part < 8; Part++)
			{
				// In expanded view only a bank's first track row gets the playlist cells, and each
				// spans all of that bank's track rows; other tracks still advance the column so
				// the pattern columns line up.
				if (CompressedMode || (Track == 0))
				{
					P3PartsPlaylists pl = p_P3CtrlSet.P3.GetUserPartsPlayList(Bank, Part);
					P3VisualItem vi = pl.VisualItem;
					// Track 0 is passed, so even banks get BackColor5 and odd banks get
					// BackColor7; BackColor6 is never chosen here.
					vi.BackColor = SelectColor(Bank, 0, BackColor5, BackColor6, BackColor7, BackColor7);
					vi.Refresh();
					if (!CompressedMode)
						vi.RowSpan = p_P3CtrlSet.P3.NumOfUserTracks;
					else
						vi.RowSpan = 1;
					p_P3CtrlSet.Grid[Row,l_Col] = vi;
				}
				l_Col++;
			}
			// Always StartColumn plus 8, whether or not cells were placed; for example, 1 gives 9.
			return l_Col;
		}

		public static int RenderTrackPatterns(P3ControlSet p_P3CtrlSet, int Bank, int Track, int Row, int StartColumn)
		{
			int l_Col = StartColumn;
			for (int l_PatternCount = 0; l_PatternCount < p_P3CtrlSet.P3.NumOfUserPatternsPerTrack; l_PatternCount++)
			{
				// The pattern's own VisualItem is put into the grid and recoloured, so the cell
				// shows that same item object.
				P3Pattern p3Pat = p_P3CtrlSet.P3.SetPatternUserValues(Bank, Track, l_PatternCount);
				P3VisualItem vi = p3Pat.VisualItem;
				vi.BackColor = SelectColor(Bank, Track, BackColor1, BackColor2, BackColor3, BackColor4);
				vi.Refresh();
				p_P3CtrlSet.Grid[Row,l_Col] = vi;
				l_Col++;
			}
			return l_Col;
		}

		/// <summary>
		/// Checkerboard choice where bank parity picks the colour pair and track parity picks
		/// within it; for example, bank 3 and track 2 give p_Color3.
		/// </summary>
		private static Color SelectColor(int p_Bank, int p_Track, Color p_Color1, Color p_Color2, Color p_Color3, Color p_Color4)
		{
			if ((p_Bank % 2) == 0)
			{
				if ((p_Track % 2) == 0)
					return p_Color1;
				else								
					return p_Color2;
			}
			else
			{
				if ((p_Track % 2) == 0)
					return p_Color3;
				else								
					return p_Color4;
			}
		}

		public static void SetCurrentMode(P3ControlSet p_P3CtrlSet)
		{
			// Exactly one of the three items ends up checked; a mode not listed here leaves all
			// checks as they were.
			switch (p_P3CtrlSet.P3.BankMode)
			{
				case P3Config.BankMode.Mode3x16:
					p_P3CtrlSet.Mode6x8.Checked = false;
					p_P3CtrlSet.Mode12x4.Checked = false;
					p_P3CtrlSet.Mode3x16.Checked = true;
					break;
				case P3Config.BankMode.Mode6x8:
					p_P3CtrlSet.Mode3x16.Checked = false;
					p_P3CtrlSet.Mode12x4.Checked = false;
					p_P3CtrlSet.Mode6x8.Checked = true;
					break;
				case P3Config.BankMode.Mode12x4:
					p_P3CtrlSet.Mode6x8.Checked = false;
					p_P3CtrlSet.Mode3x16.Checked = false;
					p_P3CtrlSet.Mode12x4.Checked = true;
					break;
			}
		}
	}
}
