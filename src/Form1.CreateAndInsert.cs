/*
 * Builds a new NIST file from fixed sample data when the create button is clicked, then saves it.
 * The handler disables every action button and shows a busy cursor, then calls CreateNewNISTFile.
 * It inserts Type-1 and Type-2 text fields, followed by Type-4, 7, 8, 10, 13, 14, 15 and 16
 * records. Each of those records is started from a file in the input folder and then given text
 * fields. Work is shared through static Form1 fields, chiefly idc_current, filedirectory, filename
 * and message_box_dialog. WriteNISTToFile runs after all insertions.
 */
namespace nist_demo;
using Gtk;
using System;
using System.IO;
public partial class Form1 { /* class Form1 */
//---------------------------------------------------------------------------
private static void CreateAndInsertButton_Click (object sender, EventArgs e) {
   // All six action buttons are disabled before any work starts. Each MessageDialog.Run below
   // spins a nested GTK main loop, so without this a click could start another handler partway
   // through this one, and that handler would use the same static fields.
   CreateAndInsertButton.Sensitive = false;
   ReadAndModifyButton.Sensitive = false;
   ReadAndExportButton.Sensitive = false;
   ReadSingleFieldButton.Sensitive = false;
   DeleteSingleFieldButton.Sensitive = false;  
   RegisterButton.Sensitive = false;
   // The watch cursor is set on the main window's GdkWindow and stays until the arrow is restored
   // on the last line of the method, including while the dialogs below are open.
   win.GdkWindow.Cursor = new Gdk.Cursor (Gdk.CursorType.Watch);
   //**************
   CreateNewNISTFile();
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-1 and Type-2 records...");
   // Run blocks until the user presses Ok, and Destroy then frees the dialog. The same pair
   // follows every message below, so each record group waits for one click before it is inserted.
   message_box_dialog .Run(); message_box_dialog .Destroy();
   // These insertions need the new file created by CreateNewNISTFile above. Type-1 fields are
   // named by text: both numeric arguments are -1, and the name and value are passed as UTF-8
   // bytes. The return value is ignored for Type-1.
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("TOT"), utf8.GetBytes("IMG"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("DAT"), utf8.GetBytes("20081031"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("PRY"), utf8.GetBytes("1"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("DAI"), utf8.GetBytes("Central Police Station"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("ORI"), utf8.GetBytes("Local Police Station"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("TCN"), utf8.GetBytes("000045321"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("TCR"), utf8.GetBytes("0000078901"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("NSR"), utf8.GetBytes("19.69"));
   // NSR and NTR receive the same value. The DAT and GMT values are fixed text written here, not
   // read from the clock, so every run produces the same Type-1 content.
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("NTR"), utf8.GetBytes("19.69"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("DOM"), utf8.GetBytes("NORAM"));
   InsertRecordTxtField(1,-1,-1, utf8.GetBytes("GMT"), utf8.GetBytes("20081031152345Z"));
   // Type-2 fields use the other form: an empty name and an explicit field number (30, 31 or 32).
   // The field-30 call passes -1 as its second argument, and its result is stored in idc_current.
   idc_current = InsertRecordTxtField(2,-1,30, utf8.GetBytes(""), utf8.GetBytes("James Clerk"));
   // The calls for fields 31 and 32 pass idc_current back as their second argument, so they refer
   // to whatever the preceding field-30 call returned. The stored value must not change between
   // these calls.
   InsertRecordTxtField(2,idc_current,31, utf8.GetBytes(""), utf8.GetBytes("Maxwell"));
   InsertRecordTxtField(2,idc_current,32, utf8.GetBytes(""), utf8.GetBytes("Berlin, Germany"));
   // idc_current is overwritten here, and the value from the first triple is lost. Any further
   // field for the first group has to be inserted before this line.
   idc_current = InsertRecordTxtField(2,-1,30, utf8.GetBytes(""), utf8.GetBytes("John Smith"));
   InsertRecordTxtField(2,idc_current,31, utf8.GetBytes(""), utf8.GetBytes("Watson"));
   InsertRecordTxtField(2,idc_current,32, utf8.GetBytes(""), utf8.GetBytes("London, UK"));
   idc_current = InsertRecordTxtField(2,-1,30, utf8.GetBytes(""), utf8.GetBytes("Alphonse Gabriel"));
   InsertRecordTxtField(2,idc_current,31, utf8.GetBytes(""), utf8.GetBytes("Al Capone"));
   InsertRecordTxtField(2,idc_current,32, utf8.GetBytes(""), utf8.GetBytes("New York, USA"));
   //=========================================================
   filedirectory = program_file_path + Path.DirectorySeparatorChar + @"input" + Path.DirectorySeparatorChar;
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-4 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   // Paths are built by plain string concatenation. For example, a program_file_path of "/app"
   // gives "/app/input/type4_01.wsq". The path is then handed over as UTF-8 bytes, not as a
   // string.
   filename = filedirectory + @"type4_01.wsq"; 
   // InsertRecordBinaryFieldFromFile gets the record type, -1 and the file path, and its result
   // replaces idc_current. The text-field calls that follow pass this value back, so the binary
   // call must come first in every block.
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   // Each Type-4 text field is named by text (field number -1), with the same value in all
   // fourteen blocks for IMP and ISR.
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   // Across the fourteen Type-4 blocks, FGP1 runs 10, 9 … 1 for files 01 to 10, then 14, 13, 12,
   // 11 for files 11 to 14. A file and its FGP1 value must be edited together.
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("10"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_02.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("9"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_03.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("8"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_04.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("7"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_05.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("6"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_06.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("5"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_07.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("4"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_08.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_09.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("2"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_10.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("1"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_11.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("14"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_12.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("13"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_13.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("12"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //-----
   filename = filedirectory + @"type4_14.wsq"; 
   idc_current = InsertRecordBinaryFieldFromFile(4,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("FGP1"), utf8.GetBytes("11"));
   InsertRecordTxtField(4,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-7 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   // Type-7 blocks repeat the Type-4 pattern with JPEG files and two text fields. The four blocks
   // differ only in the file and the IMD value (25, 26, 21, 22).
   filename = filedirectory + @"type7_01.jpg"; 
   idc_current = InsertRecordBinaryFieldFromFile(7,-1,utf8.GetBytes(filename));
   // IMT is the same in all four Type-7 blocks.
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("1"));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMD"), utf8.GetBytes("25"));
   //-----
   filename = filedirectory + @"type7_02.jpg"; 
   idc_current = InsertRecordBinaryFieldFromFile(7,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("1"));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMD"), utf8.GetBytes("26"));
   //-----
   filename = filedirectory + @"type7_03.jpg"; 
   idc_current = InsertRecordBinaryFieldFromFile(7,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("1"));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMD"), utf8.GetBytes("21"));
   //-----
   filename = filedirectory + @"type7_04.jpg"; 
   idc_current = InsertRecordBinaryFieldFromFile(7,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("1"));
   InsertRecordTxtField(7,idc_current,-1, utf8.GetBytes("IMD"), utf8.GetBytes("22"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-8 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type8_01.bin"; 
   // The two Type-8 blocks read .bin files instead of images. They differ only in the file and the
   // SIG value (0, then 1). SRT, ISR, HLL and VLL are equal.
   idc_current = InsertRecordBinaryFieldFromFile(8,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("SIG"), utf8.GetBytes("0"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("SRT"), utf8.GetBytes("0"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("HLL"), utf8.GetBytes("1000"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("VLL"), utf8.GetBytes("500"));
   //-----
   filename = filedirectory + @"type8_02.bin"; 
   idc_current = InsertRecordBinaryFieldFromFile(8,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("SIG"), utf8.GetBytes("1"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("SRT"), utf8.GetBytes("0"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("ISR"), utf8.GetBytes("1"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("HLL"), utf8.GetBytes("1000"));
   InsertRecordTxtField(8,idc_current,-1, utf8.GetBytes("VLL"), utf8.GetBytes("500"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-10 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type10_01.jpg";
   // The three Type-10 blocks load JPEG, PNG and JPEG 2000 files through the same call. The file
   // extension is the only thing that differs between them at this step.
   idc_current = InsertRecordBinaryFieldFromFile(10,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("FACE"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("PHD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("CSP"), utf8.GetBytes("RGB"));
   // POS is the one text field that differs between the Type-10 blocks: F, R and A in turn. The
   // other seven fields repeat unchanged.
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("POS"), utf8.GetBytes("F"));
   //-----
   filename = filedirectory + @"type10_02.png";
   idc_current = InsertRecordBinaryFieldFromFile(10,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("FACE"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("PHD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("CSP"), utf8.GetBytes("RGB"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("POS"), utf8.GetBytes("R"));
   //-----
   filename = filedirectory + @"type10_03.jp2"; 
   idc_current = InsertRecordBinaryFieldFromFile(10,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("IMT"), utf8.GetBytes("FACE"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("PHD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("300"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("CSP"), utf8.GetBytes("RGB"));
   InsertRecordTxtField(10,idc_current,-1, utf8.GetBytes("POS"), utf8.GetBytes("A"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-13 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type13_01.wsq";
   // Types 13 and 14 each get a single record with eight text fields. Their values match except
   // IMP (6 versus 3) and the name of the date field (LCD versus TCD).
   idc_current = InsertRecordBinaryFieldFromFile(13,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("6"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("MDNISTVIP"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("LCD"), utf8.GetBytes("19990707"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("2"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("197"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("197"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(13,idc_current,-1, utf8.GetBytes("FGP"), utf8.GetBytes("8"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-14 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type14_01.wsq";
   idc_current = InsertRecordBinaryFieldFromFile(14,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("3"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("MDNISTVIP"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("TCD"), utf8.GetBytes("19990707"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("2"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("197"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("197"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(14,idc_current,-1, utf8.GetBytes("FGP"), utf8.GetBytes("8"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-15 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type15_01.wsq";
   // The three Type-15 blocks are identical apart from the input file and PLP (24, 25, 27). CGA is
   // given as text matching the .wsq inputs.
   idc_current = InsertRecordBinaryFieldFromFile(15,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("10"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PCD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("CGA"), utf8.GetBytes("WSQ"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PLP"), utf8.GetBytes("24"));
   //-----
   filename = filedirectory + @"type15_02.wsq";
   idc_current = InsertRecordBinaryFieldFromFile(15,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("10"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PCD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("CGA"), utf8.GetBytes("WSQ"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PLP"), utf8.GetBytes("25"));
   //----
   filename = filedirectory + @"type15_03.wsq";
   idc_current = InsertRecordBinaryFieldFromFile(15,-1,utf8.GetBytes(filename));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("IMP"), utf8.GetBytes("10"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PCD"), utf8.GetBytes("20091217"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("CGA"), utf8.GetBytes("WSQ"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(15,idc_current,-1, utf8.GetBytes("PLP"), utf8.GetBytes("27"));
   //=========================================================
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, @"Inserting/replacing Type-16 records...");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   filename = filedirectory + @"type16_01.wsq";
   // The single Type-16 record carries seven text fields. Unlike Types 13, 14 and 15, it sets no
   // IMP field, and it adds CSP.
   idc_current = InsertRecordBinaryFieldFromFile(16,-1,utf8.GetBytes(filename)); 
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("SRC"), utf8.GetBytes("Ixvifen"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("SLC"), utf8.GetBytes("1"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("HPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("VPS"), utf8.GetBytes("500"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("CGA"), utf8.GetBytes("WSQ"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("BPX"), utf8.GetBytes("8"));
   InsertRecordTxtField(16,idc_current,-1, utf8.GetBytes("CSP"), utf8.GetBytes("A01"));
   //=========================================================
   filedirectory = program_file_path + Path.DirectorySeparatorChar + @"output" + Path.DirectorySeparatorChar;
   // filedirectory is reused and now points at the output folder. Directory.CreateDirectory also
   // creates any missing parent folders; the Exists check only skips the call when the folder is
   // already there.
   if(!Directory.Exists(filedirectory)){ Directory.CreateDirectory(filedirectory); }
   // The output name is fixed, so every run writes to the same path in the output folder.
   filename = filedirectory + @"sample_new.nist";
   // WriteNISTToFile runs only after every insertion above, so the saved file reflects all of
   // them. As with the inputs, the path is passed as UTF-8 bytes.
   WriteNISTToFile(utf8.GetBytes(filename));
   // The message shows the path as ./output/sample_new.nist relative to the program folder. The
   // real path is the one built from program_file_path above.
   message_box_dialog = new MessageDialog(win, DialogFlags.DestroyWithParent, MessageType.Info, ButtonsType.Ok, 
	"New NIST file was created, modified and saved as" +
	"\n\"./output/sample_new.nist\"" +
	"\nPlease use \"NIST viewer\" to view" +
	"\n\"sample_new.nist\" file.");
   message_box_dialog .Run(); message_box_dialog .Destroy();
   //=========================================================
   //Enable the buttons
   CreateAndInsertButton.Sensitive = true;
   // Re-enabling mirrors the disabling at the start, button for button. It is reached only after
   // the final dialog is closed.
   ReadAndModifyButton.Sensitive = true;
   ReadAndExportButton.Sensitive = true;
   ReadSingleFieldButton.Sensitive = true;
   DeleteSingleFieldButton.Sensitive = true;  
   RegisterButton.Sensitive = true;
   // Restoring the arrow cursor is the last step, matching the watch cursor set before any work
   // began.
   win.GdkWindow.Cursor = new Gdk.Cursor (Gdk.CursorType.Arrow);
} /* function CreateAndInsertButton_Click */
} /* class Form1 */
