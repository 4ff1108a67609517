/*
 * Two coordinate structs, one that also carries a SampleIndex, a block codec interface taking row
 * arrays with row offsets and counts, and four codec modes.
 */
namespace Imaging.Core.Codecs.Internal
{
  internal struct Point16
  {
    public int X;
    public int Y;
  }
  internal struct PointWithIndex
  {
    public int X;
    public int Y;
    public SampleIndex Index;
  }
  internal interface IBlockCodec
  {
    void StartPass(bool saveData);
    void Process(byte[][] input, int inputRow, byte[][] output, int outputRow, int rowCount);
    void FinishPass();
    void Reset();
  }
  internal enum CodecMode { PassThrough, SaveSource, CrankDestination, SaveAndPass }
}
