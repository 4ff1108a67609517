using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

/// <summary>
///     Combined data of the barcodes together with the metadata of each barcode.
/// </summary>
internal class BarcodeResult
{
    /// <summary>
    /// Parts is never null; a null argument leaves it empty.
    /// </summary>
    public BarcodeResult(byte[] data, ICollection<string> parts = null)
    {
        Parts = new Collection<string>();
        if (parts != null)
        {
            Parts.AddRange(parts);
        }
        Data = data;
    }

    public byte[] Data { get; set; }

    public Collection<string> Parts { get; set; }
}
