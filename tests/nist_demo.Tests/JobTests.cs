/*
 * Runs each button handler of the demo window through Gui.Click, which starts Form1.Main, clicks
 * the named private static button field and returns the message-box texts in the order they were
 * shown. Each test then checks those texts and the files the handler leaves in the output folder.
 * Files written by a handler are loaded back with Form1.ReadNISTFromFile, so record counts and
 * fields are read through the same library the program uses. The tests share the input and output
 * folders beside the program, so a test that moves or deletes a file there restores or removes it
 * first.
 */
using System.IO;
using System.Linq;
using Xunit;
using static nist_demo.Tests.Gui;

namespace nist_demo.Tests
{
	// Each job, clicked in the started program as a user would.
	public class JobTests
	{
		/// <summary>
		/// Suffix of each message a handler shows after turning a record's picture into an image on
		/// the form; the export and single-field tests both expect nine of them for sample.nist.
		/// </summary>
		const string Shown = "converted into HBITMAP for showing on form.";

		[Fact]
		public void Create_and_Insert_writes_sample_new_with_the_handlers_records()
		{
			// Deleting first means the read below can only succeed if this click wrote the file
			// again; File.Delete does nothing when the file is absent.
			File.Delete(Output("sample_new.nist"));
			// The confirmation is the last box the handler shows, so Last() is used rather than
			// Single().
			Assert.StartsWith("New NIST file was created", Click("CreateAndInsertButton").Last());
			Form1.ReadNISTFromFile(Text(Output("sample_new.nist")));
			// Select is lazy, so ReadNumberOfRecords runs during Assert.Equal, after the file has
			// been read in, giving one count per type in the same order as the expected array.
			var counts = new[] { 2, 4, 7, 8, 10, 13, 14, 15, 16 }.Select(type => Form1.ReadNumberOfRecords(type));
			Assert.Equal(new long[] { 3, 14, 4, 2, 3, 1, 1, 3, 1 }, counts);
			Assert.Equal("Local Police Station", Field(1, -1, -1, "ORI"));
			// A field number with an empty mnemonic reads by number, here field 31 of the Type-2
			// record with IDC 1.
			Assert.Equal("Watson", Field(2, 1, 31, ""));
			Assert.Equal("11", Field(4, 16, -1, "FGP1"));
			Assert.Equal("1", Field(4, 16, -1, "GCA"));
			Assert.Equal("1000", Field(8, 22, -1, "HLL"));
			Assert.Equal("56", Field(10, 23, -1, "HLL"));
			Assert.Equal("JP2", Field(10, 25, -1, "CGA"));
			Assert.Equal("A01", Field(16, 31, -1, "CSP"));
		}

		[Fact]
		public void Read_and_Modify_replaces_the_records_it_names_in_sample_modified()
		{
			// Single() fails if the handler shows more than one box, so success here means exactly
			// one message.
			Assert.StartsWith("NIST file \"./input/sample.nist\" was read, modified", Click("ReadAndModifyButton").Single());
			Form1.ReadNISTFromFile(Text(Output("sample_modified.nist")));
			Assert.Equal("WSQ", Field(1, -1, -1, "TOT"));
			Assert.Equal("John Doe", Field(2, 0, 30, ""));
			Assert.Equal("Berlin, Germany", Field(2, 0, 32, ""));
			Assert.Equal("6", Field(4, 7, -1, "FGP1"));
			Assert.Equal("FACE", Field(10, 23, -1, "IMT"));
			Assert.Equal("60", Field(10, 23, -1, "HLL"));
			Assert.Equal("0", Field(14, 27, -1, "IMP"));
			// Type-4 still has 14 records, the count the single-field test reads from
			// input/sample.nist, so modifying replaced fields without adding Type-4 records.
			Assert.Equal(14, Form1.ReadNumberOfRecords(4));
			Assert.Equal(3, Form1.ReadNumberOfRecords(10));
		}

		[Fact]
		public void Read_and_Modify_without_input_sample_says_so_and_writes_nothing()
		{
			// Moving the input away makes it missing for the handler; the finally block moves it
			// back even if an assertion fails, because other tests read it.
			File.Move(Input("sample.nist"), Input("sample.away"));
			try
			{
				// Removing any earlier output lets the File.Exists check below show that this
				// click wrote nothing.
				File.Delete(Output("sample_modified.nist"));
				Assert.Equal(new[] { "Error: file ./input/sample.nist does not exist." }, Click("ReadAndModifyButton"));
				Assert.False(File.Exists(Output("sample_modified.nist")));
			}
			finally { File.Move(Input("sample.away"), Input("sample.nist")); }
		}

		[Fact]
		public void Read_and_Export_writes_each_records_text_and_binary_fields_and_shows_the_pictures()
		{
			// The second argument makes Gui's answering timer put input/sample.nist into the
			// chooser and accept it.
			var messages = Click("ReadAndExportButton", Input("sample.nist"));
			Assert.Contains("1.004:IMG\n", File.ReadAllText(Output("type1.txt")));
			Assert.Contains("2.030:Alphonse Gabriel\n", File.ReadAllText(Output("type2_2.txt")));
			// Each exported binary field must equal a given input file byte for byte, although the
			// two names differ.
			Assert.Equal(File.ReadAllBytes(Input("type4_14.wsq")), File.ReadAllBytes(Output("type4_16.wsq")));
			Assert.Equal(File.ReadAllBytes(Input("type7_04.jpg")), File.ReadAllBytes(Output("type7_20.jpg")));
			Assert.Equal(File.ReadAllBytes(Input("type8_02.bin")), File.ReadAllBytes(Output("type8_22.bin")));
			Assert.Equal(File.ReadAllBytes(Input("type10_02.png")), File.ReadAllBytes(Output("type10_24.png")));
			Assert.Equal(File.ReadAllBytes(Input("type10_03.jp2")), File.ReadAllBytes(Output("type10_25.jp2")));
			Assert.Equal(9, messages.Count(message => message.EndsWith(Shown)));
			// Form1.pixbuf is left holding the picture from the handler's final showing, expected
			// at 76 by 96 pixels.
			Assert.Equal((76, 96), (Form1.pixbuf.Width, Form1.pixbuf.Height));
		}

		[Fact]
		public void Read_Single_Field_shows_the_fields_and_pictures_of_the_chosen_file()
		{
			var messages = Click("ReadSingleFieldButton", Input("sample.nist"));
			// messages[0] is the first box shown, and it must carry the Type-1 transaction type.
			Assert.Contains("Type-1 record Type of transaction (TOT) = IMG", messages[0]);
			Assert.Contains("Type-4 number of records = 14", messages);
			Assert.Contains(messages, message => message.Contains("Type-2 (0) record User-defined field (2.030) = James Clerk"));
			Assert.Contains(messages, message => message.Contains("Type-7 (18) record Horizontal line length (HLL) = 44"));
			Assert.Contains(messages, message => message.Contains("Type-8 (21) record Size of binary field = 500000"));
			Assert.Equal(9, messages.Count(message => message.EndsWith(Shown)));
			// Any message text containing Exception fails the test, so a reported error is caught
			// even when the handler does not throw.
			Assert.DoesNotContain(messages, message => message.Contains("Exception"));
			Assert.Equal((76, 96), (Form1.pixbuf.Width, Form1.pixbuf.Height));
		}

		[Fact]
		public void Read_Single_Field_labels_Type9_and_Type13_fields_as_their_own()
		{
			Form1.CreateNewNISTFile();
			Form1.InsertRecordTxtField(9, -1, -1, Text("IMP"), Text("0"));
			// The IDC returned by inserting the image names the record that gets IMP; with the
			// Type-9 record at IDC 0, the new Type-13 record gets IDC 1, as the assertion below
			// expects.
			Form1.InsertRecordTxtField(13, Form1.InsertRecordBinaryFieldFromFile(13, -1, Text(Input("type10_01.jpg"))), -1, Text("IMP"), Text("4"));
			Form1.WriteNISTToFile(Text(Output("labels.nist")));
			var messages = Click("ReadSingleFieldButton", Output("labels.nist"));
			// The newlines on both sides make the label match a whole line of the message, not
			// part of a longer one.
			Assert.Contains(messages, message => message.Contains("\nType-9 record Image designation character (IDC) = 0\n"));
			Assert.Contains(messages, message => message.Contains("\nType-13 record Image designation character (IDC) = 1\nType-13 record Impression type (IMP) = 4\n"));
		}

		[Fact]
		public void Read_Single_Field_and_Read_and_Export_take_Open_with_no_file_chosen_as_Cancel()
		{
			// An empty file string makes Gui emit response-requested with nothing selected; an
			// empty list means the handler closed the chooser without showing any box.
			Assert.Empty(Click("ReadSingleFieldButton", ""));
			Assert.Empty(Click("ReadAndExportButton", ""));
		}

		[Fact]
		public void Delete_Single_Field_writes_sample_of_deletion_with_only_Type1()
		{
			// The first message is the full path of the written file.
			Assert.Equal(Output("sample_of_deletion.nist"), Click("DeleteSingleFieldButton")[0]);
			Form1.ReadNISTFromFile(Text(Output("sample_of_deletion.nist")));
			Assert.All(new[] { 2, 4, 7, 8, 9, 10, 13, 14, 15, 16 }, type => Assert.Equal(0, Form1.CheckIfRecordTypeExists(type)));
			// CNT holding only the Type-1 entry with a count of 0 confirms that no other record is
			// left.
			Assert.Equal("1\x1F" + "0", Field(1, -1, -1, "CNT"));
			Assert.Equal("IMG", Field(1, -1, -1, "TOT"));
		}

		[Fact]
		public void Register_reaches_the_library_which_refuses()
		{
			Assert.Empty(Click("RegisterButton"));
			// The click shows no box, yet RegisterNIST called directly returns -1.
			Assert.Equal(-1, Form1.RegisterNIST());
		}
	}
}
