/*
 * Calls Form1's library entry points directly, without the window, to pin down the behaviour the
 * button handlers rely on: how IDCs are handed out, how the Type-1 CNT field tracks records, how
 * fields read back, how binary fields set image fields and how files round-trip. Each test starts
 * with CreateNewNISTFile or a ReadNIST call, because the calls take no file handle and every later
 * call reads and changes the one file loaded. Strings go in as UTF-8 bytes through Gui.Text and
 * come back as ANSI strings through Gui.Field.
 */
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static nist_demo.Tests.Gui;

namespace nist_demo.Tests
{
	// The rules of the NIST library that the jobs rest on, called as the handlers call them.
	public class LibraryTests
	{
		[Fact]
		public void New_records_take_one_more_than_the_highest_IDC_and_CNT_follows_inserts_and_deletes()
		{
			Form1.CreateNewNISTFile();
			// A fresh file's CNT holds only the Type-1 entry, counting 0 other records.
			Assert.Equal("1\x1F" + "0", Field(1, -1, -1, "CNT"));
			// With -1 for idc a new record is made; the first gets IDC 0 and each later one of any
			// type gets one more than the highest so far, so Type-10 gets 1 and the next Type-2
			// gets 2.
			Assert.Equal(0, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("first")));
			Assert.Equal(1, Form1.InsertRecordTxtField(10, -1, -1, Text("IMT"), Text("FACE")));
			Assert.Equal(2, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("second")));
			// Naming an existing IDC writes into that record and returns its IDC instead of making
			// a new one.
			Assert.Equal(0, Form1.InsertRecordTxtField(2, 0, 31, Text(""), Text("changed")));
			// CNT splits type and value with 0x1F and entries with 0x1E: the Type-1 entry counts 3
			// others, then Type-2 00, Type-10 01 and Type-2 02 follow in insertion order.
			Assert.Equal("1\x1F" + "3\x1E" + "2\x1F" + "00\x1E" + "10\x1F" + "01\x1E" + "2\x1F" + "02", Field(1, -1, -1, "CNT"));

			Form1.DeleteRecord(10, 1);
			Form1.DeleteRecord(2, 2);
			// After IDCs 1 and 2 are deleted the highest left is 0, so the new record gets 1
			// again.
			Assert.Equal(1, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("third")));
			Assert.Equal("1\x1F" + "2\x1E" + "2\x1F" + "00\x1E" + "2\x1F" + "01", Field(1, -1, -1, "CNT"));
			Assert.Equal(2, Form1.ReadNumberOfRecords(2));
			// With the second argument 2, ReadIDCofRecord gives 1, the IDC of the second Type-2
			// record in order.
			Assert.Equal(1, Form1.ReadIDCofRecord(2, 2));
			Assert.Equal(0, Form1.CheckIfRecordTypeExists(10));
		}

		[Fact]
		public void A_field_reads_back_by_mnemonic_and_by_number_and_Type1_by_either_idc()
		{
			Form1.CreateNewNISTFile();
			Form1.InsertRecordTxtField(1, -1, -1, Text("TOT"), Text("IMG"));
			long idc = Form1.InsertRecordTxtField(14, -1, -1, Text("HLL"), Text("800"));
			// Field number 4 reads the same value as mnemonic TOT, and idc -1 and 0 both reach the
			// single Type-1 record.
			Assert.Equal("IMG", Field(1, -1, 4, ""));
			Assert.Equal("IMG", Field(1, 0, -1, "TOT"));
			Assert.Equal("800", Field(14, idc, 6, ""));
			// A field that was never set reads back as an empty string, not null.
			Assert.Equal("", Field(14, idc, -1, "VLL"));
			// An unknown mnemonic makes the insert return -1.
			Assert.Equal(-1, Form1.InsertRecordTxtField(14, idc, -1, Text("NOSUCH"), Text("1")));
			// The export lists each field as type.number:value and a newline in field-number
			// order, including fields 1 and 2 that the library fills itself; field 2 holds the
			// IDC.
			Assert.Equal("14.001:" + Field(14, idc, 1, "") + "\n14.002:" + idc + "\n14.006:800\n",
				Marshal.PtrToStringAnsi(Form1.ReadRecordExportedTxtFields(14, idc)));
		}

		// A picture of 2 by 1 pixels, red then blue, saved in that format.
		static string Picture(string name, string format)
		{
			// Six bytes of RGB without alpha, 8 bits per sample, 2 wide, 1 high and 6 bytes per
			// row.
			new Gdk.Pixbuf(new byte[] { 255, 0, 0, 0, 0, 255 }, false, 8, 2, 1, 6).Save(Output(name), format);
			return Output(name);
		}

		[Fact]
		public void A_binary_field_replaces_a_records_data_or_makes_a_record_with_its_own_or_the_next_IDC()
		{
			string png = Picture("two.png", "png"), jpeg = Picture("two.jpg", "jpeg");
			Form1.CreateNewNISTFile();
			Assert.Equal(0, Form1.InsertRecordBinaryFieldFromFile(10, -1, Text(jpeg)));
			Form1.InsertRecordTxtField(10, 0, -1, Text("IMT"), Text("SCAR"));
			Assert.Equal("JPEGB", Field(10, 0, -1, "CGA"));
			// Inserting the PNG into record 0 replaces its data and sets CGA again but keeps IMT,
			// as checked below.
			Assert.Equal(0, Form1.InsertRecordBinaryFieldFromFile(10, 0, Text(png)));
			// A given IDC that no record has yet makes a record under that IDC, here 7.
			Assert.Equal(7, Form1.InsertRecordBinaryFieldFromFile(7, 7, Text(jpeg)));
			// The next new record takes one more than the highest IDC, 7, so it gets 8.
			Assert.Equal(8, Form1.InsertRecordBinaryFieldFromFile(10, -1, Text(png)));
			// A missing file returns -1 and adds no record, so Type-10 still has two records
			// below.
			Assert.Equal(-1, Form1.InsertRecordBinaryFieldFromFile(10, -1, Text(Output("no such file"))));

			Assert.Equal(2, Form1.ReadNumberOfRecords(10));
			Assert.Equal("SCAR", Field(10, 0, -1, "IMT"));
			Assert.Equal("PNG", Field(10, 0, -1, "CGA"));
			Assert.Equal(new FileInfo(png).Length, Form1.ReadSizeOfRecordBinaryField(10, 0));
			// The picture's 2 by 1 size fills HLL and VLL.
			Assert.Equal("2", Field(7, 7, -1, "HLL"));
			Assert.Equal("1", Field(7, 7, -1, "VLL"));
			Assert.Equal("2", Field(7, 7, -1, "GCA"));
		}

		[Fact]
		public void A_picture_comes_as_red_then_green_then_blue_planes_and_uncompressed_data_as_gray()
		{
			string gray = Output("gray.bin");
			File.WriteAllBytes(gray, new byte[] { 10, 200 });
			Form1.CreateNewNISTFile();
			long png = Form1.InsertRecordBinaryFieldFromFile(10, -1, Text(Picture("two.png", "png")));
			// Two raw bytes with no image header, whose 2 by 1 size comes only from the HLL and
			// VLL set next.
			long raw = Form1.InsertRecordBinaryFieldFromFile(8, -1, Text(gray));
			Form1.InsertRecordTxtField(8, raw, -1, Text("HLL"), Text("2"));
			Form1.InsertRecordTxtField(8, raw, -1, Text("VLL"), Text("1"));

			// Pixels come back as whole planes: all red values, then all green, then all blue, so
			// the red then blue picture gives 255,0 then 0,0 then 0,255.
			Form1.pCreateImageFromRecordBinaryField(10, png, out long width, out long height, out byte[] pixels);
			Assert.Equal((2, 1), (width, height));
			Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, pixels);
			Form1.pCreateImageFromRecordBinaryField(8, raw, out width, out height, out pixels);
			Assert.Equal((2, 1), (width, height));
			// Uncompressed data is taken as gray, so each of the three planes repeats the bytes 10
			// and 200.
			Assert.Equal(new byte[] { 10, 200, 10, 200, 10, 200 }, pixels);
		}

		[Fact]
		public void A_file_read_and_written_again_unchanged_gives_the_same_bytes()
		{
			// Reading a file and writing it back without changes must reproduce it byte for byte.
			Assert.Equal(0, Form1.ReadNISTFromFile(Text(Input("sample.nist"))));
			Assert.Equal(0, Form1.WriteNISTToFile(Text(Output("again.nist"))));
			Assert.Equal(File.ReadAllBytes(Input("sample.nist")), File.ReadAllBytes(Output("again.nist")));
		}

		[Fact]
		public void A_file_that_is_not_NIST_leaves_no_records()
		{
			byte[] bytes = Text("1.001:99\x1D" + "1.002:0500");
			// The library rejects this fragment, and the read returns -1.
			Assert.Equal(-1, Form1.ReadNISTFromMemory(bytes, bytes.Length));
			// The failed read leaves no records, not even a Type-1 record.
			Assert.Equal(0, Form1.CheckIfRecordTypeExists(1));
		}
	}
}
