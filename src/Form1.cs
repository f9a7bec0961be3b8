/*
 * Declares the shared static state and native bindings for a GTK front end to a native NIST record
 * library, which is loaded from a Linux shared object. Widgets, image geometry, pixel buffers,
 * per-record-type counts, file handles and file names are all static fields, so every event
 * handler reads and writes the same values. The library calls identify a record by a record type
 * number and an IDC. Strings and file names go in as byte arrays, and text and binary results come
 * back as IntPtr pointers with a matching ReadSizeOf call. One managed wrapper copies native image
 * output into a byte array, and window handlers quit the application, center the scrolled view and
 * call the registration function.
 */
using System;
using Gtk;
using System.Runtime.InteropServices;
using System.IO;

namespace nist_demo
{
public partial class Form1
{
	/// <summary>
	/// Main window, used as the parent of the error dialog raised in
	/// pCreateImageFromRecordBinaryField.
	/// </summary>
	public static Gtk.Window win;
	/// <summary>
	/// Scrolled container whose adjustments CenterScrolledWindow moves to the middle of the
	/// content.
	/// </summary>
	public static Gtk.ScrolledWindow scrolled_window;
	
	public static int image_width;
	public static int image_height;
	/// <summary>
	/// Long counterparts of the int dimensions, so that pixel counts and byte offsets can be held
	/// without the 32-bit limit of int.
	/// </summary>
	public static long image_width_64;
	public static long image_height_64;
	public static long number_of_pixels;
	public static long number_of_pixels_x_2;
	public static long number_of_pixels_x_3;
	public static long number_of_pixels_x_4;
	public static long row_input;
	public static long row_output;
	public static long pixel_number_input;
	public static long pixel_number_output;
	public static long x;
	public static long y;
	public static long x_padded;
	public static long image_width_x_4;
	public static byte[] image_pixel_data_original;
	public static byte[] image_pixel_data;
	public static int rowstride;
	public static Gdk.Pixbuf pixbuf;

	/// <summary>
	/// Two IDC slots, so one identifier can be kept while another is used for record lookups.
	/// </summary>
	public static long idc_current;
	public static long idc;

	public static int size_of_byte_array;
	public static byte[] byte_array;
	/// <summary>
	/// Pointer form of a byte array, matching the IntPtr results returned by the native read calls.
	/// </summary>
	public static IntPtr byte_array_ptr;

	/// <summary>
	/// Holders for the text, binary and integer values read back from record fields.
	/// </summary>
	public static string nist_txt_field;
	public static IntPtr ptr_nist_txt_field;
	public static IntPtr nist_binary_field;
	public static long nist_int_field;


	// This is the number of records of each type in nist_file
	public static long type2_number_of_records;
	public static long type3_number_of_records;
	public static long type4_number_of_records;
	public static long type5_number_of_records;
	public static long type6_number_of_records;
	public static long type7_number_of_records;
	public static long type8_number_of_records;
	public static long type9_number_of_records;
	public static long type10_number_of_records;
	public static long type13_number_of_records;
	public static long type14_number_of_records;
	public static long type15_number_of_records;
	public static long type16_number_of_records;
	public static long type17_number_of_records;
	public static long type99_number_of_records;

	/// <summary>
	/// One stream, reader and writer shared by every handler, so only one file is open through them
	/// at a time.
	/// </summary>
	public static FileStream fStream;
	public static BinaryReader br;
	public static BinaryWriter bw;
	public static IntPtr hBitmap;
	public static string program_file_path;
	
	public static string filedirectory;
	public static string filename;
	public static string input_filename;
	public static string output_message;
	public static FileInfo fInfo;
	public static string image_compression_code;
	public static IntPtr ptr_image_compression_code;

	public static FileChooserDialog ofd;
	public static Gtk.Image picture;
	private static MessageDialog message_box_dialog;
	private static Button CreateAndInsertButton;
	private static Button ReadAndModifyButton;
	private static Button ReadAndExportButton;
	private static Button ReadSingleFieldButton;
	private static Button DeleteSingleFieldButton;
	private static Button RegisterButton;


	/// <summary>
	/// Every import uses the cdecl convention and ANSI strings, and .NET resolves the shared object
	/// on the first call, so a missing library fails at that call and not at startup.
	/// </summary>
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long RegisterNIST();

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long CreateNewNISTFile();

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long WriteNISTToFile(byte[] filename);
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadNISTByteArray();

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfNISTByteArray();

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadNISTFromFile(byte[] filename);
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadNISTFromMemory(byte[] byte_array, long size_of_byte_array);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long CheckIfRecordTypeExists(long record_type_number);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadNumberOfRecords(long record_type_number);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadIDCofRecord(long record_type_number, long idc);
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadRecordTxtField(long record_type_number, long idc, long record_field_number, byte[] record_field_name);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfRecordTxtField(long record_type_number, long idc, long record_field_number, byte[] record_field_name);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadRecordTxtFieldName(long record_type_number, long idc, long record_field_number);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfRecordTxtFieldName(long record_type_number, long idc, long record_field_number, byte[] record_field_name); 
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadRecordTxtFieldDescription(long record_type_number, long idc, long record_field_number, byte[] record_field_name);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfRecordTxtFieldDescription(long record_type_number, long idc, long record_field_number, byte[] record_field_name);
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadRecordExportedTxtFields(long record_type_number, long idc);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfRecordExportedTxtFields(long record_type_number, long idc);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadRecordBinaryField(long record_type_number, long idc);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long ReadSizeOfRecordBinaryField(long record_type_number, long idc);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr CreateHBITMAPfromRecordBinaryField(long record_type_number, long idc);
	
	/// <summary>
	/// Native image export: width and height come back as 64-bit integers, and the pixel data comes
	/// back as an unmanaged pointer that the wrapper below copies from.
	/// </summary>
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	private static extern int CreateImageFromRecordBinaryField([In] long record_type_number, [In] long idc, [MarshalAs(UnmanagedType.I8), Out] out long width, [MarshalAs(UnmanagedType.I8), Out] out long height, out IntPtr imageData_byte_array);
	
	/// <summary>
	/// Managed wrapper that calls the native export and copies width*height*3 bytes from the
	/// returned pointer into a new array, returning the native result code.
	/// </summary>
	public static int pCreateImageFromRecordBinaryField([In] long record_type_number, [In] long idc, out long width, out long height, out byte[] imageData_byte_array)
	{
		// Stays -1 only if the native call itself throws; otherwise it holds whatever the native
		// call returned.
		int result = -1;
		// Every out parameter gets a default first, because C# requires them to be assigned on
		// every path, including the catch path.
		imageData_byte_array = new byte[1];
		width = 0;
		height = 0;
		
		try
		{
			result = CreateImageFromRecordBinaryField(record_type_number, idc, out width, out height, out imageData_byte_array_ptr);
			// Three bytes per pixel, so a 640 x 480 image gives 640*480*3 = 921,600 bytes to copy.
			int combined_image_dimensions = (int)(width * height * 3);
			imageData_byte_array = new byte[combined_image_dimensions];
			// Copies from unmanaged memory into the managed array; if the copy throws, the caller
			// still receives the new zero-filled array of full size together with the native
			// result.
			Marshal.Copy(imageData_byte_array_ptr, imageData_byte_array, 0, (combined_image_dimensions));
		}
		catch(Exception e)
		{
			// Exceptions are not passed to the caller; they are shown in a modal error dialog that
			// is owned by the main window.
			message_box_dialog = new MessageDialog
				(
				win, 
				DialogFlags.DestroyWithParent, 
				MessageType.Error,
				ButtonsType.Ok, 
				"CreateImageFromRecordBinaryField Exception: " + e.Message
				);
			// Run blocks until the user presses Ok, and then the dialog is destroyed so it does
			// not stay open.
			message_box_dialog.Run ();
			message_box_dialog.Destroy();
		}

		return result;
	}

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long InsertRecordBinaryFieldFromFile(long record_type_number, long idc, byte[] filename);
	
	/// <summary>
	/// Inserts binary data from a caller-supplied buffer, passing the buffer size and the CGA,
	/// CGAint, HLL and VLL values alongside it.
	/// </summary>
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long InsertRecordBinaryFieldFromMemory(long record_type_number, long idc, byte[] input_byte_array, long sizeofinputbytearray, byte[] CGA, long CGAint, long HLL, long VLL);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long InsertRecordTxtField(long record_type_number, long idc, long record_field_number, byte[] record_field_name, byte[] input_data);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long DeleteRecord(long record_type_number, long idc);
	
	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long SetNISTLibErrorReportMode(long nist_error_report_mode);

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static IntPtr ReadNISTLibLastErrorMessage();

	[DllImport("libNIST_library_linux_x86_64.so", CharSet = CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
	public extern static long SetNISTLibTryToDecodeBinaryField(long try_to_decode_binary_field);




	/// <summary>
	/// Closing the main window ends the GTK main loop, which ends the program.
	/// </summary>
	private static void onWindowDelete (object obj, DeleteEventArgs args)
	{
		Application.Quit ();
	}

	/// <summary>
	/// Centers the view by setting each adjustment to the midpoint of its scroll range.
	/// </summary>
	static void CenterScrolledWindow()
	{
		// Pending events are processed first so that Upper and PageSize reflect the content after
		// its size has been recalculated; read any earlier, they can still hold the old size.
		while(Application.EventsPending())
			Application.RunIteration();
		
		Gtk.Adjustment h_adjustment = scrolled_window.Hadjustment;
		// The midpoint is half of the range that can be scrolled: with Upper 2000 and PageSize
		// 800, Value becomes (2000-800)/2 = 600.
		h_adjustment.Value = (h_adjustment.Upper - h_adjustment.PageSize)/2;

		Gtk.Adjustment v_adjustment = scrolled_window.Vadjustment;
		v_adjustment.Value = (v_adjustment.Upper - v_adjustment.PageSize)/2;

		// A second pass applies the new positions before control returns to the caller.
		while(Application.EventsPending())
			Application.RunIteration();
	}

	/// <summary>
	/// Calls the library's registration routine and discards its long return value.
	/// </summary>
	static void RegisterButton_Click(object sender, EventArgs e)
	{
    	RegisterNIST();
	}
}
}
