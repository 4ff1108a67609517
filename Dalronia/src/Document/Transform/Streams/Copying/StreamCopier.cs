/*
 * Copies from the source's current position to its end in 4096-byte chunks, stopping when Read
 * returns zero; neither stream is rewound or closed.
 */
using System.IO;

namespace Dalronia.Document.Transform.Streams.Copying
{
    class StreamCopier
    {
        public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
        {
            byte[] buffer = new byte[4096];
            int count;
            while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
                destination.Write(buffer, 0, count);
        }
    }
}
