using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace nist_demo.Tests
{
	// The rules of the NIST library that the jobs rest on, called as the handlers call them.
	public class LibraryTests
	{
		static byte[] Text(string text) => Form1.utf8.GetBytes(text);

		static string Field(long type, long idc, long number, string name) =>
			Marshal.PtrToStringAnsi(Form1.ReadRecordTxtField(type, idc, number, Text(name)));

		static string Output(string name)
		{
			string directory = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "output");
			Directory.CreateDirectory(directory);
			return Path.Combine(directory, name);
		}

		[Fact]
		public void New_records_take_one_more_than_the_highest_IDC_and_CNT_follows_inserts_and_deletes()
		{
			Form1.CreateNewNISTFile();
			Assert.Equal("1\x1F" + "0", Field(1, -1, -1, "CNT"));
			Assert.Equal(0, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("first")));
			Assert.Equal(1, Form1.InsertRecordTxtField(10, -1, -1, Text("IMT"), Text("FACE")));
			Assert.Equal(2, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("second")));
			Assert.Equal(0, Form1.InsertRecordTxtField(2, 0, 31, Text(""), Text("changed")));
			Assert.Equal("1\x1F" + "3\x1E" + "2\x1F" + "00\x1E" + "10\x1F" + "01\x1E" + "2\x1F" + "02", Field(1, -1, -1, "CNT"));

			Form1.DeleteRecord(10, 1);
			Form1.DeleteRecord(2, 2);
			Assert.Equal(1, Form1.InsertRecordTxtField(2, -1, 30, Text(""), Text("third")));
			Assert.Equal("1\x1F" + "2\x1E" + "2\x1F" + "00\x1E" + "2\x1F" + "01", Field(1, -1, -1, "CNT"));
			Assert.Equal(2, Form1.ReadNumberOfRecords(2));
			Assert.Equal(1, Form1.ReadIDCofRecord(2, 2));
			Assert.Equal(0, Form1.CheckIfRecordTypeExists(10));
		}

		[Fact]
		public void A_field_reads_back_by_mnemonic_and_by_number_and_Type1_by_either_idc()
		{
			Form1.CreateNewNISTFile();
			Form1.InsertRecordTxtField(1, -1, -1, Text("TOT"), Text("IMG"));
			long idc = Form1.InsertRecordTxtField(14, -1, -1, Text("HLL"), Text("800"));
			Assert.Equal("IMG", Field(1, -1, 4, ""));
			Assert.Equal("IMG", Field(1, 0, -1, "TOT"));
			Assert.Equal("800", Field(14, idc, 6, ""));
			Assert.Equal("", Field(14, idc, -1, "VLL"));
			Assert.Equal(-1, Form1.InsertRecordTxtField(14, idc, -1, Text("NOSUCH"), Text("1")));
			Assert.Equal("14.001:" + Field(14, idc, 1, "") + "\n14.002:" + idc + "\n14.006:800\n",
				Marshal.PtrToStringAnsi(Form1.ReadRecordExportedTxtFields(14, idc)));
		}

		[Fact]
		public void A_file_that_is_not_NIST_leaves_no_records()
		{
			byte[] bytes = Text("1.001:99\x1D" + "1.002:0500");
			Assert.Equal(-1, Form1.ReadNISTFromMemory(bytes, bytes.Length));
			Assert.Equal(0, Form1.CheckIfRecordTypeExists(1));
		}
	}
}
