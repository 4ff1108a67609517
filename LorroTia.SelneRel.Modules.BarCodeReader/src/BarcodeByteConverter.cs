using System;
using System.Collections.Generic;
using System.Linq;

internal static class BarcodeByteConverter
{
    /// <summary>
    ///     Gets the bytes from an zross encoded string.
    /// </summary>
    public static byte[] StringToBytes(string zrossString)
    {
        // Null and empty input both give an empty array.
        if (string.IsNullOrEmpty(zrossString))
        {
            return new byte[0];
        }
        // Each char is cut to its low byte, so the string must hold only values 0-255; higher
        // chars lose their upper bits.
        char[] charArray = zrossString.ToCharArray();
        return charArray.Select(character => (byte) character).ToArray();
    }

    /// <summary>
    ///     Gets the combined bytes from a list of zross encoded string.
    /// </summary>
    public static byte[] ListToBytes(IList<string> zrossStrings)
    {
        IList<byte[]> bytesArrayList = zrossStrings.Select(StringToBytes).ToList();
        return ConcatBytes(bytesArrayList);
    }

    /// <summary>
    ///     Combines a list of byte arrays to one byte array.
    /// </summary>
    public static byte[] ConcatBytes(IList<byte[]> bytesArrayList)
    {
        // Copies the whole result once per part, so the cost grows with the square of the part
        // count.
        var result = new byte[0];
        for (var i = 0; i < bytesArrayList.Count; i++)
        {
            byte[] bytes = bytesArrayList[i];
            var newResult = new byte[result.Length + bytes.Length];
            result.CopyTo(newResult, 0);
            bytes.CopyTo(newResult, result.Length);
            result = newResult;
        }
        return result;
    }
}
