using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Reads comma-separated text: quoted fields may hold commas, line breaks and doubled quotes.
	/// </summary>
	public static class CsvUtility
	{
		/// <summary>
		/// The first record of a file and the records after it.
		/// </summary>
		public class Table<T>
		{
			public T header;
			public List<T> rows = new List<T>();
		}

		public static class Parser
		{
			/// <summary>
			/// The first record becomes the header, every later non-empty record a row.
			/// </summary>
			public static Table<IList<string>> ParseHeadAndTail(TextReader reader)
			{
				var table = new Table<IList<string>>();
				table.header = ReadRecord(reader) ?? new List<string>();
				IList<string> record;
				while ((record = ReadRecord(reader)) != null)
				{
					if (record.Count == 1 && record[0].Length == 0)
					{
						continue;
					}
					table.rows.Add(record);
				}
				return table;
			}

			/// <summary>
			/// One record, or null at the end of the text.
			/// </summary>
			private static IList<string> ReadRecord(TextReader reader)
			{
				if (reader.Peek() < 0)
				{
					return null;
				}
				var fields = new List<string>();
				var field = new StringBuilder();
				bool inQuotes = false;
				while (true)
				{
					int c = reader.Read();
					if (c < 0)
					{
						break;
					}
					char ch = (char)c;
					if (inQuotes)
					{
						if (ch == '"')
						{
							if (reader.Peek() == '"')
							{
								reader.Read();
								field.Append('"');
							}
							else
							{
								inQuotes = false;
							}
						}
						else
						{
							field.Append(ch);
						}
					}
					else if (ch == '"')
					{
						inQuotes = true;
					}
					else if (ch == ',')
					{
						fields.Add(field.ToString());
						field.Length = 0;
					}
					else if (ch == '\r')
					{
						if (reader.Peek() == '\n')
						{
							reader.Read();
						}
						break;
					}
					else if (ch == '\n')
					{
						break;
					}
					else
					{
						field.Append(ch);
					}
				}
				fields.Add(field.ToString());
				return fields;
			}
		}
	}
}
