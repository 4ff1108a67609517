/*
 * Three compression levels; Default is 0, which an unset field holds.
 */
namespace Dalronia.Compression2
{
  internal enum CompressionLevel { Default, Fast, Best }
}
