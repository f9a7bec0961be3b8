using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Gtk;

namespace nist_demo.Tests
{
	// Drives the program as a user would: starts Form1.Main, does one thing in its window,
	// reads each message box and answers it with Ok, and has the file chooser open the file given
	// (Open is answered once the chooser holds the file, and again until it takes it) or cancels it;
	// for "" it asks to open with no file chosen, as Enter after typing in its Recently Used view does.
	static class Gui
	{
		// The folders beside nist_demo.exe that the handlers read and write.
		static string Folder(string name) => Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), name);

		public static string Input(string name) => Path.Combine(Folder("input"), name);

		public static string Output(string name)
		{
			Directory.CreateDirectory(Folder("output"));
			return Path.Combine(Folder("output"), name);
		}

		public static byte[] Text(string text) => Form1.utf8.GetBytes(text);

		/// <summary>
		/// Reads by mnemonic with number -1, or by field number with name "".
		/// </summary>
		public static string Field(long type, long idc, long number, string name) =>
			Marshal.PtrToStringAnsi(Form1.ReadRecordTxtField(type, idc, number, Text(name)));

		public static List<string> Run(System.Action inside, string file = null)
		{
			var messages = new List<string>();
			Exception failure = null;
			// The handler keeps a failure and lets the GLib loop go on, so Main still returns and
			// the cleanup below runs; the failure is thrown only after that.
			GLib.UnhandledExceptionHandler keep = args => { failure = (Exception)args.ExceptionObject; args.ExitApplication = false; };
			GLib.ExceptionManager.UnhandledException += keep;
			// Runs once Main's loop is going; Quit ends that loop, and returning false removes the
			// source so the action runs only once.
			GLib.Idle.Add(() => { inside(); Application.Quit(); return false; });
			// Every 20 ms, answers what the handler opened. Returning true keeps it firing inside
			// the dialogs' own loops until it is removed.
			uint answering = GLib.Timeout.Add(20, () =>
			{
				foreach (Window window in Window.ListToplevels())
				{
					if (!window.Visible) continue;
					if (window is MessageDialog message) { messages.Add(message.Text); message.Respond(ResponseType.Ok); }
					else if (window is FileChooserDialog chooser)
					{
						// A chooser is answered over several ticks: SetFilename first, then Accept
						// on a later tick once Filename matches.
						if (file == null) chooser.Respond(ResponseType.Cancel);
						else if (file == "") GLib.Signal.Emit(chooser.VBox.Children.OfType<FileChooserWidget>().Single(), "response-requested");
						else if (chooser.Filename == file) chooser.Respond(ResponseType.Accept);
						else chooser.SetFilename(file);
					}
				}
				return true;
			});
			// Invoked with no arguments, so Main must take none.
			typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			// Removed before returning, so neither the timer nor the handler carries into the next
			// Run.
			GLib.Source.Remove(answering);
			GLib.ExceptionManager.UnhandledException -= keep;
			Form1.win.Destroy();
			if (failure != null) throw new Exception("a handler failed", failure);
			return messages;
		}

		public static List<string> Click(string button, string file = null)
		{
			// Clicks the non-public static Button field of Form1 with that name.
			return Run(() => ((Button)typeof(Form1).GetField(button, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Click(), file);
		}
	}
}
