namespace Dalronia.Fonts
{
	using System.IO;

	/// <summary>
	/// Accepts a stream and reads nothing from it.
	/// </summary>
	internal class EmptyAfmReader
	{
		public EmptyAfmReader(Stream stream)
		{
		}
	}
}
