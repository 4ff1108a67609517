/*
 * Checksum interface with a long Value, a Reset, and three Update overloads.
 */
namespace Dalronia.Compression.Streams
{
  internal interface IChecksum
  {
    long Value { get; }
    void Reset();
    void Update(int value);
    void Update(byte[] buffer);
    void Update(byte[] buffer, int offset, int count);
  }
}
