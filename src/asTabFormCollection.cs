/*
 * An ordered list of tabs for one manager, looked up by form id through a linear search that
 * returns the first match. Clearing the list also disposes the forms the tabs own.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace zentaLix.Forms
{
	/// <summary>
	/// Summary description for asTabFormCollection.
	/// </summary>
	public class asTabFormCollection:CollectionBase
	{
		private asMdiManager m_Parent;

		public asTabFormCollection(asMdiManager parent)
		{
			m_Parent = parent;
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

		public asTabForm this[int index]
		{
			get {
				return List[index] as asTabForm;
			}
		}


		/// <summary>
		/// Returns null when no tab has the id.
		/// </summary>
		public asTabForm FindTab(int formId)
		{
			asTabForm result = null;
			int index = GetTabIndex(formId);

			if( index > -1 && index < List.Count )
				result = this[index];
			
			return result;
		}

		public int GetTabIndex(int formId)
		{
			int result = -1;
			for( int i = 0; i < Count; i++)
			{
				if( this[i].FormId == formId )
				{
					result = i;
					break;
				}
			}
			return result;
		}

		public void ResetActiveTabForms()
		{
			foreach( asTabForm item in List )
			{
				item.IsActive = false;
				item.OwnerForm.Dock = DockStyle.None;
			}
		}

		public void Add(asTabForm tab)
		{
			List.Add(tab);
		}

		public void Remove(asTabForm tab)
		{
			List.Remove(tab);
		}

		/// <summary>
		/// Hides CollectionBase.Clear, so only calls made through this type dispose the forms.
		/// Remove disposes nothing.
		/// </summary>
		public new void Clear()
		{
			foreach( asTabForm tab in List )
				if( tab.OwnerForm != null )
					tab.OwnerForm.Dispose();

			List.Clear();
		}

		/// <summary>
		/// Sum of all tab widths; tabs of 60 and 45 give 105.
		/// </summary>
		public int Width
		{
			get
			{
				int result = 0;
				for( int i = 0 ; i < List.Count; i++ )
				{
					asTabForm obj = (asTabForm)List[i];
					result += obj.Width;
				}
				return result;
			}
		}
	}
}
