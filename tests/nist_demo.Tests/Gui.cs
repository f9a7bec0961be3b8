using System;
using System.Collections.Generic;
using System.Reflection;
using Gtk;

namespace nist_demo.Tests
{
	// Drives the program as a user would: starts Form1.Main, does one thing in its window,
	// reads each message box and answers it with Ok, and gives each file chooser the next file.
	static class Gui
	{
		public static List<string> Run(System.Action inside, params string[] files)
		{
			var messages = new List<string>();
			var chosen = new Queue<string>(files);
			Exception failure = null;
			GLib.UnhandledExceptionHandler keep = args => { failure = (Exception)args.ExceptionObject; args.ExitApplication = false; };
			GLib.ExceptionManager.UnhandledException += keep;
			GLib.Idle.Add(() => { inside(); Application.Quit(); return false; });
			uint answering = GLib.Timeout.Add(20, () =>
			{
				foreach (Window window in Window.ListToplevels())
				{
					if (!window.Visible) continue;
					if (window is MessageDialog message) { messages.Add(message.Text); message.Respond(ResponseType.Ok); }
					else if (window is FileChooserDialog chooser)
					{
						if (chosen.Count == 0) chooser.Respond(ResponseType.Cancel);
						else { chooser.SetFilename(chosen.Dequeue()); chooser.Respond(ResponseType.Accept); }
					}
				}
				return true;
			});
			typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			GLib.Source.Remove(answering);
			GLib.ExceptionManager.UnhandledException -= keep;
			Form1.win.Destroy();
			if (failure != null) throw new Exception("a handler failed", failure);
			return messages;
		}

		public static List<string> Click(string button, params string[] files)
		{
			return Run(() => ((Button)typeof(Form1).GetField(button, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Click(), files);
		}
	}
}
