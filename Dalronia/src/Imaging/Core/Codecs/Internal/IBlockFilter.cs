/*
 * Filter interface: StartPass takes a CodecMode; ProcessData takes three-level byte arrays.
 */
namespace Imaging.Core.Codecs.Internal
{
  internal interface IBlockFilter
  {
    void StartPass(CodecMode mode);
    bool ProcessData(byte[][][] input);
  }
}
