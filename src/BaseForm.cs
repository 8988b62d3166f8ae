using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace zentaLix.Forms
{
	/// <summary>
	/// Summary description for BaseForm.
	/// </summary>
	public class BaseForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Common base for windows hosted as tabs. AllowDuplicate says whether more than one
		/// instance may be open; it defaults to false.
		/// </summary>
		private bool m_AllowDuplicate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BaseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_AllowDuplicate = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(222)));
			this.KeyPreview = true;
			this.Name = "BaseForm";
			this.Text = "BaseForm";

		}
		#endregion

		
		[DefaultValue(false), Category("Appearance"), Description("Allow open more than 1 times.")]
		public bool AllowDuplicate
		{
			get 
			{ 
				return m_AllowDuplicate;
			}
			set 
			{
				m_AllowDuplicate = value;
			}
		}
	}
}
