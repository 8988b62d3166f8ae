using System;
using System.Drawing;
using System.Windows.Forms;

namespace zentaLix.Forms.Example
{
	/// <summary>
	/// A main window hosting an asMdiManager: File opens BaseForm windows as its tabs.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Form main = new Form();
			main.Text = "zentaLix.Forms example";
			main.ClientSize = new Size(640, 400);

			asMdiManager manager = new asMdiManager();
			manager.Parent = main;

			MenuItem file = new MenuItem("&File");
			// Each click opens one more document.
			file.MenuItems.Add("&New document", delegate
			{
				BaseForm document = new BaseForm();
				document.Text = "Document";
				document.AllowDuplicate = true;
				manager.AddForm(document);
			});
			// Only one Settings form may be open; a second one is refused with a warning.
			file.MenuItems.Add("&Settings", delegate
			{
				BaseForm settings = new BaseForm();
				settings.Name = "Settings";
				settings.Text = "Settings";
				manager.AddForm(settings);
			});
			main.Menu = new MainMenu(new MenuItem[] { file });

			Application.Run(main);
		}
	}
}
