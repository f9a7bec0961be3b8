/*
 * Builds and runs a GTK window titled "NIST library demo" that shows a 100×100 white image in a
 * scrollable area above two rows of three buttons. Widgets, image buffers and the file chooser are
 * kept in static fields of the partial class, so the click handlers wired here can reach them. The
 * program directory is recorded and the chooser is set up before the window is shown. Control then
 * stays in the GTK main loop until it quits.
 */
using System;

using Gtk; 			// dll needed to be used for GTK GUI
using System.Reflection;
using System.IO;


namespace nist_demo
{
	public partial class Form1
	{
		public static System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding ();
		public static System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding ();

		public static IntPtr imageData_byte_array_ptr = IntPtr.Zero;
		
		static void Main()
		{
			// GTK must be initialised before any widget is created, so this comes first.
			Application.Init ();
			win = new Gtk.Window ("NIST library demo");
			win.DeleteEvent += onWindowDelete;
			win.SetDefaultSize (400, 400);
			win.WindowPosition = WindowPosition.Center;

			Gtk.VBox category_vbox 			= new Gtk.VBox (false, 20);
			category_vbox.Visible 			= true;
			
			win.Add(category_vbox);

// Picture
			scrolled_window = new Gtk.ScrolledWindow();
			scrolled_window.BorderWidth 		= 5;

			picture 				= new Gtk.Image ();

			image_width 				= 100;
			image_height 				= 100;
			// Each row is given 4 bytes per pixel, so 100 pixels give a rowstride of 400 bytes.
			rowstride				= image_width * 4;

			// Worked out as 100 × 100 × 4 = 40000 bytes, enough for every row at that stride.
			number_of_pixels 			= image_width * image_height * 4;
			image_pixel_data 			= new byte [number_of_pixels];
			for (int x = 0; x < number_of_pixels;x ++)
			{
				// Setting every byte to 255 makes each colour channel full, so the picture shows
				// white.
				image_pixel_data[x] = 255;		// the default is white picture
			}
			
			pixbuf 					= new Gdk.Pixbuf (image_pixel_data, false, 8, image_width, image_height, rowstride);			
			picture.Pixbuf 				= pixbuf;
			scrolled_window.AddWithViewport(picture);
			scrolled_window.SetPolicy(PolicyType.Automatic, PolicyType.Automatic);
			category_vbox.Add(scrolled_window);

			Gtk.HBox category_hbox_first 		= new Gtk.HBox (false, 50);
			category_hbox_first.Visible 		= true;
						
			// Packing with expand and fill off keeps each button row at its natural height. The
			// scrolled window, added with Add, takes the remaining space.
			category_vbox.PackStart (category_hbox_first, false, false, 0);

			Gtk.HBox category_hbox_second 		= new Gtk.HBox (false, 50);
			category_hbox_second.Visible 		= true;
			category_vbox.PackStart (category_hbox_second, false, false, 0);

			CreateAndInsertButton 			= new Button ("Create and Insert");
			CreateAndInsertButton.Clicked 		+= new EventHandler (CreateAndInsertButton_Click);
			category_hbox_first.PackStart(CreateAndInsertButton, false, false, 0);

			ReadAndModifyButton 			= new Button ("Read and Modify");
			ReadAndModifyButton.Clicked 		+= new EventHandler (ReadAndModifyButton_Click);
			category_hbox_first.PackStart(ReadAndModifyButton, false, false, 0);

			ReadAndExportButton 			= new Button ("Read and Export");
			ReadAndExportButton.Clicked 		+= new EventHandler (ReadAndExportButton_Click);
			category_hbox_first.PackStart(ReadAndExportButton, false, false, 0);

			ReadSingleFieldButton 			= new Button ("Read Single Field");
			ReadSingleFieldButton.Clicked 		+= new EventHandler (ReadSingleFieldButton_Click);
			category_hbox_second.PackStart(ReadSingleFieldButton, false, false, 0);

			DeleteSingleFieldButton 		= new Button ("Delete Single Field");
			DeleteSingleFieldButton.Clicked 	+= new EventHandler (DeleteSingleFieldButton_Click);
			category_hbox_second.PackStart(DeleteSingleFieldButton, false, false, 0);

			RegisterButton 				= new Button ("Register");
			RegisterButton.Clicked 			+= new EventHandler (RegisterButton_Click);
			category_hbox_second.PackStart(RegisterButton, false, false, 0);

			hBitmap 				= IntPtr.Zero;
			Assembly assembly 			= Assembly.GetExecutingAssembly();
			// Holds the folder of the running assembly, not the current working directory.
			program_file_path			= Path.GetDirectoryName(assembly.Location);

// File Selector 
			ofd 					= new Gtk.FileChooserDialog("Choose the file to open",
						                                    win,
        	    	                				    Gtk.FileChooserAction.Open,
					                                    "Cancel", ResponseType.Cancel,
					                                    "Open", ResponseType.Accept);
			// The NIST filter is added first, so it is the one selected when the dialog opens.
			// "All files" remains available as a second choice.
			FileFilter filter_NIST 		= new FileFilter ();
			filter_NIST.Name = "NIST files";
			filter_NIST.AddPattern ("*.nist");
			ofd.AddFilter (filter_NIST);

			FileFilter filter_All 		= new FileFilter ();
			filter_All.Name = "All files";
			filter_All.AddPattern ("*.*");
			ofd.AddFilter (filter_All);
			
			win.ShowAll ();
			// Blocks here running the event loop; all button handlers run from inside this call.
			Application.Run ();
		}
	}
}
