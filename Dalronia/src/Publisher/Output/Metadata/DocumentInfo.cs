/*
 * Stores document metadata strings as plain read-write properties with no checks or trimming.
 * Every field starts null until assigned, so code that reads these values must allow for null.
 */
namespace Dalronia.Publisher.Output.Metadata
{
	internal class DocumentInfo
	{
		private string title;

		private string author;

		private string subject;

		private string keywords;

		private string custom;

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public string Author
		{
			get
			{
				return author;
			}
			set
			{
				author = value;
			}
		}

		public string Subject
		{
			get
			{
				return subject;
			}
			set
			{
				subject = value;
			}
		}

		public string Keywords
		{
			get
			{
				return keywords;
			}
			set
			{
				keywords = value;
			}
		}

		public string Custom
		{
			get
			{
				return custom;
			}
			set
			{
				custom = value;
			}
		}
	}
}
