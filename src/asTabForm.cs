/*
 * One tab in a strip of tabs, each tied to a BaseForm and a form id. Its width comes from the
 * form's caption plus padding, and its height and color come from the parent manager. Location
 * stays at (0,0) until assigned, and HitTest and Draws both use the rectangle built from Location
 * and Size. SetFormActive fills the client area with the owner form and raises it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace zentaLix.Forms
{
	/// <summary>
	/// Summary description for asTabForm.
	/// </summary>
	public class asTabForm
	{
		const int PADDING_SIZE = 10;

		//
		// Member
		//////////////////////////////////////////////////////////////////////////////
		private Point m_Location;
		private Size m_Size;
		private string m_Text;
		private Color m_BackColor;
		private bool m_IsActive;
		private asMdiManager m_Parent;
		private BaseForm m_OwnerForm = null;
		private int m_FormId = -1;

		/// <summary>
		/// Order matters here. MeasureString runs before any height is set, so it yields height 0,
		/// and Init reads m_Parent, so it must come after that assignment.
		/// </summary>
		public asTabForm(BaseForm form, int formId, bool active, asMdiManager parent)
		{
			m_IsActive = active;
			m_OwnerForm = form;
			m_FormId = formId;

			Text = form.Text;
			Size = MeasureString(Text);
			m_Parent = parent;

			Init();
		}

		private void Init()
		{
			Height = m_Parent.TabHeight;
			BackColor = m_Parent.TabColor;
		}

		public Point Location
		{
			get 
			{ 
				return m_Location;
			}
			set 
			{
				m_Location = value;
			}
		}

		public Size Size
		{
			get 
			{ 
				return m_Size;
			}
			set 
			{
				m_Size = value;
			}
		}

		public int Height
		{
			get 
			{ 
				return m_Size.Height;
			}
			set 
			{
				m_Size.Height = value;
			}
		}

		public int Width
		{
			get 
			{ 
				return m_Size.Width;
			}
			set 
			{
				m_Size.Width = value;
			}
		}

		public string Text
		{
			get 
			{ 
				return m_Text;
			}
			set 
			{
				m_Text = value;
			}
		}

		public override string ToString()
		{
			return Text + "[" + FormId.ToString() + "]";
		}

		public Color BackColor
		{
			get 
			{ 
				return m_BackColor;
			}
			set 
			{
				m_BackColor = value;
			}
		}

		public bool IsActive
		{
			get 
			{
				return m_IsActive;
			}
			set
			{
				m_IsActive = value;
			}
		}

		public asMdiManager Parent
		{
			get 
			{ 
				return m_Parent;
			}
			set 
			{
				m_Parent = value;
			}
		}

		public BaseForm OwnerForm
		{
			get 
			{ 
				return m_OwnerForm;
			}
		}

		public int FormId
		{
			get 
			{ 
				return m_FormId;
			}
			set 
			{
				m_FormId = value;
			}
		}


		/// <summary>
		/// An auto-sized Label reports the caption width in its default font; for a 50-pixel
		/// caption the tab is 60 wide.
		/// </summary>
		private Size MeasureString(string text)
		{
			Label test = new Label();
			test.Text = text;
			test.AutoSize = true;
			int width = test.Width;
			test.Dispose();
			
			return new Size(width + PADDING_SIZE, Height);
		}


		/// <summary>
		/// Rectangle.Contains counts points on the left and top edges but not on the right and
		/// bottom ones.
		/// </summary>
		public bool HitTest(Point pt)
		{
			Rectangle rc = new Rectangle(Location, Size);
			return rc.Contains(pt);
		}


		/// <summary>
		/// Leaves other tabs untouched; ResetActiveTabForms in the collection clears the flag and
		/// Dock on every tab.
		/// </summary>
		public void SetFormActive()
		{
			IsActive = true;
			m_OwnerForm.Dock = DockStyle.Fill;
			m_OwnerForm.BringToFront();
		}

		public void Draws(Graphics g, bool useGradient)
		{
			Rectangle rc = new Rectangle(Location, Size);
			// Inactive tabs fill with Transparent, so only the active tab shows its color.
			Color back = IsActive ? m_BackColor : Color.Transparent;

			// draw backgrounds

			// use gradient
			if( useGradient )
			{
				// The same color at alpha 70, blended at 90 degrees into the full color, gives a
				// vertical fade.
				Color faintColor = Color.FromArgb(70, back);

				// BLEND UP
				using( LinearGradientBrush brush1 = new LinearGradientBrush(rc, faintColor, back, 90F, true) )
				{
					g.FillRectangle(brush1, rc);
				}
			}
				// single color
			else
			{
				using( SolidBrush brush1 = new SolidBrush(back) )
				{
					g.FillRectangle(brush1, rc);
				}
			}

			if( IsActive )
			{
				g.DrawLine(Pens.White, rc.X, rc.Y, rc.X, rc.Height - 1);
				g.DrawLine(Pens.White, rc.X + 1, rc.Y, rc.Right, rc.Y);
			   
				// Gives a raised look: white left and top edges with a dim gray right edge.
				// Inactive tabs get only a shorter light gray separator on the right.
				g.DrawLine(Pens.DimGray, rc.Right, rc.Top, rc.Right, rc.Height);
			}
			else
				g.DrawLine(Pens.LightGray, rc.Right, rc.Top, rc.Right, rc.Height - 3);
			
			// draw text on tab
			using ( StringFormat sf = new StringFormat() )
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(Text, SystemInformation.MenuFont, SystemBrushes.WindowText, rc, sf);
			}
		}
	}
}
