// Small working replacement for DKJControlSuite's Led control, written from how P3Tools uses it;
// not the original library. A round lamp drawn in ColorOn when Active and in ColorOff when not.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DKJControlSuite
{
	public class Led : Control
	{
		#region fields
		private bool m_Active = false;
		private Color m_ColorOn = Color.Lime;
		private Color m_ColorOff = Color.DarkGreen;
		#endregion

		public Led()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region properties
		/// <summary>
		/// May be set from any thread: the repaint is handed to the control's own thread.
		/// </summary>
		public bool Active
		{
			get { return m_Active; }
			set
			{
				m_Active = value;
				Repaint();
			}
		}

		public Color ColorOn
		{
			get { return m_ColorOn; }
			set { m_ColorOn = value; Repaint(); }
		}

		public Color ColorOff
		{
			get { return m_ColorOff; }
			set { m_ColorOff = value; Repaint(); }
		}
		#endregion

		private void Repaint()
		{
			if (!IsHandleCreated || IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(Invalidate));
			else
				Invalidate();
		}

		protected override void OnPaint(PaintEventArgs p_Args)
		{
			p_Args.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle bounds = new Rectangle(1, 1, Width - 3, Height - 3);
			using (Brush brush = new SolidBrush(m_Active ? m_ColorOn : m_ColorOff))
				p_Args.Graphics.FillEllipse(brush, bounds);
			p_Args.Graphics.DrawEllipse(Pens.Black, bounds);
		}
	}
}
