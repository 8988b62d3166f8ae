/*
 * Exercises asMdiManager on a real, shown Form. Each test opens BaseForm windows through AddForm,
 * then drives the manager through its buttons, its form-list context menu, and mouse presses and
 * double clicks raised in code. It then checks the tabs, the list's checked entry, the active form
 * and the drawn pixels. Message boxes the manager raises are answered by a 20 ms timer that
 * records the caption in Asked and replies with Reply, so a test sets Reply before an action that
 * asks. Parallel running is turned off because the tests share real windows, Application.OpenForms
 * and the global cursor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zentaLix.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace zentaLix.Forms.Tests
{
	/// <summary>
	/// Each test puts an asMdiManager on a shown Form, as a program does, and hands it BaseForms.
	/// A timer answers every message box with Reply and keeps its caption in Asked.
	/// </summary>
	public class MdiManagerTests : IDisposable
	{
		readonly Form main = new Form();
		readonly asMdiManager manager = new asMdiManager();
		readonly Timer answer = new Timer();
		/// <summary>
		/// The DialogResult the timer gives the next modal box; OK unless a test changes it.
		/// </summary>
		DialogResult Reply = DialogResult.OK;
		/// <summary>
		/// Caption of the last box answered; tests reset it to null before checking that nothing
		/// asked.
		/// </summary>
		string Asked;

		public MdiManagerTests()
		{
			main.ClientSize = new Size(600, 400);
			manager.Parent = main;
			// Showing the host creates the window handles that painting, BeginInvoke and
			// PointToScreen rely on.
			main.Show();
			answer.Interval = 20;
			// Answers the first modal form found in Application.OpenForms by setting its
			// DialogResult, which closes a modal form; the return handles one box per tick, so a
			// second box waits for the next tick.
			answer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms)
					if (box.Modal)
					{
						Asked = box.Text;
						box.DialogResult = Reply;
						return;
					}
			};
			answer.Start();
		}

		public void Dispose()
		{
			answer.Dispose();
			main.Dispose();
		}

		BaseForm Open(string name, bool allowDuplicate)
		{
			BaseForm form = new BaseForm();
			form.Name = name;
			form.Text = name;
			// Text starts as the bare name; the tests expect the manager to number
			// duplicate-allowed forms, so the first "Doc" shows as "Doc0".
			form.AllowDuplicate = allowDuplicate;
			manager.AddForm(form);
			return form;
		}

		BaseForm[] OpenDocuments(int count)
		{
			// Every form is a duplicate-allowed "Doc", so in a fresh manager the array index
			// equals the FormId the tests check: forms[i] has id i.
			return Enumerable.Range(0, count).Select(i => Open("Doc", true)).ToArray();
		}

		ButtonMini Button(string name)
		{
			return (ButtonMini)manager.Controls[name];
		}

		ContextMenu List
		{
			// The form list is the list button's context menu. Item 0 is Close all, there is one
			// more command item, and form entries start at index 2.
			get { return Button("butMdiList").ContextMenu; }
		}

		int[] CheckedEntries()
		{
			// Every item is cast to MenuItemEx; the checked entry marks the active form by its
			// FormId.
			return List.MenuItems.Cast<MenuItemEx>().Where(m => m.Checked).Select(m => m.FormId).ToArray();
		}

		int[] ListedForms()
		{
			// FormId > -1 drops the two command items, leaving one id per open form in list order.
			return List.MenuItems.Cast<MenuItemEx>().Where(m => m.FormId > -1).Select(m => m.FormId).ToArray();
		}

		bool ButtonsVisible()
		{
			return new[] { "butMdiList", "butPrevious", "butNext", "butClose" }.All(n => Button(n).Visible);
		}

		Bitmap Paint()
		{
			// Tests draw the manager before they use tab locations, because the wide-strip test
			// shows that tabs are placed while drawing.
			return PartsTests.Paint(manager);
		}

		void Press(Point point)
		{
			// Calls the protected OnMouseDown directly, with the point in manager client
			// coordinates.
			PartsTests.Raise(manager, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
		}

		void DoubleClick(asTabForm tab)
		{
			// OnDoubleClick gets no position, so the global cursor is first moved 3 px inside the
			// tab, in screen coordinates.
			Cursor.Position = manager.PointToScreen(tab.Location + new Size(3, 3));
			PartsTests.Raise(manager, "OnDoubleClick", EventArgs.Empty);
		}

		static bool Same(Color expected, Color actual)
		{
			// Compares ARGB only, because Color equality also compares names, so Color.Gold and a
			// pixel read back with the same value would not be equal.
			return expected.ToArgb() == actual.ToArgb();
		}

		[Fact]
		public void AddForm_hosts_the_form_as_the_active_tab()
		{
			object sender = null;
			manager.ChildFormAdded += delegate(object s, EventArgs e) { sender = s; };
			Assert.False(ButtonsVisible());

			BaseForm form = Open("Doc", true);

			Assert.Same(manager.Content, form.Parent);
			Assert.Equal(DockStyle.Fill, form.Dock);
			Assert.Equal("Doc0", form.Text);
			Assert.Equal("Doc0", manager.TabForms[0].Text);
			// The new form is active: its entry is the only checked one, and it is the third item
			// after the two commands.
			Assert.Equal(new[] { 0 }, CheckedEntries());
			Assert.Equal("Doc0", List.MenuItems[2].Text);
			Assert.True(ButtonsVisible());
			Assert.Same(manager, sender);
			// The counter counts up per form of the same name, so the second "Doc" is numbered 1.
			Assert.Equal("Doc1", Open("Doc", true).Text);
		}

		[Fact]
		public void A_duplicate_is_refused_only_while_AllowDuplicate_is_false_and_the_name_is_open()
		{
			BaseForm first = Open("Settings", false);
			// Only the case differs, so the name counts as open. The manager shows a box captioned
			// with the refused name, disposes the new form and adds no tab.
			BaseForm second = Open("SETTINGS", false);

			Assert.Equal("SETTINGS", Asked);
			Assert.True(second.IsDisposed);
			Assert.Equal(1, manager.TabCount);
			Assert.Same(first, manager.ActiveForm());

			// Closing frees the name, so Settings opens again without a warning, and the two
			// duplicate-allowed Docs do not ask either.
			first.Close();
			Asked = null;
			Assert.False(Open("Settings", false).IsDisposed);
			Open("Doc", true);
			Open("Doc", true);
			Assert.Null(Asked);
			Assert.Equal(3, manager.TabCount);
		}

		[Fact]
		public void Clicking_a_tab_brings_its_form_to_the_front()
		{
			BaseForm[] forms = OpenDocuments(3);
			Paint();

			// Pressing 3 px inside the first tab selects it, and its form goes to child index 0 of
			// Content, the front of the z-order.
			Press(manager.TabForms[0].Location + new Size(3, 3));

			Assert.Same(forms[0], manager.ActiveForm());
			Assert.Equal(0, manager.Content.Controls.GetChildIndex(forms[0]));
			Assert.Equal(new[] { 0 }, CheckedEntries());
		}

		[Fact]
		public void Previous_and_next_move_one_tab_without_wrapping()
		{
			BaseForm[] forms = OpenDocuments(3);

			// The last form opened is active, so Next stays on forms[2] and does not wrap to the
			// first.
			Button("butNext").PerformClick();
			Assert.Same(forms[2], manager.ActiveForm());

			Button("butPrevious").PerformClick();
			Assert.Same(forms[1], manager.ActiveForm());
			Assert.Equal(new[] { 1 }, CheckedEntries());

			Button("butPrevious").PerformClick();
			// From index 1, the first press reaches the first tab and the second has no further
			// effect.
			Button("butPrevious").PerformClick();
			Assert.Same(forms[0], manager.ActiveForm());
			Assert.Equal(0, manager.Content.Controls.GetChildIndex(forms[0]));

			Button("butNext").PerformClick();
			Assert.Same(forms[1], manager.ActiveForm());
		}

		[Fact]
		public void The_form_list_activates_the_chosen_form()
		{
			BaseForm[] forms = OpenDocuments(2);
			ContextMenu list = List;
			// The menu runs its own loop while it is open; the choice is made from inside it.
			list.Popup += delegate
			{
				// BeginInvoke runs once the menu's own loop pumps messages. The private Hide
				// closes the menu, then entry index 2, which is forms[0], is clicked.
				manager.BeginInvoke((MethodInvoker)delegate
				{
					typeof(ContextMenu).GetMethod("Hide", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, null);
					list.MenuItems[2].PerformClick();
				});
			};

			// The asserts rely on PerformClick returning only after the popped-up menu has closed.
			Button("butMdiList").PerformClick();

			Assert.Same(forms[0], manager.ActiveForm());
			Assert.Equal(new[] { 0 }, CheckedEntries());
		}

		[Fact]
		public void Closing_the_active_form_shows_the_tab_to_its_left()
		{
			BaseForm[] forms = OpenDocuments(4);

			// A form that is not the active tab takes only its own tab and entry away.
			forms[1].Close();
			Assert.True(forms[1].IsDisposed);
			Assert.Same(forms[3], manager.ActiveForm());
			Assert.Equal(new[] { 0, 2, 3 }, ListedForms());
			Assert.Equal(new[] { 3 }, CheckedEntries());

			// Previous from forms[3] lands on forms[2], since forms[1]'s tab is gone; closing that
			// form shows its left neighbour forms[0].
			Button("butPrevious").PerformClick();
			Button("butClose").PerformClick();
			Assert.True(forms[2].IsDisposed);
			Assert.Same(forms[0], manager.ActiveForm());
			Assert.Equal(new[] { 0, 3 }, ListedForms());
			Assert.Equal(new[] { 0 }, CheckedEntries());

			// The first tab has none to its left: the last one is shown.
			forms[0].Close();
			Assert.Same(forms[3], manager.ActiveForm());
			Assert.Equal(new[] { 3 }, CheckedEntries());

			// Painting places the one remaining tab before the double click hits it;
			// AllowCloseWhenDbClick is at its default here, so the double click closes the form.
			Paint();
			DoubleClick(manager.TabForms[0]);
			Assert.True(forms[3].IsDisposed);
			Assert.Equal(0, manager.TabCount);
			Assert.Empty(ListedForms());
			Assert.False(ButtonsVisible());
			Assert.Null(manager.ActiveForm());

			// With no forms left, the counter starts again at 0.
			Assert.Equal("Doc0", Open("Doc", true).Text);
		}

		[Fact]
		public void A_double_click_closes_nothing_when_AllowCloseWhenDbClick_is_false()
		{
			manager.AllowCloseWhenDbClick = false;
			BaseForm form = Open("Doc", true);
			Paint();

			DoubleClick(manager.TabForms[0]);

			Assert.False(form.IsDisposed);
			Assert.Equal(1, manager.TabCount);
		}

		[Fact]
		public void WarnBeforeChildClose_asks_and_Cancel_keeps_the_form()
		{
			// The close button asks in a box captioned "Close": Cancel keeps the tab, the form and
			// the entry, and OK closes them.
			manager.WarnBeforeChildClose = true;
			BaseForm form = Open("Doc", true);

			Reply = DialogResult.Cancel;
			Button("butClose").PerformClick();
			Assert.Equal("Close", Asked);
			Assert.False(form.IsDisposed);
			Assert.Equal(1, manager.TabCount);
			Assert.Equal(new[] { 0 }, ListedForms());

			Reply = DialogResult.OK;
			Asked = null;
			Button("butClose").PerformClick();
			Assert.Equal("Close", Asked);
			Assert.True(form.IsDisposed);
			Assert.Equal(0, manager.TabCount);
		}

		[Fact]
		public void Close_all_asks_then_empties_tabs_forms_and_list()
		{
			BaseForm[] forms = OpenDocuments(2);
			// Close all stays in the list after every form is gone, leaving the two command items.
			MenuItem closeAll = List.MenuItems[0];

			Reply = DialogResult.Cancel;
			closeAll.PerformClick();
			Assert.Equal("Close all", Asked);
			Assert.Equal(2, manager.TabCount);

			Reply = DialogResult.OK;
			closeAll.PerformClick();
			Assert.Equal(0, manager.TabCount);
			Assert.Empty(manager.Content.Controls);
			Assert.All(forms, f => Assert.True(f.IsDisposed));
			Assert.Equal(2, List.MenuItems.Count);
			Assert.False(ButtonsVisible());

			Asked = null;
			// With no tabs open, Close all closes without asking.
			closeAll.PerformClick();
			Assert.Null(Asked);

			Open("Doc", true);
			// CloseAllForm called in code closes without a box and also resets the numbering.
			manager.CloseAllForm();
			Assert.Null(Asked);
			Assert.Equal(0, manager.TabCount);
			Assert.Equal("Doc0", Open("Doc", true).Text);
		}

		[Fact]
		public void The_tab_strip_is_drawn_in_its_colours_and_sizes()
		{
			manager.FrameBackColor = Color.Navy;
			manager.TabColor = Color.Gold;
			manager.TabBorderColor = Color.Red;
			manager.TabHeight = 30;
			manager.LineBreakHeight = 4;
			// Content already follows FormRect after TabHeight and LineBreakHeight change.
			Assert.Equal(manager.FormRect, manager.Content.Bounds);
			Open("Doc", true);
			asTabForm tab = manager.TabForms[0];
			Assert.Equal(30, tab.Height);

			Bitmap strip = Paint();
			Assert.Equal(new Point(10, 4), tab.Location);
			// Inside the tab is TabColor, left of and inside NavRect is FrameBackColor, and rows
			// 30 and 33 at x 5 are TabBorderColor.
			Assert.True(Same(Color.Gold, strip.GetPixel(tab.Location.X + 3, tab.Location.Y + 3)));
			Assert.True(Same(Color.Navy, strip.GetPixel(manager.NavRect.X - 5, 5)));
			Assert.True(Same(Color.Navy, strip.GetPixel(manager.NavRect.X + 5, 20)));
			Assert.True(Same(Color.Red, strip.GetPixel(5, 30)));
			Assert.True(Same(Color.Red, strip.GetPixel(5, 33)));
			Assert.All(manager.Controls.OfType<ButtonMini>(), b => Assert.Equal(Color.Navy, b.BackColor));

			manager.UseColorGradient = true;
			// The gradient moves the tab colour away from plain TabColor, and turning it off again
			// draws the newly set Lime.
			Assert.False(Same(Color.Gold, Paint().GetPixel(tab.Location.X + 3, tab.Location.Y + 3)));

			manager.TabColor = Color.Lime;
			manager.UseColorGradient = false;
			Assert.True(Same(Color.Lime, Paint().GetPixel(tab.Location.X + 3, tab.Location.Y + 3)));
		}

		[Fact]
		public void Tabs_wider_than_the_strip_are_drawn_and_clicked_from_a_later_tab()
		{
			BaseForm[] forms = OpenDocuments(5);
			// The width leaves room for NavRect plus two tab widths, so five tabs overflow the
			// strip.
			main.ClientSize = new Size(manager.NavRect.Width + manager.TabForms[0].Width * 2, 300);

			Paint();
			// The active last tab is drawn at the first tab's x of 10.
			Assert.Equal(10, manager.TabForms[4].Location.X);

			// The first tab is not drawn, though its old place lies under the point.
			Press(new Point(12, 5));
			// The press hits what is drawn there now, forms[4], not the hidden first tab.
			Assert.Same(forms[4], manager.ActiveForm());

			Press(new Point(12 + manager.TabForms[4].Width, 5));
			Assert.Same(forms[4], manager.ActiveForm());
		}

		[Fact]
		public void The_manager_answers_questions_about_its_forms_and_areas()
		{
			Assert.Null(manager.ActiveForm());
			BaseForm[] forms = OpenDocuments(2);
			Open("Settings", false);
			// Settings is active on open, so Previous makes forms[1] active.
			Button("butPrevious").PerformClick();

			Assert.Same(forms[1], manager.ActiveForm());
			// FormExists matches names without regard to case.
			Assert.True(manager.FormExists("settings"));
			Assert.False(manager.FormExists("Other"));
			Assert.Equal(3, manager.TabCount);
			// GetTabIndex maps a FormId to a tab position and returns -1 when the id is unknown;
			// FindTab returns the tab, or null.
			Assert.Equal(1, manager.TabForms.GetTabIndex(1));
			Assert.Equal(-1, manager.TabForms.GetTabIndex(9));
			Assert.Same(forms[1], manager.TabForms.FindTab(1).OwnerForm);
			Assert.Null(manager.TabForms.FindTab(9));
			Assert.Equal(manager.TabForms.Cast<asTabForm>().Sum(t => t.Width), manager.TabForms.Width);

			int width = manager.Width, height = manager.Height;
			// At default sizes the frame is the top 25 px and the form area is the rest; NavRect
			// is the right 65 px and 23 px tall.
			Assert.Equal(new Rectangle(0, 0, width, 25), manager.FrameRect);
			Assert.Equal(new Rectangle(0, 25, width, height - 25), manager.FormRect);
			Assert.Equal(new Rectangle(width - 65, 0, 65, 23), manager.NavRect);
		}
	}
}
