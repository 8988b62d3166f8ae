/*
 * A flat button that draws its own one-pixel border according to mouse state, with an optional
 * tooltip and an option to make one image color transparent. Each mouse override sets a single
 * state flag and invalidates. OnPaint lets the base class paint the flat button, then DrawBorder
 * draws over it using that flag. The tooltip is created on first use and added to the components
 * container, so Dispose releases it along with the button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace zentaLix.Forms
{
	/// ////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// ButtonMini.
	/// </summary>
	/// ////////////////////////////////////////////////////////////////////////////
	public class ButtonMini : System.Windows.Forms.Button
	{
		/// <summary>
		/// Values are assigned one at a time and never combined; the switch in DrawBorder matches
		/// them exactly.
		/// </summary>
		private enum ButtonFlags
		{ 
			None = 0x00,
			Press = 0x01, 
			Hover = 0x02 
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip m_toolTip;

		private Color m_ImageTransparent;
		private string m_ToolTipText;
		private ButtonFlags ButtonFlag = ButtonFlags.None;

		#region [ construct and dispose ]

		public ButtonMini() : base()
		{
			SetStyle(
				ControlStyles.StandardDoubleClick | 
				ControlStyles.StandardClick, 
				false);

			// UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint. Double
			// buffering avoids flicker from the frequent Invalidate calls, and ResizeRedraw
			// repaints so the border follows the new client rectangle.
			SetStyle(
				ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint | 
				ControlStyles.ResizeRedraw, 
				true);

			FlatStyle = FlatStyle.Flat;
			m_ImageTransparent = Color.Empty;
			m_toolTip = null;

			components = new System.ComponentModel.Container();
		}


		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion



		#region [ private method ]
        
		/// <summary>
		/// Works only on the Image assigned at this moment: a copy is made transparent and replaces
		/// it, so an image assigned later is left unchanged.
		/// </summary>
		private void MakeImageTransparent(Color transparentColor)
		{
			Image orgImage = this.Image;

			if( orgImage != null )
			{
				Bitmap newBitmap = new Bitmap(orgImage);
				newBitmap.MakeTransparent(transparentColor);

				this.Image = newBitmap;
			}
		}
		#endregion


		#region [ overide method ]
        
        protected override void OnMouseDown(MouseEventArgs e)
		{
			ButtonFlag = ButtonFlags.Press;
			Invalidate();
			base.OnMouseDown (e);
		}

        
		/// <summary>
		/// Releasing returns to Hover rather than None because the pointer is still over the
		/// button; OnMouseLeave clears it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			ButtonFlag = ButtonFlags.Hover;
			Invalidate();
			base.OnMouseUp (e);
		}

        
		protected override void OnMouseHover(EventArgs e)
		{
			ButtonFlag = ButtonFlags.Hover;
			Invalidate();
			base.OnMouseHover(e);
		}

        
		/// <summary>
		/// Invalidates only when the state actually changes, which avoids a repaint on each leave
		/// while already None.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if( ButtonFlag != ButtonFlags.None )
			{
				ButtonFlag = ButtonFlags.None;
				Invalidate();
			}
			base.OnMouseLeave(e);
		}


        
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			//
			// DRAW borders
			///////////////////////////////////////////////////////////////////////
			DrawBorder(e.Graphics);
		}


		#endregion


		#region [ keep control state flag (BS_Normal, BS_Selected) ]

		/// <summary>
		/// None paints the border in BackColor so it blends in, Hover gives a solid black frame,
		/// and Press gives an inset frame in BackColor.
		/// </summary>
		private void DrawBorder(Graphics g)
		{
			ButtonBorderStyle bdStyle = ButtonBorderStyle.None;
			int bdSize = 1;
			Color lightColor = this.BackColor;
			Color darkColor = this.BackColor;

			switch( ButtonFlag )
			{
				case ButtonFlags.None:
					bdStyle = ButtonBorderStyle.Solid;
					lightColor = this.BackColor;
					darkColor = this.BackColor;
					break;
				case ButtonFlags.Hover:
					bdStyle = ButtonBorderStyle.Solid;
					lightColor = Color.Black;
					darkColor = Color.Black;
					break;
				case ButtonFlags.Press:
					bdStyle = ButtonBorderStyle.Inset;
					lightColor = this.BackColor;
					darkColor = this.BackColor;
					break;
			}

			// draw border.
			ControlPaint.DrawBorder(g, this.ClientRectangle, 
				lightColor, bdSize, bdStyle, //LEFT
				lightColor, bdSize, bdStyle, //TOP
				darkColor , bdSize, bdStyle, //RIGHT
				darkColor , bdSize, bdStyle); // BOTTOM
		}

		#endregion


		#region [ desing time and propperty ]

		[DefaultValue(typeof(Color),"Empty"), DescriptionAttribute("Get or set background image transparent."), CategoryAttribute("Appearance"), BrowsableAttribute(true)]
		public Color ImageTransparent
		{
			get { return (m_ImageTransparent);  }
			set
			{
				// Equal values are skipped so the bitmap is not rebuilt.
				if ( m_ImageTransparent != value )
				{
					m_ImageTransparent = value;
					MakeImageTransparent(value);
				}
			}
		}

		[BrowsableAttribute(true), DefaultValue(""), CategoryAttribute("Appearance"), Description("Get or set tooltip text for short description.")]
		public string ToolTipText
		{
			get
			{
				return m_ToolTipText;
			}
			set
			{
				// Because the field starts as null, the first assignment, even of an empty string,
				// creates the ToolTip.
				if( m_ToolTipText != value )
				{
					if( m_toolTip == null )
						m_toolTip = new System.Windows.Forms.ToolTip(components);

					m_ToolTipText = value;
					m_toolTip.SetToolTip(this, value);
				}
			}
		}
		
		protected override Size DefaultSize
		{
			get {
				return new Size(15,15);
			}
		}

		#endregion
	}
}
