/*
 * Reads a file the user picks, hands its bytes to ReadNISTFromMemory, then checks record types 1,
 * 2, 4, 7, 8, 9, 10, 13, 14, 15 and 16 in that order and exports each record found to an output
 * folder beside the program. Text fields go to typeN_IDC.txt, or type1.txt for Type-1. Every other
 * type except Type-2 also saves its binary field, with an extension taken from a compression code
 * or fixed per type. That field is then decoded through pCreateImageFromRecordBinaryField,
 * repacked into an RGB Pixbuf and shown in the picture widget, with a modal message for each
 * image. All work runs on the GTK thread through static fields of the partial Form1 class, which
 * are overwritten record after record. The action buttons are disabled at the start and re-enabled
 * both on cancel and at the normal end.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Gdk;
using Gtk;

namespace nist_demo
{
	public partial class Form1
	{
		/// <summary>
		/// Click handler that takes nothing from sender or e; being static, every widget, buffer
		/// and counter it touches is a static member of Form1, so values left in those fields by
		/// one record are simply overwritten by the next.
		/// </summary>
		private static void ReadAndExportButton_Click(object sender, EventArgs e)
		{
			// All six action buttons go insensitive before the chooser runs, because Run on the
			// chooser and on every MessageDialog below spins a nested main loop, and without this
			// another action could start midway and overwrite the same static buffers.
			CreateAndInsertButton.Sensitive = false;
			ReadAndModifyButton.Sensitive = false;
			ReadAndExportButton.Sensitive = false;
			ReadSingleFieldButton.Sensitive = false;
			DeleteSingleFieldButton.Sensitive = false;
			RegisterButton.Sensitive = false;
			// Only Accept together with a non-null filename goes on; cancelling, closing the
			// chooser, or accepting with no file selected all take the else branch.
			if((ResponseType)ofd.Run() == ResponseType.Accept && ofd.Filename != null)
			{
				// The path is kept before the chooser is hidden; Hide rather than Destroy keeps
				// ofd alive, so the same chooser is shown again on the next click.
				input_filename = ofd.Filename;
				ofd.Hide();
			}
			else
			{
				// This early return has to undo the disabling itself, since the re-enable block at
				// the end of the method is never reached from here.
				ofd.Hide();
				
				CreateAndInsertButton.Sensitive = true;
				ReadAndModifyButton.Sensitive = true;
				ReadAndExportButton.Sensitive = true;
				ReadSingleFieldButton.Sensitive = true;
				DeleteSingleFieldButton.Sensitive = true;
				RegisterButton.Sensitive = true;
				return;
			}

			// The busy cursor is set only once a file has been accepted, so the cancel path needs
			// no reset; the matching Arrow cursor is set on the method's last line.
			win.GdkWindow.Cursor = new Cursor(CursorType.Watch);

			// The folder path ends with a separator so names can be appended directly, e.g.
			// "type1.txt" becomes program_file_path/output/type1.txt; an existing folder is kept
			// as is, along with any files in it that this run does not overwrite.
			filedirectory = program_file_path + Path.DirectorySeparatorChar + "output" + Path.DirectorySeparatorChar;
			if(!Directory.Exists(filedirectory))
				Directory.CreateDirectory(filedirectory);

			fInfo = new FileInfo(input_filename);
			// The length is cast to int and used as the ReadBytes count, so the whole file is read
			// into one array in a single call.
			size_of_byte_array = (int)fInfo.Length;
			fStream = new FileStream(input_filename, FileMode.Open, FileAccess.Read);
			br = new BinaryReader(fStream);
			// byte_array is shared and is reused further down for binary fields, so the raw file
			// bytes live in it only until ReadNISTFromMemory has been given them.
			byte_array = br.ReadBytes(size_of_byte_array);
			// The reader is closed before its stream; both are reassigned below for every output
			// file.
			br.Close();
			fStream.Close();

			// Every query after this passes only a record type and an IDC, never a buffer or
			// handle, so they all work on what this call loaded and must come after it.
			ReadNISTFromMemory(byte_array, size_of_byte_array);

			// A result of 1 means the type is present and any other value skips the block; Type-1
			// is queried with IDC 0 as a single record, and only its text is exported, always
			// under the fixed name type1.txt.
			if(CheckIfRecordTypeExists(1) == 1)
			{
				// The size is fetched here, but unlike the later blocks this one writes the file
				// without testing it.
				size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(1, 0);
				ptr_nist_txt_field = ReadRecordExportedTxtFields(1, 0);
				// The native call returns a pointer to a null-terminated string; PtrToStringAnsi
				// copies it into a managed string, stopping at the first zero byte.
				nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
				filename = filedirectory + "type1.txt";
				// FileMode.CreateNew throws if the file already exists, so any file left by an
				// earlier run is deleted first; together the two steps overwrite it.
				if(File.Exists(filename)) File.Delete(filename);
				fStream = new FileStream(filename, FileMode.CreateNew);
				bw = new BinaryWriter(fStream);
				// The string is turned back into bytes with the shared encoding field;
				// BinaryWriter.Write(byte[]) writes the array raw, with no length prefix.
				bw.Write(encoding.GetBytes(nist_txt_field));
				bw.Close();
				fStream.Close();
				
				// Run blocks until OK is pressed and Destroy then frees the dialog; a new dialog
				// is built for every message, none is reused.
				message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, "Type-1 record text field was exported to file ./output/type1.txt");
				message_box_dialog.Run();
				message_box_dialog.Destroy();
			}
			
			// Type-2 can hold several records: ordinals run from 1 to the count, and
			// ReadIDCofRecord maps each ordinal to the IDC the other calls are keyed by; a count
			// of 0 skips the loop.
			if(CheckIfRecordTypeExists(2) == 1)
			{
				type2_number_of_records = ReadNumberOfRecords(2);
				for(int record_number = 1; record_number <= type2_number_of_records; ++record_number)
				{
					idc = ReadIDCofRecord(2, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(2, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(2, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					// A zero size means there is no text to export, so that record gets neither a
					// file nor a dialog; for example a record with IDC 3 produces
					// output/type2_3.txt and one message naming it.
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type2_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
						
						message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, "Type-2 record text field was exported to file ./output/type2_" + idc.ToString() + ".txt");
						message_box_dialog.Run();
						message_box_dialog.Destroy();
					}
				}
			}

			// Type-4 is the first image block; Types 7, 10, 13, 14, 15 and 16 repeat its steps,
			// while 8 and 9 use a fixed extension instead of a code lookup; each record yields up
			// to a text file, a binary file and, when decoding gives a nonzero size, a shown
			// image.
			if(CheckIfRecordTypeExists(4) == 1)
			{
				type4_number_of_records = ReadNumberOfRecords(4);
				for(int record_number = 1; record_number <= type4_number_of_records; ++record_number)
				{
					idc = ReadIDCofRecord(4, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(4, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(4, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					// Unlike Type-2, the text export here raises no dialog of its own; its path is
					// named in the image message built further down.
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type4_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// size_of_byte_array is reused: from here it holds the binary field's length,
					// and the text size read above is no longer needed.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(4, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(4, idc);
						byte_array = new byte[size_of_byte_array];
						// Exactly size bytes are copied out of native memory into a fresh managed
						// array of the same length, so the file written below holds the field byte
						// for byte.
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The text of the field named by "GCA" is read from the same record, with
						// -1 passed through to ReadRecordTxtField unchanged; the resulting string
						// picks the extension below.
						ptr_image_compression_code = ReadRecordTxtField(4, idc, -1, utf8.GetBytes("GCA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						// filename and output_message both start without an extension, and each
						// branch appends the same one to both, so the message names the file
						// actually written.
						filename = filedirectory + "type4_" + idc.ToString();
						output_message = "Type-4 record text field was exported to file ./output/type4_" + idc.ToString() + ".txt.\n\nType-4 record binary field was exported to file ./output/type4_" + idc.ToString();
						// Each branch accepts a numeric code or a name, e.g. "2" or "JPEGB" both
						// give .jpg and "5" gives .jp2; comparisons are exact and case-sensitive,
						// and a code matching no branch, or a null string, leaves both the file
						// name and the message without an extension.
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						// The closing text is appended after the extension, so it follows the file
						// name whichever branch was taken.
						output_message += "\n\nHigh-resolution grayscale fingerprint image was extracted from Type-4 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						// The same delete-then-CreateNew pair as for the text files, so a binary
						// file from an earlier run is replaced.
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// Decodes this record's binary field on the native side and returns width,
						// height and pixel data; width and height arrive as 64-bit values and are
						// narrowed to int here.
						pCreateImageFromRecordBinaryField(4, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						// A zero width or height means there is nothing to show: the binary file
						// is already on disk, but no Pixbuf is built and no dialog appears for
						// this record.
						if(!(image_width == 0 || image_height == 0))
						{
							// Each output row is width*4 bytes, of which only the first width*3
							// get RGB values, one byte each; the rest stay zero from allocation,
							// and Pixbuf steps over them because the rowstride is larger than
							// width*3.
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							// The decoded data is read as planar: three blocks of number_of_pixels
							// bytes each, starting at offsets 0, n and 2n, one block per output
							// channel.
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							// A new zero-filled buffer is made for each image, sized
							// width*height*4 to match rowstride times height.
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								// x and x_padded advance together from 0; the output offset is
								// computed from x_padded and the input offset from x.
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									// For a 3x2 image, n=6: pixel x=1, y=1 has input index
									// 1+3*1=4, so its bytes come from 4, 10 and 16 and land at
									// output 3*1+12*1=15, 16 and 17; row 1 spans bytes 12 to 23,
									// and 21 to 23 are padding.
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							// has_alpha false with 8 bits per sample makes Pixbuf read three bytes
							// per pixel from each row; null is passed as the destroy callback.
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							// The picture's image is replaced, so with several image records each
							// dialog appears while its own image is shown, and the last decoded
							// image stays after the method returns.
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							// The message built above only appears when decoding gave a nonzero
							// size, so a record whose image cannot be shown gets its files written
							// with no message.
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
			
			// Type-7 follows the Type-4 steps exactly, including reading the compression code from
			// the field named "GCA".
			if(CheckIfRecordTypeExists(7) == 1)
			{
				type7_number_of_records = ReadNumberOfRecords(7);
				for(int record_number = 1; record_number <= type7_number_of_records; ++record_number)
				{
					// Files are named by IDC, not by ordinal, so the record with IDC 6 gives
					// type7_6.txt and type7_6 plus the extension chosen below.
					idc = ReadIDCofRecord(7, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(7, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(7, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type7_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// The binary size is queried separately from the text size; a record with text
					// but no binary field still gets its .txt written above.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(7, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(7, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The returned string decides only the file extension and the wording of
						// the message; decoding below does not receive it.
						ptr_image_compression_code = ReadRecordTxtField(7, idc, -1, utf8.GetBytes("GCA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type7_" + idc.ToString();
						output_message = "Type-7 record text field was exported to file ./output/type7_" + idc.ToString() + ".txt.\n\nType-7 record binary field was exported to file ./output/type7_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						output_message += "\n\nUser-defined image was extracted from Type-7 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// The same native decode as for Type-4; the out values replace those left
						// by any earlier record.
						pCreateImageFromRecordBinaryField(7, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						// Zero width or height again skips the Pixbuf and the dialog, leaving only
						// the saved files.
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-8 reads no compression field: its binary field is always saved with .bin, e.g.
			// IDC 2 gives output/type8_2.bin, and it still goes through the same decode and
			// display steps.
			if(CheckIfRecordTypeExists(8) == 1)
			{
				type8_number_of_records = ReadNumberOfRecords(8);
				for(int record_number = 1; record_number <= type8_number_of_records; ++record_number)
				{
					// IDC lookup, text size and string fetch run for every record, even when the
					// size turns out to be zero and no text file is written.
					idc = ReadIDCofRecord(8, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(8, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(8, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type8_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// From here size_of_byte_array holds the binary length; zero skips the file,
					// the decode and the dialog for this record.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(8, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(8, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The name and the whole message are complete at this point, because no
						// extension branch follows for this type.
						filename = filedirectory + "type8_" + idc.ToString() + ".bin";
						output_message = "Type-8 record text field was exported to file ./output/type8_" + idc.ToString() + ".txt.\n\nType-8 record binary field was exported to file ./output/type8_" + idc.ToString() + ".bin";
						output_message += "\n\nSignature image was extracted from Type-8 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// The same planar repack below applies, so the result is shown as three
						// 8-bit channels like the other types.
						pCreateImageFromRecordBinaryField(8, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-9 also skips the compression lookup and always writes its binary field with
			// .wsq, e.g. IDC 4 gives output/type9_4.wsq.
			if(CheckIfRecordTypeExists(9) == 1)
			{
				type9_number_of_records = ReadNumberOfRecords(9);
				for(int record_number = 1; record_number <= type9_number_of_records; ++record_number)
				{
					// Ordinals start at 1, matching the loop bounds used by every block, and the
					// count is read once before the loop.
					idc = ReadIDCofRecord(9, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(9, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(9, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type9_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// As in the other blocks, the binary length is checked before
					// ReadRecordBinaryField is called, so that call is reached only for nonempty
					// fields.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(9, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(9, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The extension is fixed here and does not depend on any field of the
						// record.
						filename = filedirectory + "type9_" + idc.ToString() + ".wsq";
						output_message = "Type-9 record text field was exported to file ./output/type9_" + idc.ToString() + ".txt.\n\nType-9 record binary field was exported to file ./output/type9_" + idc.ToString() + ".wsq";
						output_message += "\n\nMinutiae data was extracted from Type-9 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// Even with the fixed extension, display still needs a nonzero width and
						// height back from this decode.
						pCreateImageFromRecordBinaryField(9, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// From Type-10 on, the compression code is read from the field named "CGA" instead of
			// "GCA"; the extension mapping after it is the same.
			if(CheckIfRecordTypeExists(10) == 1)
			{
				type10_number_of_records = ReadNumberOfRecords(10);
				for(int record_number = 1; record_number <= type10_number_of_records; ++record_number)
				{
					// Type-10 records are exported one by one in ordinal order, so their dialogs
					// appear in that order too.
					idc = ReadIDCofRecord(10, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(10, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(10, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type10_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// Zero here means only the .txt, if any, exists for this record.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(10, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(10, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The returned string again only chooses the extension; codes "0" or
						// "NONE" give .bin.
						ptr_image_compression_code = ReadRecordTxtField(10, idc, -1, utf8.GetBytes("CGA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type10_" + idc.ToString();
						output_message = "Type-10 record text field was exported to file ./output/type10_" + idc.ToString() + ".txt.\n\nType-10 record binary field was exported to file ./output/type10_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						// This closing text starts with a single newline, where the other types
						// use two.
						output_message += "\nFacial &amp; SMT image was extracted from type 10 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// The native decode gets the type and IDC only, the same keys as the
						// export calls above.
						pCreateImageFromRecordBinaryField(10, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						// rowstride and the buffer sizes below are recomputed for every image,
						// since each record can have a different width and height.
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-13 repeats the Type-10 steps, reading its code from the "CGA" field.
			if(CheckIfRecordTypeExists(13) == 1)
			{
				type13_number_of_records = ReadNumberOfRecords(13);
				for(int record_number = 1; record_number <= type13_number_of_records; ++record_number)
				{
					// The IDC here goes into both the .txt name and the binary file name, so a
					// record's two files share one prefix.
					idc = ReadIDCofRecord(13, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(13, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(13, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type13_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					// Binary length for this IDC; when nonzero it is also the exact length of the
					// managed copy.
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(13, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(13, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// Codes "4" and "JP2" both give .jp2 for this type as for the others.
						ptr_image_compression_code = ReadRecordTxtField(13, idc, -1, utf8.GetBytes("CGA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type13_" + idc.ToString();
						output_message = "Type-13 record text field was exported to file ./output/type13_" + idc.ToString() + ".txt.\n\nType-13 record binary field was exported to file ./output/type13_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						output_message += "\n\nVariable-resolution latent image was extracted from Type-13 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// Width and height are narrowed to int before being used in the
						// multiplications below.
						pCreateImageFromRecordBinaryField(13, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-14 uses the same steps and "CGA" lookup as Types 10 and 13.
			if(CheckIfRecordTypeExists(14) == 1)
			{
				type14_number_of_records = ReadNumberOfRecords(14);
				for(int record_number = 1; record_number <= type14_number_of_records; ++record_number)
				{
					// Each Type-14 ordinal maps to its own IDC, and that IDC keys every later call
					// in this iteration.
					idc = ReadIDCofRecord(14, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(14, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(14, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type14_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(14, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(14, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// For example a code of "1", "WSQ" or "WSQ20" gives output/type14_IDC.wsq.
						ptr_image_compression_code = ReadRecordTxtField(14, idc, -1, utf8.GetBytes("CGA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type14_" + idc.ToString();
						output_message = "Type-14 record text field was exported to file ./output/type14_" + idc.ToString() + ".txt.\n\nType-14 record binary field was exported to file ./output/type14_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						output_message += "\n\nVariable-resolution fingerprint image was extracted from Type-14 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// The decoded data for this record replaces the data from the previous
						// one.
						pCreateImageFromRecordBinaryField(14, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-15 repeats the same steps, again with the "CGA" lookup.
			if(CheckIfRecordTypeExists(15) == 1)
			{
				type15_number_of_records = ReadNumberOfRecords(15);
				for(int record_number = 1; record_number <= type15_number_of_records; ++record_number)
				{
					// The count read above is fixed for this loop, so records are visited from
					// ordinal 1 up to it.
					idc = ReadIDCofRecord(15, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(15, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(15, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type15_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(15, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(15, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// "6" or "PNG" gives .png; anything unmatched leaves the name without an
						// extension.
						ptr_image_compression_code = ReadRecordTxtField(15, idc, -1, utf8.GetBytes("CGA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type15_" + idc.ToString();
						output_message = "Type-15 record text field was exported to file ./output/type15_" + idc.ToString() + ".txt.\n\nType-15 record binary field was exported to file ./output/type15_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						output_message += "\n\nVariable-resolution palmprint image was extracted from Type-15 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// Display still needs nonzero width and height from this decode.
						pCreateImageFromRecordBinaryField(15, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Type-16 is the last type checked, with the same steps and "CGA" lookup as Type-15.
			if(CheckIfRecordTypeExists(16) == 1)
			{
				type16_number_of_records = ReadNumberOfRecords(16);
				for(int record_number = 1; record_number <= type16_number_of_records; ++record_number)
				{
					// The same IDC-keyed naming applies, e.g. IDC 1 gives type16_1.txt.
					idc = ReadIDCofRecord(16, record_number);
					size_of_byte_array = (int)ReadSizeOfRecordExportedTxtFields(16, idc);
					ptr_nist_txt_field = ReadRecordExportedTxtFields(16, idc);
					nist_txt_field = Marshal.PtrToStringAnsi(ptr_nist_txt_field);
					if(size_of_byte_array != 0)
					{
						filename = filedirectory + "type16_" + idc.ToString() + ".txt";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(encoding.GetBytes(nist_txt_field));
						bw.Close();
						fStream.Close();
					}
					
					size_of_byte_array = (int)ReadSizeOfRecordBinaryField(16, idc);
					if(size_of_byte_array != 0)
					{
						nist_binary_field = ReadRecordBinaryField(16, idc);
						byte_array = new byte[size_of_byte_array];
						Marshal.Copy(nist_binary_field, byte_array, 0, size_of_byte_array);
						// The compression text for this record sets both the file extension and
						// the message ending.
						ptr_image_compression_code = ReadRecordTxtField(16, idc, -1, utf8.GetBytes("CGA"));
						image_compression_code = Marshal.PtrToStringAnsi(ptr_image_compression_code);
						filename = filedirectory + "type16_" + idc.ToString();
						output_message = "Type-16 record text field was exported to file ./output/type16_" + idc.ToString() + ".txt.\n\nType-16 record binary field was exported to file ./output/type16_" + idc.ToString();
						if((image_compression_code == "0" || image_compression_code == "NONE"))
						{
							filename += ".bin";
							output_message += ".bin.";
						}
						else if(image_compression_code == "1" || image_compression_code == "WSQ20" || image_compression_code == "WSQ")
						{
							filename += ".wsq";
							output_message += ".wsq.";
						}
						else if(image_compression_code == "2" || image_compression_code == "JPEGB" || image_compression_code == "3" || image_compression_code == "JPEGL")
						{
							filename += ".jpg";
							output_message += ".jpg.";
						}
						else if(image_compression_code == "4" || image_compression_code == "JP2" || image_compression_code == "5" || image_compression_code == "JP2L")
						{
							filename += ".jp2";
							output_message += ".jp2.";
						}
						else if((image_compression_code == "6" || image_compression_code == "PNG"))
						{
							filename += ".png";
							output_message += ".png.";
						}
						output_message += "\n\nVariable-resolution user-defined testing image was extracted from Type-16 record\nbinary field of NIST file and converted into HBITMAP for showing on form.";
						if(File.Exists(filename)) File.Delete(filename);
						fStream = new FileStream(filename, FileMode.CreateNew);
						bw = new BinaryWriter(fStream);
						bw.Write(byte_array);
						bw.Close();
						fStream.Close();
						// This decode is the last one in the method, so a Type-16 image, when
						// present, is what stays shown afterwards.
						pCreateImageFromRecordBinaryField(16, idc, out image_width_64, out image_height_64, out image_pixel_data_original);
						image_width = (int)image_width_64;
						image_height = (int)image_height_64;
						
						if(!(image_width == 0 || image_height == 0))
						{
							rowstride = image_width * 4;
							image_width_x_4 = image_width * 4;
							number_of_pixels = image_width * image_height;
							number_of_pixels_x_2 = number_of_pixels * 2;
							number_of_pixels_x_3 = number_of_pixels * 3;
							number_of_pixels_x_4 = number_of_pixels * 4;
							image_pixel_data = new byte[number_of_pixels_x_4];
							for(y = 0; y < image_height; ++y)
							{
								row_output = image_width_x_4 * y;
								row_input = image_width * y;
								for(x = x_padded = 0; x < image_width; ++x, ++x_padded)
								{
									pixel_number_input = x + (image_width * y);
									pixel_number_output = (3 * x_padded) + (image_width_x_4 * y);
									image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
									image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
									image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
								}
							}
							// The Pixbuf is built over this record's newly made buffer with the
							// stride computed above.
							pixbuf = new Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
							picture.Pixbuf = pixbuf;
							CenterScrolledWindow();
							
							message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
							message_box_dialog.Run();
							message_box_dialog.Destroy();
						}
					}
				}
			}
		
			// Reached after every type has been handled; the cancel path re-enables the same six
			// buttons and returns before this point.
			CreateAndInsertButton.Sensitive = true;
			ReadAndModifyButton.Sensitive = true;
			ReadAndExportButton.Sensitive = true;
			ReadSingleFieldButton.Sensitive = true;
			DeleteSingleFieldButton.Sensitive = true;
			RegisterButton.Sensitive = true;

			// Puts back the normal cursor after the busy one set once the file was accepted.
			win.GdkWindow.Cursor = new Cursor(CursorType.Arrow);
		}
	}
}
