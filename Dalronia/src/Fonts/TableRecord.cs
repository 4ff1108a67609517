using System;
using System.Linq;
namespace Dalronia.Fonts {
  internal struct TableRecord : IComparable {
    /// <summary>
    /// Контрольная сумма таблицы
    /// </summary>
    UInt32 checksum;
    /// <summary>
    /// Смещение таблицы от начала файла
    /// </summary>
    UInt32 offset;
    /// <summary>
    /// Длина записи в байтах
    /// </summary>
    UInt32 length;
    /// <summary>
    /// Тег таблицы
    /// </summary>
    CffOperator tag;

    public TableRecord(uint checksum, uint offset, uint length, CffOperator tag) {
      this.checksum = checksum;
      this.offset = offset;
      this.length = length;
      this.tag = tag;
    }

    /// <summary>
    /// Checksum, offset and length start at zero; only the tag is fixed.
    /// </summary>
    public TableRecord(CffOperator tag) : this(0, 0, 0, tag) {
    }

    public uint Checksum {
      get {
        return checksum;
      }
      set {
        checksum = value;
      }
    }

    public uint Offset {
      get {
        return offset;
      }
      set {
        offset = value;
      }
    }

    public uint Length {
      get {
        return length;
      }
      set {
        length = value;
      }
    }
    /// <summary>
    /// Тег таблицы
    /// </summary>
    public CffOperator Tag {
      get {
        return tag;
      }
    }

    /// <summary>
    /// Orders records by tag name, comparing character codes one by one, so the order is ordinal
    /// and case-sensitive.
    /// </summary>
    public int CompareTo(Object other) {
      // Null or any non-TableRecord compares as equal.
      if (!(other is TableRecord)) {
        return 0;
      }
      TableRecord entry = (TableRecord)other;
      // Сравнивать str1 и str2 как строки
      string str1 = FontFile.GetTagName(tag);
      string str2 = FontFile.GetTagName(entry.Tag);
      for (Int32 i = 0; i < Math.Min(str1.Length, str2.Length); i++) {
        if (str1[i] != str2[i]) {
          return str1[i] - str2[i];
        }
      }

      // If one name is a prefix of the other, the shorter sorts first.
      return str1.Length - str2.Length;
    }
  }
}
