/*
 * Tests the smaller pieces on their own: ButtonMini's hover and press borders, its transparent
 * image colour and its tooltip, and the properties the asMdiManager designer hides. Raise and
 * Paint are also used by MdiManagerTests to fire protected handlers and to render a control.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zentaLix.Forms;

namespace zentaLix.Forms.Tests
{
	public class PartsTests
	{
		/// <summary>
		/// Calls a control's protected event method, as a window message would.
		/// </summary>
		internal static void Raise(Control control, string method, EventArgs e)
		{
			// With NonPublic and Instance, the lookup on the runtime type finds protected handlers
			// inherited from Control; the event args are passed as the single argument.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		internal static Bitmap Paint(Control control)
		{
			// The bitmap matches the control size, so pixel coordinates equal client coordinates;
			// a zero width or height makes the Bitmap constructor throw.
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bitmap, control.ClientRectangle);
			return bitmap;
		}

		static Color Corner(Control control, int at = 0)
		{
			// Reads the pixel at (at, at): 0 is the top-left corner and 14 the bottom-right corner
			// of a 15 px button.
			return Paint(control).GetPixel(at, at);
		}

		[Fact]
		public void ButtonMini_draws_hover_and_press_borders_and_clears_its_transparent_colour()
		{
			using (Form host = new Form())
			{
				ButtonMini button = new ButtonMini();
				button.BackColor = Color.Navy;
				button.Parent = host;
				host.Show();
				Assert.Equal(new Size(15, 15), button.Size);

				Bitmap image = new Bitmap(15, 15);
				using (Graphics g = Graphics.FromImage(image))
					g.Clear(Color.White);
				image.SetPixel(7, 7, Color.Black);
				button.Image = image;
				// Setting the colour rewrites the image: white pixels get alpha 0 and the black
				// centre keeps its colour.
				button.ImageTransparent = Color.White;
				Assert.Equal(0, ((Bitmap)button.Image).GetPixel(0, 0).A);
				Assert.Equal(Color.Black.ToArgb(), ((Bitmap)button.Image).GetPixel(7, 7).ToArgb());

				button.ToolTipText = "Previous";
				// The tooltip is a private field, read by reflection to check that the text
				// reached it.
				ToolTip tip = (ToolTip)typeof(ButtonMini).GetField("m_toolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
				Assert.Equal("Previous", tip.GetToolTip(button));

				// Corner pixels trace the states: back colour at rest, a black border on hover,
				// different top-left and bottom-right corners while pressed, hover again on
				// release, and back colour after leave.
				Assert.Equal(Color.Navy.ToArgb(), Corner(button).ToArgb());
				Raise(button, "OnMouseHover", EventArgs.Empty);
				Assert.Equal(Color.Black.ToArgb(), Corner(button).ToArgb());
				MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0);
				Raise(button, "OnMouseDown", left);
				Assert.NotEqual(Corner(button).ToArgb(), Corner(button, 14).ToArgb());
				Raise(button, "OnMouseUp", left);
				Assert.Equal(Color.Black.ToArgb(), Corner(button).ToArgb());
				Raise(button, "OnMouseLeave", EventArgs.Empty);
				Assert.Equal(Color.Navy.ToArgb(), Corner(button).ToArgb());
			}
		}

		[Fact]
		public void The_designer_hides_properties_from_the_property_list()
		{
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				// Creating the manager through the designer host attaches its designer, which
				// filters the property list.
				asMdiManager manager = (asMdiManager)host.CreateComponent(typeof(asMdiManager));

				Assert.IsType<asMdiManagerDesigner>(host.GetDesigner(manager));
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(manager);
				// Each of these inherited properties is gone from the descriptors, while the
				// manager's own TabColor stays.
				foreach (string name in new[] { "AllowDrop", "ImeMode", "TabIndex", "TabStop", "RightToLeft",
					"DataBindings", "AccessibleName", "AccessibleDescription", "AccessibleRole" })
					Assert.Null(properties[name]);
				Assert.NotNull(properties["TabColor"]);
			}
		}
	}
}
