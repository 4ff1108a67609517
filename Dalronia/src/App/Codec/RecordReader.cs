namespace App.Codec {
    /// <summary>
    /// Base of the record decoders; RecordDecoder adds its own packed-entry types and uses no member of the base.
    /// </summary>
    internal abstract class RecordReader {
    }
}
