/*
 * Carries one archive file's bytes along with its Version, Path and Key. The constructor stores
 * the byte array and GetContent returns that same instance, so changes to the array show through.
 */
namespace LorroTia.EvriVia.Utilities.FileArchive.Tax
{
    public class TaxArchiveEntry : IArchiveEntry
    {
        private readonly byte[] content;

        public TaxArchiveEntry(byte[] content)
        {
            this.content = content;
        }

        public byte[] GetContent()
        {
            return content;
        }

        public int Version { get; set; }

        public string Path { get; set; }

        public string Key { get; set; }
    }
}
