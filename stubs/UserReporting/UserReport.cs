// Stand-in for the cloud bug reporting's report data: summary, named values, attachments and thumbnail, kept in memory.
using System.Collections.Generic;

namespace Unity.Cloud.UserReporting
{
	/// <summary>
	/// Carries only these members; Unity's report also has events, measures and screenshots.
	/// </summary>
	public class UserReport
	{
		public UserReport()
		{
			this.DeviceMetadata = new List<UserReportNamedValue>();
			this.Dimensions = new List<UserReportNamedValue>();
			this.Fields = new List<UserReportNamedValue>();
			this.Attachments = new List<UserReportAttachment>();
			this.Thumbnail = new UserReportScreenshot();
		}

		public string Summary { get; set; }

		public List<UserReportNamedValue> DeviceMetadata { get; set; }

		public List<UserReportNamedValue> Dimensions { get; set; }

		public List<UserReportNamedValue> Fields { get; set; }

		public List<UserReportAttachment> Attachments { get; set; }

		public UserReportScreenshot Thumbnail { get; set; }
	}

	public struct UserReportNamedValue
	{
		public UserReportNamedValue(string name, string value)
		{
			this.Name = name;
			this.Value = value;
		}

		public string Name { get; set; }

		public string Value { get; set; }
	}

	public struct UserReportAttachment
	{
		public UserReportAttachment(string name, string fileName, string contentType, byte[] data)
		{
			this.Name = name;
			this.FileName = fileName;
			this.ContentType = contentType;
			this.Data = data;
		}

		public string Name { get; set; }

		public string FileName { get; set; }

		public string ContentType { get; set; }

		public byte[] Data { get; set; }
	}

	/// <summary>
	/// An image as base64 text; empty when nothing was captured.
	/// </summary>
	public class UserReportScreenshot
	{
		public string DataBase64 { get; set; } = string.Empty;
	}
}
