/*
 * Reads one chosen file into memory with ReadNISTFromMemory. It then walks record types 1, 2, 4,
 * 7, 8, 9, 10, 13, 14, 15 and 16 in that fixed order. For each type it reads text fields with
 * ReadRecordTxtField and shows them in modal message dialogs. For every type after 2, it also
 * calls pCreateImageFromRecordBinaryField, repacks the returned three-plane pixel bytes into one
 * interleaved RGB buffer, and puts that buffer in the picture widget before the record's dialog
 * opens. All state is held in static fields of Form1, including the buttons, the file chooser, the
 * window, the pixel buffers and the loop indices. The six action buttons stay insensitive for the
 * whole run and are made sensitive again on the cancel path and after the last record type.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Gtk;


namespace nist_demo
{
	public partial class Form1
	{
        /// <summary>
        /// The handler is static, so every field it touches must be a static member of Form1. That
        /// includes the buttons, ofd, win, picture, the pixel arrays and even the loop variables x
        /// and y. All the work runs in one synchronous pass on the GTK thread. Each
        /// MessageDialog.Run nests a main loop, which lets the window redraw, and show the newly
        /// assigned image, while the user reads a dialog.
        /// </summary>
        private static void ReadSingleFieldButton_Click(object sender, EventArgs e)
        {
            // All six action buttons are made insensitive before the file chooser opens, so no
            // other action can be started from them while this handler runs. The same six are set
            // sensitive again in two places: the cancel branch below and the end of the method.
            CreateAndInsertButton.Sensitive = false;
            ReadAndModifyButton.Sensitive = false;
            ReadAndExportButton.Sensitive = false;
            ReadSingleFieldButton.Sensitive = false;
            DeleteSingleFieldButton.Sensitive = false;
            RegisterButton.Sensitive = false;

            // Run shows the chooser modally and returns an int, which is cast to ResponseType.
            // Processing continues only on Accept with a non-null Filename; every other outcome
            // takes the else branch.
            ResponseType response = (ResponseType)ofd.Run();

            if (response == ResponseType.Accept && ofd.Filename != null)
            {
                // The chosen path goes into the shared input_filename field. The chooser is only
                // hidden, not destroyed, so the same ofd instance is still there to Run again on
                // the next click.
                input_filename = ofd.Filename;
                ofd.Hide();
            }
            else
            {
                // Cancel, closing the chooser, or Accept without a filename all end up here. The
                // chooser is hidden, the six buttons are restored, and the method returns. The
                // watch cursor has not been set yet, so this path needs no cursor reset.
                ofd.Hide();

                CreateAndInsertButton.Sensitive = true;
                ReadAndModifyButton.Sensitive = true;
                ReadAndExportButton.Sensitive = true;
                ReadSingleFieldButton.Sensitive = true;
                DeleteSingleFieldButton.Sensitive = true;
                RegisterButton.Sensitive = true;

                return;
            }

            // The watch cursor is set only once a file has been accepted. It stays on the window
            // through every dialog that follows and is replaced by the arrow cursor as the
            // method's last statement.
            win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Watch);

            // The file's length decides how many bytes are requested, so the whole file is read by
            // one ReadBytes call into one array. FileInfo.Length is a long and is narrowed to int
            // here. Example: a 1250000-byte file gives size_of_byte_array 1250000, and
            // ReadBytes(1250000) fills byte_array with all of it.
            fInfo = new FileInfo(input_filename);
            size_of_byte_array = (int)fInfo.Length;
            fStream = new FileStream(input_filename, FileMode.Open, FileAccess.Read);
            br = new BinaryReader(fStream);
            byte_array = br.ReadBytes(size_of_byte_array);
            // Reader and stream are closed once the bytes are in byte_array. After this line the
            // file on disk is not touched again, and all further work uses the in-memory copy
            // only.
            br.Close();
            fStream.Close();
            // The bytes and their count are handed over once, here. Every later query takes only a
            // record type, an IDC or a field selector, never a buffer, so this call has to come
            // before the first CheckIfRecordTypeExists below.
            ReadNISTFromMemory(byte_array, size_of_byte_array);
            // A record type is processed only when CheckIfRecordTypeExists returns exactly 1; any
            // other value skips its whole block. Type 1 is read as a single record: the IDC and
            // field-number arguments are both -1, and each field is picked by the mnemonic passed
            // as UTF-8 bytes.
            if (CheckIfRecordTypeExists(1) == 1)
            {
                // output_message is assigned with = rather than += at the start of each block and
                // of each record. Text from an earlier record type or record therefore never
                // carries into the next dialog.
                output_message = "Type-1 record field values were read using field names\n\n";

                // Marshal.PtrToStringAnsi copies the native null-terminated string into a managed
                // string and returns null for a zero pointer. Appending null to a string adds
                // nothing, so a zero pointer from ReadRecordTxtField shows as an empty value after
                // the equals sign.
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("LEN")));
                output_message += "Type-1 record Logical record length (LEN) = ";
                output_message += nist_txt_field;
                // Each field takes the same three steps: query by mnemonic, append a fixed label,
                // then append the value. nist_txt_field is reused for every query, so only the
                // latest value is held between the two appends.
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("VER")));
                output_message += "\nType-1 record Version number (VER) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("CNT")));
                output_message += "\nType-1 record File content (CNT) = ";
                output_message += nist_txt_field;
                // The label string and the mnemonic in the query are written separately for each
                // field. When adding or renaming a field, both must be changed together, or the
                // dialog will label one key with another key's value.
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("TOT")));
                output_message += "\nType-1 record Type of transaction (TOT) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("DAT")));
                output_message += "\nType-1 record Date (DAT) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("PRY")));
                output_message += "\nType-1 record Priority (PRY) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("DAI")));
                output_message += "\nType-1 record Destination agency identifier (DAI) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("ORI")));
                output_message += "\nType-1 record Originating agency identifier (ORI) = ";
                output_message += nist_txt_field;
                // TCN and TCR sit next to each other with near-identical mnemonics. A typo in
                // either string here still compiles, and it would quietly query the other field.
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("TCN")));
                output_message += "\nType-1 record Transaction control number (TCN) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("TCR")));
                output_message += "\nType-1 record Transaction control reference (TCR) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("NSR")));
                output_message += "\nType-1 record Native scanning resolution (NSR) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("NTR")));
                output_message += "\nType-1 record Nominal transmitting resolution (NTR) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("DOM")));
                output_message += "\nType-1 record Domain name (DOM) = ";
                output_message += nist_txt_field;
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("GMT")));
                output_message += "\nType-1 record Greenwich mean time (GMT) = ";
                output_message += nist_txt_field;
                // DCS is the last of fifteen type-1 mnemonics, from LEN to DCS. All fifteen values
                // are gathered in one string before a single dialog shows them.
                nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(1, -1, -1, utf8.GetBytes("DCS")));
                output_message += "\nType-1 record Directory of character sets (DCS) = ";
                output_message += nist_txt_field;
                // The dialog is parented to win with DestroyWithParent. Run blocks until OK is
                // pressed, and Destroy then releases it, so a new MessageDialog is built for every
                // message in this method.
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
            }
            // Every record type from here on, except type 1, first shows a dialog with its record
            // count, then one dialog per record. The count dialog always appears, even when the
            // count is zero.
            if (CheckIfRecordTypeExists(2) == 1)
            {
                // The count from ReadNumberOfRecords bounds the loop below, which runs counter
                // from 1 to the count inclusive. A count of 0 or less shows the count dialog and
                // then nothing else for type 2.
                type2_number_of_records = ReadNumberOfRecords(2);
                output_message = "Type-2 number of records = " + type2_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type2_number_of_records; counter++)
                {
                    // ReadIDCofRecord maps the 1-based position counter to that record's IDC, and
                    // every field read below selects the record by idc, not by counter. Example:
                    // if the second type-2 record carries IDC 5, counter 2 yields idc 5, and all
                    // five reads use 5.
                    idc = ReadIDCofRecord(2, counter);
                    // Type-2 fields are requested by number (1, 2, 30, 31 and 32) with an empty
                    // name, the reverse of every other type, which passes -1 and a mnemonic. The
                    // labels name them LEN, IDC and 2.030 to 2.032.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(2, idc, 1, utf8.GetBytes("")));
                    output_message = "Type-2 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(2, idc, 2, utf8.GetBytes("")));
                    output_message += "\nType-2 (" + idc.ToString() + ") record Image designation character (IDC) = " + nist_txt_field;
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(2, idc, 30, utf8.GetBytes("")));
                    output_message += "\nType-2 (" + idc.ToString() + ") record User-defined field (2.030) = " + nist_txt_field;
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(2, idc, 31, utf8.GetBytes("")));
                    output_message += "\nType-2 (" + idc.ToString() + ") record User-defined field (2.031) = " + nist_txt_field;
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(2, idc, 32, utf8.GetBytes("")));
                    output_message += "\nType-2 (" + idc.ToString() + ") record User-defined field (2.032) = " + nist_txt_field;
                    // Type 2 has no image step, so its dialog is shown unconditionally, once per
                    // record, right after the five fields are collected.
                    message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                    message_box_dialog.Run();
                    message_box_dialog.Destroy();
                }
            }
            // Type 4 sets the pattern that types 7, 8, 9, 10, 13, 14, 15 and 16 repeat. There is a
            // count dialog, then for each record the text fields are read by mnemonic, an image is
            // fetched, and the record's dialog is shown only if that image has a nonzero size.
            if (CheckIfRecordTypeExists(4) == 1)
            {
                // type4_number_of_records is a separate field for each type. It holds this file's
                // count until the same button is used again.
                type4_number_of_records = ReadNumberOfRecords(4);
                output_message = "Type-4 number of records = " + type4_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type4_number_of_records; counter++)
                {
                    // From type 4 on, each query passes -1 in the field-number slot and names the
                    // field by mnemonic, the same form as type 1 but with the record's idc.
                    idc = ReadIDCofRecord(4, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-4 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Image designation character (IDC) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("IMP")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Impression type (IMP) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Known or most probable Finger position (FGP) = " + nist_txt_field;

                    // FGP and FGP1 through FGP6 are queried as seven independent mnemonics. Each
                    // one gets its own line in the dialog, whether or not it returns a value.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP1")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Known or most probable Finger position (FGP1) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP2")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Second possible Finger position (FGP2) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP3")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Third possible Finger position (FGP3) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP4")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Fourth possible Finger position (FGP4) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP5")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Fifth possible Finger position (FGP5) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("FGP6")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Sixth possible Finger position (FGP6) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("ISR")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Image scanning resolution (ISR) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Horizontal line length (HLL) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Vertical line length (VLL) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(4, idc, -1, utf8.GetBytes("GCA")));
                    output_message += "\nType-4 (" + idc.ToString() + ") record Grayscale compression algorithm (GCA) = " + nist_txt_field;

                    // The binary field size is only reported in the text. The image step below
                    // does not use it and gets its dimensions and pixels from its own call.
                    nist_int_field = ReadSizeOfRecordBinaryField(4, idc);
                    output_message += "\nType-4 (" + idc.ToString() + ") record Size of binary field = " + nist_int_field.ToString();

                    // This call returns width and height as 64-bit out values and the pixel bytes
                    // as a new array. The repacking below reads that array as three consecutive
                    // planes, each width times height bytes long.
                    pCreateImageFromRecordBinaryField(4, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    // The 64-bit dimensions are narrowed to int before any size is computed. If
                    // either comes back 0, no image is built, the picture is left as it was, and
                    // no dialog appears for this record. The next record's assignment to
                    // output_message then replaces the text gathered here.
                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // The single & evaluates both comparisons and gives the same result as && for
                    // these two bools. The block runs only when width and height are both nonzero.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Each output row holds image_width * 4 bytes, the same as rowstride, but
                        // only its first 3 * image_width bytes are written below. The rest keep
                        // the zero that new byte[] starts with. Example: width 500 gives 2000-byte
                        // rows, and bytes 1500 to 1999 of every row stay zero.
                        image_width_x_4 = image_width * 4;
                        // number_of_pixels is the length of one input plane: the second plane
                        // starts at that offset, and the third at number_of_pixels_x_2.
                        // number_of_pixels_x_4 is the output size, height rows of rowstride bytes
                        // each.
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        // A new output array is allocated for each image and stored in the shared
                        // image_pixel_data field, replacing the reference to the previous record's
                        // buffer.
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            // x_padded is reset to 0 for each row and increases by one with every
                            // x. It therefore always equals x inside the inner loop, which puts
                            // each pixel at output column offset 3 * x.
                            x_padded = 0; 
                            // Output rows start every image_width * 4 bytes, while input rows
                            // start every image_width bytes within each plane. The two row bases
                            // therefore differ as soon as y is above 0.
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                // Example with width 3 and height 2: number_of_pixels is 6 and
                                // rowstride is 12. For x 1, y 1 the input index is 1 + 3 = 4 and
                                // the output index is 3 * 1 + 12 = 15. Bytes 15, 16 and 17 then
                                // receive original[4], original[10] and original[16], one from
                                // each plane.
                                pixel_number_input = x + row_input;
                                pixel_number_output = (3 * x_padded) + row_output;
                                // The three writes take one pixel position from planes 0, 1 and 2
                                // and store the values as consecutive bytes of one packed pixel.
                                // The returned array must therefore hold at least 3 *
                                // number_of_pixels bytes for the highest index to exist.
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The Pixbuf is declared as RGB without alpha, at 8 bits per sample, so
                        // three bytes are read per pixel. Each row starts rowstride bytes after
                        // the previous one, so the unwritten tail of each row is never part of the
                        // picture. The final null passes no destroy notification.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null); 
                        // Assigning picture.Pixbuf replaces whatever image was on show. With
                        // several type-4 records, each image appears in turn, and the last one
                        // built stays visible after the loop.
                        picture.Pixbuf = pixbuf;

                        // CenterScrolledWindow is called after the new Pixbuf is set and before
                        // the dialog's Run. The picture is therefore already in place while the
                        // user reads this record's fields.
                        CenterScrolledWindow();

                        // The record's field text and this closing line share one dialog. With two
                        // type-4 records that both yield images, the user sees the count dialog
                        // and then two record dialogs, in counter order.
                        output_message += "\nHigh-resolution grayscale fingerprint image was extracted from type 4 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 7 reads nine mnemonics, from LEN to GCA, plus the binary field size. Its image
            // step is the same as for type 4.
            if (CheckIfRecordTypeExists(7) == 1)
            {
                type7_number_of_records = ReadNumberOfRecords(7);
                output_message = "Type-7 number of records = " + type7_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type7_number_of_records; counter++)
                {
                    // counter is declared in each for statement, so every record-type loop starts
                    // again at 1. idc is a shared field that each iteration overwrites before any
                    // field of that record is read.
                    idc = ReadIDCofRecord(7, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-7 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Image designation character (IDC) = " + nist_txt_field;

                    // IMT and IMD are different mnemonics one letter apart. Both strings and their
                    // labels must stay paired when this list is edited.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("IMT")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Image type (IMT) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("IMD")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Image description (IMD) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("PCN")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Pattern classification (PCN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("IMR")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Image capture resolution (IMR) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Horizontal line length (HLL) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Vertical line length (VLL) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(7, idc, -1, utf8.GetBytes("GCA")));
                    output_message += "\nType-7 (" + idc.ToString() + ") record Gray-scale compression algorithm (GCA) = " + nist_txt_field;

                    // The size is appended as an int through ToString. It belongs only to the
                    // dialog text and plays no part in the image dimensions computed below.
                    nist_int_field = ReadSizeOfRecordBinaryField(7, idc);
                    output_message += "\nType-7 (" + idc.ToString() + ") record Size of binary field = " + nist_int_field.ToString();

                    // The same three out arguments are reused for every record and type, so width,
                    // height and pixel array always describe the most recent call.
                    pCreateImageFromRecordBinaryField(7, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    // As for type 4, a zero width or height skips the image, the picture update
                    // and the dialog for this type-7 record.
                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Example: a 640 by 480 image gives number_of_pixels 307200, a second
                        // plane at 307200, a third at 614400, and an output array of 1228800
                        // bytes.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        // All of these sizes are int arithmetic, so width times height times four
                        // has to fit in an int for the array length and offsets to be exact.
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // With the 640 by 480 example, pixel x 10 of row 2 reads input
                                // index 1280 + 10 = 1290 and writes output bytes 5120 + 30 = 5150
                                // to 5152. It takes its values from indices 1290, 308490 and
                                // 615690.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The rowstride passed to the Pixbuf must equal the row length used in the
                        // loop above, image_width * 4, or the rows would be read at the wrong
                        // offsets.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null); 
                        picture.Pixbuf = pixbuf;

                        // The image is placed before the dialog opens, so it is visible while the
                        // user reads the type-7 fields.
                        CenterScrolledWindow();

                        // Field text, binary size and this line go out together in one dialog per
                        // type-7 record that produced an image.
                        output_message += "\nUser-defined image was extracted from type 7 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 8 reads seven mnemonics, from LEN to VLL, including SIG and SRT. It then
            // reports the binary size and runs the same image step.
            if (CheckIfRecordTypeExists(8) == 1)
            {
                type8_number_of_records = ReadNumberOfRecords(8);
                output_message = "Type-8 number of records = " + type8_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type8_number_of_records; counter++)
                {
                    // ReadIDCofRecord is called with type 8 and the position counter, and the
                    // returned idc is used for all seven queries of that record.
                    idc = ReadIDCofRecord(8, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-8 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Image designation character (IDC) = " + nist_txt_field;

                    // SIG and SRT are consecutive queries whose values go into adjacent dialog
                    // lines.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("SIG")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Signature type (SIG) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("SRT")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Signature representation type (SRT) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("ISR")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Image scanning resolution (ISR) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Horizontal line length (HLL) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(8, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-8 (" + idc.ToString() + ") record Vertical line length (VLL) = " + nist_txt_field;

                    // The binary field size is read for types 4, 7 and 8 only. Later types go
                    // straight from their text fields to the image step.
                    nist_int_field = ReadSizeOfRecordBinaryField(8, idc);
                    output_message += "\nType-8 (" + idc.ToString() + ") record Size of binary field = " + nist_int_field.ToString();

                    // The type argument 8 must match the type used for idc. Otherwise the image
                    // would come from a record other than the one whose fields were just read.
                    pCreateImageFromRecordBinaryField(8, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // Records with no image data, signalled by a zero dimension, produce no type-8
                    // dialog at all.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Per-image values are recomputed from scratch here, so nothing from an
                        // earlier record of a different size carries over.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            // Each row resets its column counter before the inner loop, so every
                            // row starts writing at its own row_output base.
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                pixel_number_output = (3 * x_padded) + row_output;
                                // In the type-8 pass, as in the others, the first byte of each
                                // output pixel comes from plane 0, the second from plane 1 and the
                                // third from plane 2.
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // Eight bits per sample and no alpha tell GDK that each pixel takes
                        // exactly the three bytes written above.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // The dialog opens only after the picture is updated, so each signature
                        // image is on screen while its record's text is shown.
                        output_message += "\nSignature image was extracted from type 8 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 9 reads LEN, IDC, IMP and FMT for every record. It reads eight more fields only
            // for one FMT value and shows its dialog whether or not an image comes back.
            if (CheckIfRecordTypeExists(9) == 1)
            {
                type9_number_of_records = ReadNumberOfRecords(9);
                output_message = "Type-9 number of records = " + type9_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type9_number_of_records; counter++)
                {
                    // As in the other loops, the position counter is turned into an idc first, and
                    // every query for this type-9 record passes that idc.
                    idc = ReadIDCofRecord(9, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-9 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-9 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("IMP")));
                    output_message += "\nType-9 record Impression type (IMP) = ";
                    output_message += nist_txt_field;

                    // FMT is read into nist_txt_field and appended to the text. The value then
                    // stays in the variable, so the condition below tests the FMT value itself.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("FMT")));
                    output_message += "\nType-9 record Minutiae format (FMT) = ";
                    output_message += nist_txt_field;

                    // The eight fields from OFR to MRC are read only when FMT is exactly "S",
                    // compared case-sensitively. Any other value, including null from a zero
                    // pointer, skips them and leaves four fields in the text.
                    if (nist_txt_field == "S")
                    {
                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("OFR")));
                        output_message += "\nType-9 record Originating fingerprint reading system (OFR) = ";
                        output_message += nist_txt_field;

                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("FGP")));
                        output_message += "\nType-9 record Finger position (FGP) = ";
                        output_message += nist_txt_field;

                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("FPC")));
                        output_message += "\nType-9 record Fingerprint pattern classification (FPC) = ";
                        output_message += nist_txt_field;

                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("CRP")));
                        output_message += "\nType-9 record Core position (CRP) = ";
                        output_message += nist_txt_field;

                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("DLT")));
                        output_message += "\nType-9 record Delta(s) position (DLT) = ";
                        output_message += nist_txt_field;

                        // MIN and RDG are queried as separate fields even though both relate to
                        // minutiae; each has its own dialog line.
                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("MIN")));
                        output_message += "\nType-9 record Number of minutiae (MIN) = ";
                        output_message += nist_txt_field;

                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("RDG")));
                        output_message += "\nType-9 record Minutiae ridge count indicator (RDG) = ";
                        output_message += nist_txt_field;

                        // MRC is appended as a single string, however long the native side returns
                        // it, so the dialog can grow with the minutiae data.
                        nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(9, idc, -1, utf8.GetBytes("MRC")));
                        output_message += "\nType-9 record Minutiae and ridge count data (MRC) = ";
                        output_message += nist_txt_field;
                    }

                    // Type 9 tries the image step whatever FMT was, using the same call and out
                    // arguments as the image types.
                    pCreateImageFromRecordBinaryField(9, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // Unlike types 4 to 8 and 10 to 16, type 9 shows a dialog on both branches, so
                    // every type-9 record is reported whether or not an image comes back.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Plane offsets and output size are computed exactly as in the other image
                        // types, from this record's width and height.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // The output index grows by three per pixel within a row and jumps
                                // to the next multiple of image_width * 4 at each new row.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The new Pixbuf replaces any earlier image, including one shown for a
                        // previous record type.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // This message is used when an image was built and placed in the picture.
                        output_message += "\nMinutiae data was extracted from type 9 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                    else
                    {
                        // This branch runs when width or height is 0. The text is still shown,
                        // without an image, and the picture keeps whatever it showed before.
                        output_message += "\nMinutiae data was extracted from type 9 record binary field\nof NIST file.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }

                }
            }
            // Type 10 reads twenty-eight mnemonics, from LEN to COL, and has no binary-size query,
            // going straight to the image step.
            if (CheckIfRecordTypeExists(10) == 1)
            {
                type10_number_of_records = ReadNumberOfRecords(10);
                output_message = "Type-10 number of records = " + type10_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type10_number_of_records; counter++)
                {
                    // idc for the type-10 record at this position. It is also the value printed on
                    // the first line of the dialog text.
                    idc = ReadIDCofRecord(10, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-10 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-10 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    // IMT is one of the first type-10 fields read; the image step further down
                    // does not consult it.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("IMT")));
                    output_message += "\nType-10 record Image type (IMT) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SRC")));
                    output_message += "\nType-10 record Source agency / ORI (SRC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("PHD")));
                    output_message += "\nType-10 record Photo date (PHD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-10 record Horizontal line length (HLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-10 record Vertical line length (VLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SLC")));
                    output_message += "\nType-10 record Scale units (SLC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("HPS")));
                    output_message += "\nType-10 record Horizontal pixel scale (HPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("VPS")));
                    output_message += "\nType-10 record Vertical pixel scale (VPS) = ";
                    output_message += nist_txt_field;

                    // CGA and CSP are only reported as text. The repacking below always treats the
                    // returned bytes as three 8-bit planes, whatever these fields say.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("CGA")));
                    output_message += "\nType-10 record Compression algorithm (CGA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("CSP")));
                    output_message += "\nType-10 record Colorspace (CSP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SAP")));
                    output_message += "\nType-10 record Subject acquisition profile (SAP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("POS")));
                    output_message += "\nType-10 record Subject pose (POS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("POA")));
                    output_message += "\nType-10 record Pose offset angle (POA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("PXS")));
                    output_message += "\nType-10 record Photo description (PXS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("PAS")));
                    output_message += "\nType-10 record Photo acquisition source (PAS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SQS")));
                    output_message += "\nType-10 record Subject quality score (SQS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SPA")));
                    output_message += "\nType-10 record Subject pose angles (SPA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SXS")));
                    output_message += "\nType-10 record Subject facial description (SXS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SEC")));
                    output_message += "\nType-10 record Subject eye color (SEC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SHC")));
                    output_message += "\nType-10 record Subject hair color (SHC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("FFP")));
                    output_message += "\nType-10 record Facial feature points (FFP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("DMM")));
                    output_message += "\nType-10 record Device monitoring mode (DMM) = ";
                    output_message += nist_txt_field;

                    // SMT, SMS and SMD are three separate queries appended in that order, so they
                    // appear together near the end of the dialog.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SMT")));
                    output_message += "\nType-10 record NCIC designation code (SMT) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SMS")));
                    output_message += "\nType-10 record SMT size (SMS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("SMD")));
                    output_message += "\nType-10 record SMT descriptors (SMD) = ";
                    output_message += nist_txt_field;

                    // COL is the last type-10 field; the accumulated text of all twenty-eight
                    // lines is shown in one dialog.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(10, idc, -1, utf8.GetBytes("COL")));
                    output_message += "\nType-10 record Color (COL) = ";
                    output_message += nist_txt_field;

                    // The same out variables as for the other types receive this type-10 record's
                    // width, height and pixel planes.
                    pCreateImageFromRecordBinaryField(10, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // As for types 4 to 8, no dialog appears for a type-10 record whose image has
                    // a zero dimension.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Example: a 480 by 600 image gives 288000 pixels, planes at 0, 288000 and
                        // 576000, and a 1152000-byte output with 1920-byte rows.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // With that 480-wide example, pixel x 0 of row 1 maps to output
                                // index 1920, the start of the second output row, and to input
                                // index 480.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // Width, height and rowstride given here must match the values used to
                        // fill the buffer above.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // The picture is updated and CenterScrolledWindow has already run, so the
                        // image is in view before this dialog blocks.
                        output_message += "\nFacial &amp; SMT image was extracted from type 10 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 13 reads eighteen mnemonics, from LEN to COM, then runs the image step with no
            // binary-size query.
            if (CheckIfRecordTypeExists(13) == 1)
            {
                type13_number_of_records = ReadNumberOfRecords(13);
                output_message = "Type-13 number of records = " + type13_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type13_number_of_records; counter++)
                {
                    // The type-13 idc chosen here is used for all eighteen field reads and for the
                    // image call.
                    idc = ReadIDCofRecord(13, counter);

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-13 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-13 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("IMP")));
                    output_message += "\nType-13 record Impression type (IMP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("SRC")));
                    output_message += "\nType-13 record Source agency / ORI (SRC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("LCD")));
                    output_message += "\nType-13 record Latent capture date (LCD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-13 record Horizontal line length (HLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-13 record Vertical line length (VLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("SLC")));
                    output_message += "\nType-13 record Scale units (SLC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("HPS")));
                    output_message += "\nType-13 record Horizontal pixel scale (HPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("VPS")));
                    output_message += "\nType-13 record Vertical pixel scale (VPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("CGA")));
                    output_message += "\nType-13 record Compression algorithm (CGA) = ";
                    output_message += nist_txt_field;

                    // BPX is reported as text only. The repacking always copies one byte per
                    // sample from each of three planes, whatever BPX says.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("BPX")));
                    output_message += "\nType-13 record Bits per pixel (BPX) = ";
                    output_message += nist_txt_field;

                    // The label calls FGP a finger or palm position here, while types 4, 9 and 14
                    // label the same mnemonic differently; only the label text differs.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("FGP")));
                    output_message += "\nType-13 record Finger / palm position (FGP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("SPD")));
                    output_message += "\nType-13 record Search position descriptors (SPD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("PPC")));
                    output_message += "\nType-13 record Print position coordinates (PPC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("SHPS")));
                    output_message += "\nType-13 record Scanned horizontal pixel scale (SHPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("SVPS")));
                    output_message += "\nType-13 record Scanned vertical pixel scale (SVPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(13, idc, -1, utf8.GetBytes("COM")));
                    output_message += "\nType-13 record Comment (COM) = ";
                    output_message += nist_txt_field;

                    // The image for this type-13 record is requested with the same type and idc as
                    // the fields above.
                    pCreateImageFromRecordBinaryField(13, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // A zero width or height leaves the type-13 text unshown for this record, and
                    // the next iteration overwrites it.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // The output row length is four bytes per pixel, while the loop writes
                        // three. The per-row tail sizes in the earlier examples hold here too.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // Each pixel's output position is three times its column plus the
                                // row base, so for row 0 the writes fill bytes 0 to 3 *
                                // image_width - 1.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The Pixbuf built from the repacked array replaces the shown image for
                        // this type-13 record.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // One dialog per type-13 record with an image, carrying all eighteen
                        // fields and this closing line.
                        output_message += "\nVariable-resolution latent image was extracted from type 13 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 14 reads twenty-five mnemonics, from LEN to DMM, the longest list after type
            // 10. It then runs the image step.
            if (CheckIfRecordTypeExists(14) == 1)
            {
                type14_number_of_records = ReadNumberOfRecords(14);
                output_message = "Type-14 number of records = " + type14_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type14_number_of_records; counter++)
                {
                    // The type-14 idc obtained here selects the record for the field reads and the
                    // image call.
                    idc = ReadIDCofRecord(14, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-14 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-14 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("IMP")));
                    output_message += "\nType-14 record Impression type (IMP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SRC")));
                    output_message += "\nType-14 record Source agency / ORI (SRC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("TCD")));
                    output_message += "\nType-14 record Tenprint capture date (TCD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-14 record Horizontal line length (HLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-14 record Vertical line length (VLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SLC")));
                    output_message += "\nType-14 record Scale units (SLC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("HPS")));
                    output_message += "\nType-14 record Horizontal pixel scale (HPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("VPS")));
                    output_message += "\nType-14 record Vertical pixel scale (VPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("CGA")));
                    output_message += "\nType-14 record Compression algorithm (CGA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("BPX")));
                    output_message += "\nType-14 record Bits per pixel (BPX) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("FGP")));
                    output_message += "\nType-14 record Finger position (FGP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("PPD")));
                    output_message += "\nType-14 record Print position descriptors (PPD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("PPC")));
                    output_message += "\nType-14 record Print position coordinates (PPC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SHPS")));
                    output_message += "\nType-14 record Scanned horizontal pixel scale (SHPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SVPS")));
                    output_message += "\nType-14 record Scanned vertical pixel scale (SVPS) = ";
                    output_message += nist_txt_field;

                    // AMP is read and shown like any other field; nothing below branches on its
                    // value.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("AMP")));
                    output_message += "\nType-14 record Amputated or bandaged (AMP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("COM")));
                    output_message += "\nType-14 record Comment (COM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SEG")));
                    output_message += "\nType-14 record Finger segment position(s) (SEG) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("NQM")));
                    output_message += "\nType-14 record NIST quality metric (NQM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("SQM")));
                    output_message += "\nType-14 record Segmentation quality metric (SQM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("FQM")));
                    output_message += "\nType-14 record Fingerprint quality metric (FQM) = ";
                    output_message += nist_txt_field;

                    // SEG and ASEG are separate mnemonics; both are read and shown, SEG before the
                    // three quality metrics and ASEG after them.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("ASEG")));
                    output_message += "\nType-14 record Alternate finger segment position(s) (ASEG) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(14, idc, -1, utf8.GetBytes("DMM")));
                    output_message += "\nType-14 record Device monitoring mode (DMM) = ";
                    output_message += nist_txt_field;

                    // The image call for type 14 follows the text fields, as in every
                    // image-bearing type.
                    pCreateImageFromRecordBinaryField(14, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // Type-14 records that return a zero dimension produce no dialog, so their
                    // twenty-five field values are not shown.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // The same four-bytes-per-pixel row length as above, and the same
                        // requirement that width times height times four fits in an int.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // Example: with width 800, pixel x 799 of row 0 writes output
                                // bytes 2397 to 2399. The bytes from 2400 to 3199 of that row stay
                                // zero.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // RGB, no alpha, eight bits per sample, and the rowstride used when
                        // filling: the same four settings as for every other image here.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // The type-14 record's fields and this line share one dialog, opened after
                        // the image is in place.
                        output_message += "\nVariable-resolution fingerprint image was extracted from type 14 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 15 reads eighteen mnemonics, from LEN to DMM, then runs the image step.
            if (CheckIfRecordTypeExists(15) == 1)
            {
                type15_number_of_records = ReadNumberOfRecords(15);
                output_message = "Type-15 number of records = " + type15_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type15_number_of_records; counter++)
                {
                    // The idc for this type-15 position is fetched once, then passed to all
                    // eighteen queries.
                    idc = ReadIDCofRecord(15, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-15 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-15 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("IMP")));
                    output_message += "\nType-15 record Impression type (IMP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("SRC")));
                    output_message += "\nType-15 record Source agency/ORI (SRC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("PCD")));
                    output_message += "\nType-15 record Palmprint capture date (PCD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-15 record Horizontal line length (HLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-15 record Vertical line length (VLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("SLC")));
                    output_message += "\nType-15 record Scale units (SLC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("HPS")));
                    output_message += "\nType-15 record Horizontal pixel scale (HPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("VPS")));
                    output_message += "\nType-15 record Vertical pixel scale (VPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("CGA")));
                    output_message += "\nType-15 record Compression algorithm (CGA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("BPX")));
                    output_message += "\nType-15 record Bits per pixel (BPX) = ";
                    output_message += nist_txt_field;

                    // PLP is the only position field queried for type 15; there is no FGP query in
                    // this block.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("PLP")));
                    output_message += "\nType-15 record Palmprint position PLP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("SHPS")));
                    output_message += "\nType-15 record Scanned horizontal pixel scale (SHPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("SVPS")));
                    output_message += "\nType-15 record Scanned vertical pixel scale (SVPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("COM")));
                    output_message += "\nType-15 record Comment (COM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("PQM")));
                    output_message += "\nType-15 record Palmprint quality metric (PQM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(15,idc, -1, utf8.GetBytes("DMM")));
                    output_message += "\nType-15 record Device monitoring mode (DMM) = ";
                    output_message += nist_txt_field;

                    // The type-15 image is requested with the same idc as its fields, so text and
                    // picture describe the same record.
                    pCreateImageFromRecordBinaryField(15, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // A zero width or height here skips both the picture update and the type-15
                    // dialog.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // Example: a 2000 by 2000 image gives 4000000 pixels per plane, planes at
                        // 4000000 and 8000000, and a 16000000-byte output array.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // In that 2000-wide example the last pixel, x 1999 of row 1999,
                                // reads input index 3999999 and writes output bytes 7999997 to
                                // 7999999 of row 1999.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The Pixbuf is built over the newly filled type-15 buffer and replaces
                        // the shown image.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // The dialog for this type-15 record opens only after the picture shows
                        // its palm image.
                        output_message += "\nVariable-resolution palmprint image was extracted from type 15 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }
            // Type 16 reads eighteen mnemonics, from LEN to DMM, and is the last type checked.
            if (CheckIfRecordTypeExists(16) == 1)
            {
                type16_number_of_records = ReadNumberOfRecords(16);
                output_message = "Type-16 number of records = " + type16_number_of_records.ToString();
                message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                message_box_dialog.Run();
                message_box_dialog.Destroy();
                for (int counter = 1; counter <= type16_number_of_records; counter++)
                {
                    // The idc for this type-16 position is used for its fields and for the image
                    // call below.
                    idc = ReadIDCofRecord(16, counter);
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("LEN")));
                    output_message = "Type-16 (" + idc.ToString() + ") record Logical record length (LEN) = " + nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("IDC")));
                    output_message += "\nType-16 record Image designation character (IDC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("UDI")));
                    output_message += "\nType-16 record User-Defined Image (UDI) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("SRC")));
                    output_message += "\nType-16 record Source Agency / ORI (SRC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("UTD")));
                    output_message += "\nType-16 record User-Defined Testing Date (UTD) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("HLL")));
                    output_message += "\nType-16 record Horizontal Line Length (HLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("VLL")));
                    output_message += "\nType-16 record Vertical Line Length (VLL) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("SLC")));
                    output_message += "\nType-16 record Scale Units (SLC) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("HPS")));
                    output_message += "\nType-16 record Horizontal Pixel Scale (HPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("VPS")));
                    output_message += "\nType-16 record Vertical Pixel Scale (VPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("CGA")));
                    output_message += "\nType-16 record Compression Algorithm (CGA) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("BPX")));
                    output_message += "\nType-16 record Bits Per Pixel (BPX) = ";
                    output_message += nist_txt_field;

                    // CSP is only displayed. The repacking does not look at it and always builds
                    // an RGB buffer from three planes.
                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("CSP")));
                    output_message += "\nType-16 record Color Space (CSP) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("SHPS")));
                    output_message += "\nType-16 record Scanned Horizontal Pixel Scale (SHPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("SVPS")));
                    output_message += "\nType-16 record Scanned Vertical Pixel Scale (SVPS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("COM")));
                    output_message += "\nType-16 record Comment (COM) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("UQS")));
                    output_message += "\nType-16 record User-Defined Testing Image Quality Score (UQS) = ";
                    output_message += nist_txt_field;

                    nist_txt_field = Marshal.PtrToStringAnsi(ReadRecordTxtField(16, idc, -1, utf8.GetBytes("DMM")));
                    output_message += "\nType-16 record Device Monitoring Mode (DMM) = ";
                    output_message += nist_txt_field;

                    // The image for the type-16 record is requested after its text fields, as for
                    // the other image types.
                    pCreateImageFromRecordBinaryField(16, idc, out image_width_64, out image_height_64, out image_pixel_data_original);

                    image_width = (int)image_width_64;
                    image_height = (int)image_height_64;
                    // As in the other image types, a record whose image has a zero dimension
                    // produces no dialog.
                    if ((image_width != 0) & (image_height != 0))
                    {
                        //Allocate memory for converting single-channel (grayscale) pixel data into RGB format 
                        rowstride = image_width * 4;
                        // The buffer layout matches every earlier type: rows of image_width * 4
                        // bytes, three of every four bytes written per pixel.
                        image_width_x_4 = image_width * 4;
                        number_of_pixels = image_width * image_height;
                        number_of_pixels_x_2 = number_of_pixels * 2;
                        number_of_pixels_x_3 = number_of_pixels * 3;
                        number_of_pixels_x_4 = number_of_pixels * 4;
                        image_pixel_data = new byte[number_of_pixels_x_4];

                        //Because .NET Gdk.Pixbuf.Pixbuf expects row-wise padding to make the 
                        //number of columns divisible by four, we have to do these additional operations,  
                        //even though the NIST file did not provide any padding. 
                        //This also performs the conversion of grayscale to RGB simultaneously.
                        for (y = 0; y < image_height; y++)
                        {
                            x_padded = 0;
                            row_output = image_width_x_4 * y;
                            row_input = image_width * y;
                            for (x = 0; x < image_width; x++)
                            {
                                pixel_number_input = x + row_input;
                                // The output position is again three times the column plus
                                // image_width * 4 times the row.
                                pixel_number_output = (3 * x_padded) + row_output;
                                image_pixel_data[pixel_number_output] = image_pixel_data_original[pixel_number_input];
                                image_pixel_data[pixel_number_output + 1] = image_pixel_data_original[pixel_number_input + number_of_pixels];
                                image_pixel_data[pixel_number_output + 2] = image_pixel_data_original[pixel_number_input + number_of_pixels_x_2];
                                x_padded = x_padded + 1;
                            }
                        }
                        // The Pixbuf built here is the last one created in the method if this
                        // record has an image, so it is the image left on screen afterwards.
                        pixbuf = new Gdk.Pixbuf(image_pixel_data, false, 8, image_width, image_height, rowstride, null);
                        picture.Pixbuf = pixbuf;

                        CenterScrolledWindow();

                        // The final per-record dialog shown for type 16.
                        output_message += "\nVariable-resolution user-defined testing image was extracted from type 16 record binary field\nof NIST file and converted into HBITMAP for showing on form.";
                        message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, output_message);
                        message_box_dialog.Run();
                        message_box_dialog.Destroy();
                    }
                }
            }

            // This point is reached after all eleven record-type blocks, whether or not any of
            // those types existed in the file. The six buttons made insensitive at the start are
            // restored here.
            CreateAndInsertButton.Sensitive = true;
            ReadAndModifyButton.Sensitive = true;
            ReadAndExportButton.Sensitive = true;
            ReadSingleFieldButton.Sensitive = true;
            DeleteSingleFieldButton.Sensitive = true;
            RegisterButton.Sensitive = true;

            // The arrow cursor ends the busy state that began once the file was accepted.
            win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Arrow);
        }
    }
}
