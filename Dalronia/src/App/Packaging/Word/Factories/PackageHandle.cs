namespace App.Packaging.Word.Factories
{
	#region

	/// <summary>
	/// Represents a package opened from the specified path.
	/// </summary>
	internal class PackageHandle : PackagePart
	{
		/// <summary>
		/// The constructor is protected, so instances come only from Create or from subclasses.
		/// </summary>
		protected PackageHandle (string path) : base (path) { }
		public static PackageHandle Create(string path)
		{
			PackageHandle retValue = new PackageHandle(path);
			return retValue;
		}
	}
	#endregion
}
