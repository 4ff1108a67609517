namespace Dalronia.Drawing.Colors
{
	/// <summary>
	/// Reports non-empty; every other member comes unchanged from ColorModel.
	/// </summary>
	internal class DeviceNColorSpace : ColorModel
	{
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}
	}
}
