/*
 * Loads a package the same way as its base class, then keeps the embedded streams that a
 * DocumentRewriter exposes for the parsed document, keyed by string.
 */
namespace App.Packaging {
    using System.Collections.Generic;
    using System.IO;

    internal class PackageStreamLoader : PackageLoader {
        private Dictionary<string, Stream> streams = new Dictionary<string, Stream>();

        public PackageStreamLoader(string uri) : base(uri) {
            this.streams = new DocumentRewriter(base.Document, SharedStyles).EmbeddedStreams;
        }

        public Dictionary<string, Stream> Streams {
            get {
                return this.streams;
            }
        }
    }
}
