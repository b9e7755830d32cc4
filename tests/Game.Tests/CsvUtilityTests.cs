/*
 * Checks CsvUtility.Parser.ParseHeadAndTail on text read through a StringReader: the first record
 * becomes the header, blank lines are dropped whether they end in \r\n or \n, and quoted fields
 * keep their commas, doubled quotes and line breaks.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;

	public class CsvUtilityTests
	{
		private static CsvUtility.Table<System.Collections.Generic.IList<string>> Parse(string text)
		{
			using (var reader = new StringReader(text))
			{
				return CsvUtility.Parser.ParseHeadAndTail(reader);
			}
		}

		[Fact]
		public void FirstRecordIsTheHeaderAndBlankLinesAreSkipped()
		{
			var table = Parse("Key,Comment,English\r\nhello,,Hello\r\n\r\nbye,x,Bye\n");
			Assert.Equal(new[] { "Key", "Comment", "English" }, table.header);
			Assert.Equal(2, table.rows.Count);
			Assert.Equal(new[] { "hello", "", "Hello" }, table.rows[0]);
			Assert.Equal(new[] { "bye", "x", "Bye" }, table.rows[1]);
		}

		[Theory]
		[InlineData("k,\"a, b\"", new[] { "k", "a, b" })]
		[InlineData("k,\"say \"\"hi\"\"\",", new[] { "k", "say \"hi\"", "" })]
		[InlineData("k,\"two\r\nlines\",z", new[] { "k", "two\r\nlines", "z" })]
		public void QuotedFieldsKeepCommasQuotesAndLineBreaks(string row, string[] expected)
		{
			// Each case sits between a header h and a final row last, so a quoted field that ran
			// past the end of its row would make rows[1] differ from last.
			var table = Parse("h\n" + row + "\nlast");
			Assert.Equal(expected, table.rows[0]);
			Assert.Equal(new[] { "last" }, table.rows[1]);
		}
	}
}
