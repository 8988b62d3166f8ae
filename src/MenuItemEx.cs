/*
 * A menu item carrying three extra values: a form id, a menu id and an arbitrary object, which
 * default to -1, -1 and null. The item itself never reads or changes them.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace zentaLix.Forms
{
	/// <summary>
	/// Summary description for MenuItemEx.
	/// </summary>
	public class MenuItemEx : MenuItem
	{
		private int m_FormId;

		public MenuItemEx()
		{
			m_FormId = -1;
			m_MyMenuId = -1;
			m_Tag = null;
		}

		/// <summary>
		/// -1 means no form is linked; the property is hidden from the designer.
		/// </summary>
		[Browsable(false), Description("Keep form id in Mdi Manager."), DefaultValue(-1)]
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

		private int m_MyMenuId;

		[Category("Appearance"), Description("My menu id"), DefaultValue(-1), Browsable(true)]
		public int MyMenuId
		{
			get 
			{ 
				return m_MyMenuId;
			}
			set 
			{
				m_MyMenuId = value;
			}
		}

		private object m_Tag;

		[Browsable(true), DefaultValue(null), Category("Appearance"), Description("Special object.")]
		public object Tag
		{
			get 
			{ 
				return m_Tag;
			}
			set 
			{
				m_Tag = value;
			}
		}
	}
}
