/*
 * Both Gtk button handlers load ./input/sample.nist through ReadNISTFromFile, change what was
 * loaded, and save the result under ./output with WriteNISTToFile. ReadAndModifyButton_Click
 * inserts fixed type 1 and type 2 text fields. It then adds image records of types 4, 10 and 14
 * from files next to the input, and after each image inserts text fields on the IDC that the
 * binary insert returned. DeleteSingleFieldButton_Click goes through ten record types and, for
 * each one found, deletes as many records as ReadNumberOfRecords reported. Both handlers share
 * static fields (filedirectory, filename, idc, message_box_dialog) and the window's six action
 * buttons, so each one turns the buttons off and sets a watch cursor first, then undoes both on
 * each of its exit paths.
 */
using Gtk;
using System;
using System.IO;

namespace nist_demo
{
    public partial class Form1
    {
        /// <summary>
        /// Reads the sample, applies a fixed series of inserts and writes sample_modified.nist. The
        /// order of the inserts matters, because every text insert for types 4, 10 and 14 uses
        /// idc_current, which only the binary insert just before it sets.
        /// </summary>
        static void ReadAndModifyButton_Click(object sender, EventArgs e)
        {
                // All six action buttons are made insensitive while the handler works.
                // MessageDialog.Run below spins a nested main loop, so without this a second click
                // could start another handler on the same shared static fields.
                CreateAndInsertButton.Sensitive = false;
                ReadAndModifyButton.Sensitive = false;
                ReadAndExportButton.Sensitive = false;
                ReadSingleFieldButton.Sensitive = false;
                DeleteSingleFieldButton.Sensitive = false;
                RegisterButton.Sensitive = false;

                // The watch cursor is set on the window's GdkWindow; the early return and the
                // normal end both put the arrow cursor back.
                win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Watch);

                // The path is built from program_file_path with the platform separator. For
                // example, a program_file_path of "/opt/app" gives "/opt/app/input/" on Linux, so
                // filename becomes "/opt/app/input/sample.nist".
                filedirectory = program_file_path + Path.DirectorySeparatorChar + "input" + Path.DirectorySeparatorChar;

                filename = filedirectory + "sample.nist";

                // Without the input file there is nothing to modify. The handler shows an error,
                // restores the buttons and cursor itself, and returns before any NIST call is
                // made.
                if (!File.Exists(filename))
                {
                    message_box_dialog = new MessageDialog(win,
                    DialogFlags.DestroyWithParent,
                    MessageType.Info, ButtonsType.Ok,
                    "Error: file ./input/sample.nist does not exist.");

                    // Run blocks until OK is pressed, and it does not close the dialog, so Destroy
                    // must follow before the field is reused for another dialog.
                    message_box_dialog.Run();
                    message_box_dialog.Destroy();

                    // Leaving these lines out would keep every action button disabled after the
                    // early return.
                    CreateAndInsertButton.Sensitive = true;
                    ReadAndModifyButton.Sensitive = true;
                    ReadAndExportButton.Sensitive = true;
                    ReadSingleFieldButton.Sensitive = true;
                    DeleteSingleFieldButton.Sensitive = true;
                    RegisterButton.Sensitive = true;

                    win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Arrow);
                    return;
                }

                // The path is passed as a UTF-8 byte array, as are all names and values below.
                // Every insert and the final write in this handler come after this read.
                ReadNISTFromFile(utf8.GetBytes(filename));

                // In this handler a text insert names its field in one of two ways: by mnemonic
                // with -1 as the field number, or by field number with an empty mnemonic, as the
                // type 2 calls do. The type 1 calls also pass -1 as the IDC.
                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("TOT"), utf8.GetBytes("WSQ"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("DAT"), utf8.GetBytes("20080931"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("PRY"), utf8.GetBytes("2"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("DAI"), utf8.GetBytes("Central Intelligence Agency"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("ORI"), utf8.GetBytes("Police Station"));
     
                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("TCN"), utf8.GetBytes("000000123"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("TCR"), utf8.GetBytes("000000987"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("NSR"), utf8.GetBytes("21.33"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("NTR"), utf8.GetBytes("21.33"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("DOM"), utf8.GetBytes("NORAM"));

                InsertRecordTxtField(1, -1, -1, utf8.GetBytes("GMT"), utf8.GetBytes("20080931170316Z"));

                // idc is set to 0 before the two type 2 inserts, which address fields 30 and 31 by
                // number rather than by mnemonic.
                idc = 0;
                InsertRecordTxtField(2, idc, 30, utf8.GetBytes(""), utf8.GetBytes("John Doe"));
                InsertRecordTxtField(2, idc, 31, utf8.GetBytes(""), utf8.GetBytes("Kelvin"));

                // filedirectory still ends in input/, so the image files below are looked up
                // beside sample.nist.
                filedirectory = program_file_path + Path.DirectorySeparatorChar + "input" + Path.DirectorySeparatorChar;

                filename = filedirectory + "type4_left_thumb.wsq";
               
				// The binary insert returns an IDC, which is kept in idc_current. The three text
				// fields that follow pass it, so they attach to this image's IDC. The next binary
				// insert overwrites idc_current, so a record's text fields must stay between its
				// own binary insert and the next one.
				idc_current = InsertRecordBinaryFieldFromFile(4, 7, utf8.GetBytes(filename));
                
				InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
                InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("FGP1"), utf8.GetBytes("6"));
                InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
                
                // Second type 4 record. Only the file, the second argument to the binary insert
                // (12 instead of 7) and the FGP1 value differ from the first.
                filename = filedirectory + "type4_right_thumb.wsq";
                
				idc_current = InsertRecordBinaryFieldFromFile(4, 12, utf8.GetBytes(filename));
                
				InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
                InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("FGP1"), utf8.GetBytes("1"));
                InsertRecordTxtField(4, idc_current, -1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
                
                // The type 10 record takes eight text fields, set in the same way on the IDC
                // returned for this image.
                filename = filedirectory + "type10_Charles_Luciano_frontal.jpg";
                
				idc_current = InsertRecordBinaryFieldFromFile(10, 23, utf8.GetBytes(filename));
                
				InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("IMT"), utf8.GetBytes("FACE"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("PHD"), utf8.GetBytes("20091217"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("HPS"), utf8.GetBytes("300"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("VPS"), utf8.GetBytes("300"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("CSP"), utf8.GetBytes("RGB"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("POS"), utf8.GetBytes("F"));

                // Second type 10 record. It differs from the previous one in its file, the second
                // argument to the binary insert (24 instead of 23) and the POS value.
                filename = filedirectory + "type10_Charles_Luciano_profile.jpg";
                
				idc_current = InsertRecordBinaryFieldFromFile(10, 24, utf8.GetBytes(filename));
                
				InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("IMT"), utf8.GetBytes("FACE"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("PHD"), utf8.GetBytes("20091217"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("HPS"), utf8.GetBytes("300"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("VPS"), utf8.GetBytes("300"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("CSP"), utf8.GetBytes("RGB"));
                InsertRecordTxtField(10, idc_current, -1, utf8.GetBytes("POS"), utf8.GetBytes("R"));

                // Only one type 14 record is added, with its own set of eight fields.
                filename = filedirectory + "type14_replace_01.wsq";
                
				idc_current = InsertRecordBinaryFieldFromFile(14, 27, utf8.GetBytes(filename));
                
				InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("IMP"), utf8.GetBytes("0"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("TCD"), utf8.GetBytes("19990923"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("SLC"), utf8.GetBytes("2"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("HPS"), utf8.GetBytes("197"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("VPS"), utf8.GetBytes("197"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
                InsertRecordTxtField(14, idc_current, -1, utf8.GetBytes("FGP"), utf8.GetBytes("14"));

                // Output goes to a sibling output/ directory, which is created on first use;
                // Directory.CreateDirectory also creates any missing parent directories.
                filedirectory = program_file_path + Path.DirectorySeparatorChar + "output" + Path.DirectorySeparatorChar;

                if (!Directory.Exists(filedirectory))
                {
                    Directory.CreateDirectory(filedirectory);
                }

                filename = filedirectory + "sample_modified.nist";

                // One call writes the loaded content together with every insert above to
                // output/sample_modified.nist.
                WriteNISTToFile(utf8.GetBytes(filename));

                // The message names relative paths. The real files sit under program_file_path,
                // which need not be the working directory.
                message_box_dialog = new MessageDialog(win,
                DialogFlags.DestroyWithParent,
                MessageType.Info, ButtonsType.Ok,
                "NIST file \"./input/sample.nist\" was read, modified\nand saved as \"./output/sample_modified.nist\"\nPlease use \"NIST viewer\" to see changes in\n\"sample_modified.nist\" file.");

                message_box_dialog.Run();
                message_box_dialog.Destroy();

                // The normal end restores the same six buttons and cursor as the early return, so
                // both paths leave the window usable.
                CreateAndInsertButton.Sensitive = true;
                ReadAndModifyButton.Sensitive = true;
                ReadAndExportButton.Sensitive = true;
                ReadSingleFieldButton.Sensitive = true;
                DeleteSingleFieldButton.Sensitive = true;
                RegisterButton.Sensitive = true;

                win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Arrow);
        }

        /// <summary>
        /// Reads sample.nist, deletes records of the record types listed below, and writes
        /// sample_of_deletion.nist. Type 1 is never passed to DeleteRecord here.
        /// </summary>
        static void DeleteSingleFieldButton_Click(object sender, EventArgs e)
        {
                CreateAndInsertButton.Sensitive = false;
                ReadAndModifyButton.Sensitive = false;
                ReadAndExportButton.Sensitive = false;
                ReadSingleFieldButton.Sensitive = false;
                DeleteSingleFieldButton.Sensitive = false;
                RegisterButton.Sensitive = false;

                win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Watch);

                // The same input path and missing-file handling as in ReadAndModifyButton_Click;
                // the early return must restore the buttons and cursor for the same reason.
                filedirectory = program_file_path + Path.DirectorySeparatorChar + "input" + Path.DirectorySeparatorChar;

                filename = filedirectory + "sample.nist";

                if (!File.Exists(filename))
                {
                    message_box_dialog = new MessageDialog(win,
                    DialogFlags.DestroyWithParent,
                    MessageType.Info, ButtonsType.Ok,
                    "Error: file ./input/sample.nist does not exist.");

                    message_box_dialog.Run();
                    message_box_dialog.Destroy();

                    CreateAndInsertButton.Sensitive = true;
                    ReadAndModifyButton.Sensitive = true;
                    ReadAndExportButton.Sensitive = true;
                    ReadSingleFieldButton.Sensitive = true;
                    DeleteSingleFieldButton.Sensitive = true;
                    RegisterButton.Sensitive = true;

                    win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Arrow);

                    return;
                }

                // Every delete in this handler comes after this read.
                ReadNISTFromFile(utf8.GetBytes(filename));

                // CheckIfRecordTypeExists returns an int. Only the value 1 leads into the delete
                // loop; any other value skips this type.
                if ( CheckIfRecordTypeExists(2) == 1) /*2 - record Variable-Resolution Fingerprint Minutiae Data*/
                {
                    // The count is read once before any delete, so the loop runs exactly that many
                    // passes even though records are removed inside it; a count of 0 or less runs
                    // none. Each pass asks for the IDC with second argument 1 rather than the loop
                    // counter i, then deletes the record with that IDC. For a count of 3,
                    // ReadIDCofRecord(2, 1) is called three times.
                    type2_number_of_records = ReadNumberOfRecords(2);
                    for (int i=1;i<=type2_number_of_records;i++)
                    {
                      idc = ReadIDCofRecord(2, 1);
                      DeleteRecord(2, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(4) == 1) /*4 - record Wavelet Scalar Quantization compressed grayscale fingerprint image*/
                {
                    // Same count-then-delete pattern as type 2. Each block below repeats it with
                    // its own type number and its own count field.
                    type4_number_of_records = ReadNumberOfRecords(4);
                    for (int i=1;i<=type4_number_of_records;i++)
                    {
                       idc = ReadIDCofRecord(4, 1);
                      DeleteRecord(4, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(7) == 1) /*7 - record Variable-Resolution Color Image*/
                {
                    type7_number_of_records = ReadNumberOfRecords(7);
                    for (int i=1;i<=type7_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(7, 1);
                      DeleteRecord(7, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(8) == 1) /*8 - record Variable-Resolution Meta data for Images*/
                {
                    type8_number_of_records = ReadNumberOfRecords(8);
                    for (int i=1;i<=type8_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(8, 1);
                      DeleteRecord(8, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(9) == 1) /*9 - [optional] record Two-Dimensional Compressed Binary Image - Grayscale Fingerprint Minutiae*/
                {
                    type9_number_of_records = ReadNumberOfRecords(9);
                    for (int i=1;i<=type9_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(9, 1);
                      DeleteRecord(9, idc);
                    }
                }
                
                // The type 10 count is stored in type10_number_of_records before any of those
                // records are deleted.
                if ( CheckIfRecordTypeExists(10) == 1) /*10 - record Variable-Resolution Facial, SMT, or Mug Shot Image = Coms and Scars, Marks, and Tattos images*/
                {
                    type10_number_of_records = ReadNumberOfRecords(10);
                    for (int i=1;i<=type10_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(10, 1);                    
						DeleteRecord(10, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(13) == 1) /*13 - record Variable-Resolution Latent Image*/
                {
                    type13_number_of_records = ReadNumberOfRecords(13);
                    for (int i=1;i<=type13_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(13, 1);
                      DeleteRecord(13, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(14) == 1) /*14 - record Variable-Resolution Fingerprint Image*/
                {
                    type14_number_of_records = ReadNumberOfRecords(14);
                    for (int i=1;i<=type14_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(14, 1);                    
						DeleteRecord(14, idc);
                    }
                }
                
                if ( CheckIfRecordTypeExists(15) == 1) /*15 - record Variable-Resolution Palmprint Image*/
                {
                    type15_number_of_records = ReadNumberOfRecords(15);
                    for (int i=1;i<=type15_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(15, 1);                    
						DeleteRecord(15, idc);
                    }
                }
                
                // Type 16 is the last type handled. Any other type present in the file is left as
                // read.
                if ( CheckIfRecordTypeExists(16) == 1) /*16 - available for user defined data*/
                {
                    type16_number_of_records = ReadNumberOfRecords(16);
                    for (int i=1;i<=type16_number_of_records;i++)
                    {
                        idc = ReadIDCofRecord(16, 1);                    
						DeleteRecord(16, idc);
                    }
                }

                // As in the modify handler, the output directory is created if it is missing, and
                // only then is the result written.
                filedirectory = program_file_path + Path.DirectorySeparatorChar + "output" + Path.DirectorySeparatorChar;

                if (!Directory.Exists(filedirectory))
                {
                    Directory.CreateDirectory(filedirectory);
                }

                filename = filedirectory + "sample_of_deletion.nist";

                // Writes what is left after the deletes as output/sample_of_deletion.nist.
                WriteNISTToFile(utf8.GetBytes(filename));

                // The first dialog shows the full path just written, and the second shows the
                // fixed summary text. Each Run blocks until it is dismissed, so the two dialogs
                // appear one after the other.
                message_box_dialog = new MessageDialog(win,
                DialogFlags.DestroyWithParent,
                MessageType.Info, ButtonsType.Ok,
                filename);

                message_box_dialog.Run();
                message_box_dialog.Destroy();

                message_box_dialog = new MessageDialog(win,
                DialogFlags.DestroyWithParent,
                MessageType.Info, ButtonsType.Ok,
                "NIST file \"./input/sample.nist\" was read, modified\nand saved as \"./output/sample_of_deletion.nist\"\nPlease use \"NIST viewer\" to see changes in\n\"sample_of_deletion.nist\" file.");

                message_box_dialog.Run();
                message_box_dialog.Destroy();

                // Re-enabled only after both dialogs are closed, so no action can start while a
                // result is still on screen.
                CreateAndInsertButton.Sensitive = true;
                ReadAndModifyButton.Sensitive = true;
                ReadAndExportButton.Sensitive = true;
                ReadSingleFieldButton.Sensitive = true;
                DeleteSingleFieldButton.Sensitive = true;
                RegisterButton.Sensitive = true;

                win.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Arrow);
        }
    }
}
