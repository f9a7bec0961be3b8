/*
 * Starts the program through Gui.Run, walks the main window's widget tree depth-first to collect
 * button labels in packing order, then checks the window title and those labels.
 */
using System.Collections.Generic;
using Gtk;
using Xunit;

namespace nist_demo.Tests
{
	public class StartTests
	{
		static void Labels(Widget widget, List<string> labels)
		{
			// A Button is also a Container, so the else keeps the walk from descending into it.
			if (widget is Button button) labels.Add(button.Label);
			else if (widget is Container container) foreach (Widget child in container.Children) Labels(child, labels);
		}

		[Fact]
		public void Main_opens_the_window_with_its_six_buttons()
		{
			string title = null;
			var labels = new List<string>();
			Gui.Run(() => { title = Form1.win.Title; Labels(Form1.win, labels); });
			Assert.Equal("NIST library demo", title);
			Assert.Equal(new[] { "Create and Insert", "Read and Modify", "Read and Export", "Read Single Field", "Delete Single Field", "Register" }, labels);
		}
	}
}
