/*
 * Reads an sfnt font (TrueType or CFF-flavoured OpenType) from a stream: the constructor parses
 * the table directory, records each table's location, and eagerly reads the maxp, head, post,
 * name, hhea and OS/2 tables into cached fields. All other tables stay unloaded until GetTable
 * asks for them. Tables whose layout depends on counts held elsewhere pull those tables in first.
 * Subset renumbers glyphs and rewrites every affected table in memory. Save then either copies the
 * original bytes unchanged or rebuilds the directory, table bodies, padding and checksums. The
 * source stream must stay open until loading is finished, because tables are read from it on
 * demand.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Dalronia.Collections;
namespace Dalronia.Fonts {
    /// <summary>
    /// Keeps two parallel dictionaries keyed by table tag: records holds directory entries
    /// (checksum, offset, length) and tables holds parsed tables. The constructor, AddTable and
    /// RemoveTable update both together. A key in tables whose value is null means the table is
    /// listed in the font but has not been parsed yet.
    /// </summary>
    internal class FontFile {
    /// <summary>
    /// Set by every mutating operation and by the parameterless constructor; while false, Save
    /// copies the source stream byte for byte.
    /// </summary>
    Boolean modified = false;
    /// <summary>
    /// Ключ - тэг, значение - CffOperator
    /// </summary>
    static Dictionary<String, CffOperator> tagMap;

    /// <summary>
    /// Статический конструктор
    /// </summary>
    static FontFile() {
      // Tags are exact four-character ASCII strings, so short tags keep their trailing space, as
      // with "CFF " and "cvt ". GetTagName relies on this map for the reverse lookup when writing
      // the directory.
      tagMap = new Dictionary<String, CffOperator>();
      tagMap["acnt"] = CffOperator.Acnt;
      tagMap["avar"] = CffOperator.Avar;
      tagMap["BASE"] = CffOperator.BASE;
      tagMap["bdat"] = CffOperator.Bdat;
      tagMap["bhed"] = CffOperator.Bhed;
      tagMap["bloc"] = CffOperator.Bloc;
      tagMap["bsln"] = CffOperator.Bsln;
      tagMap["CFF "] = CffOperator.CFF;
      tagMap["cmap"] = CffOperator.Cmap;
      tagMap["cvar"] = CffOperator.Cvar;
      tagMap["cvt "] = CffOperator.Cvt;
      tagMap["DSIG"] = CffOperator.DSIG;
      tagMap["EBDT"] = CffOperator.EBDT;
      tagMap["EBLC"] = CffOperator.EBLC;
      tagMap["EBSC"] = CffOperator.EBSC;
      tagMap["fdsc"] = CffOperator.Fdsc;
      tagMap["feat"] = CffOperator.Feat;
      tagMap["fmtx"] = CffOperator.Fmtx;
      tagMap["fpgm"] = CffOperator.Fpgm;
      tagMap["fvar"] = CffOperator.Fvar;
      tagMap["gasp"] = CffOperator.Gasp;
      tagMap["GDEF"] = CffOperator.GDEF;
      tagMap["glyf"] = CffOperator.Glyf;
      tagMap["GPOS"] = CffOperator.GPOS;
      tagMap["GSUB"] = CffOperator.GSUB;
      tagMap["gvar"] = CffOperator.Gvar;
      tagMap["hdmx"] = CffOperator.HDMX;
      tagMap["head"] = CffOperator.Head;
      tagMap["hhea"] = CffOperator.HHEA;
      tagMap["hmtx"] = CffOperator.HMTX;
      tagMap["hsty"] = CffOperator.Hsty;
      tagMap["JSTF"] = CffOperator.JSTF;
      tagMap["just"] = CffOperator.Just;
      tagMap["kern"] = CffOperator.Kern;
      tagMap["lcar"] = CffOperator.Lcar;
      tagMap["loca"] = CffOperator.Loca;
      tagMap["LTSH"] = CffOperator.LTSH;
      tagMap["maxp"] = CffOperator.Maxp;
      tagMap["MMFX"] = CffOperator.MMFX;
      tagMap["MMSD"] = CffOperator.MMSD;
      tagMap["mort"] = CffOperator.Mort;
      tagMap["name"] = CffOperator.Name;
      tagMap["opbd"] = CffOperator.Opbd;
      tagMap["OS/2"] = CffOperator.Os_2;
      tagMap["PCLT"] = CffOperator.PCLT;
      tagMap["post"] = CffOperator.Post;
      tagMap["prep"] = CffOperator.Prep;
      tagMap["prop"] = CffOperator.Prop;
      tagMap["trak"] = CffOperator.Trak;
      tagMap["VDMX"] = CffOperator.VDMX;
      tagMap["vhea"] = CffOperator.VHEA;
      tagMap["vmtx"] = CffOperator.VMTX;
    }      

    /// <summary>
    /// Raw first four bytes of the source, kept as read and exposed through SfntVersion; Save does
    /// not reuse it and writes a signature chosen by table content.
    /// </summary>
    byte[] sfntVersion = new byte[4];
    /// <summary>
    /// Outlines drawn by GetGlyphInfo, memoized per glyph id and discarded by Subset because ids
    /// are renumbered.
    /// </summary>
    Dictionary<Int32, GlyphOutline> outlines = new Dictionary<Int32, GlyphOutline>();

    // Количество глифов в шрифте
    Int32 glyphCount = -1;
    
    Int32 unitsPerEm = 1000;
    DateTime modifiedDate = DateTime.Now;
    /// <summary>
    /// Растяжение шрифта
    /// </summary>
    Double stretch = 100.0;
    /// <summary>
    /// Вес шрифта
    /// </summary>
    int weight = 400; 
    System.Drawing.Rectangle fontBox = new System.Drawing.Rectangle(0, 0, 0, 0);
    /// <summary>
    /// -1 means not yet known; LoadTable reads head on demand to fill it before parsing loca.
    /// </summary>
    Int32 indexToLocFormat = -1;
    /// <summary>
    /// -1 means not yet known; filled from hhea before hmtx is parsed, and replaced with the new
    /// count after Subset.
    /// </summary>
    Int32 horizontalMetricCount = -1;
    /// <summary>
    /// Кол-во вертикальных метрик
    /// </summary>
    Int32 verticalMetricCount = -1;
    String fullName = "";
    /// <summary>
    /// Number of directory entries as read; Save overwrites it with tables.Count before writing the
    /// header.
    /// </summary>
    Int32 tableCount;

    private String familyName = "";
    /// <summary>
    /// Смещения глифов
    /// </summary>
    List<Int32> glyphOffsets = null;
    String postScriptName = "";
    String copyright = "";
    String versionText = "";
    Int32 ascent = 0;
    Int32 descent = 0;
    Int32 lineGap = 0;
    Double italicAngle = 0;
    Int32 underlinePosition = 0;
    Int32 underlineThickness = 0;
    EmbeddingPermissions panose;
    FontHeaderData unicodeRanges;
    Dictionary<CffOperator, TableRecord> records = new Dictionary<CffOperator, TableRecord>();
    CodeMap kerning = null;
    CmapEncoding encoding = null;
    GlyphTable glyphTable;
    /// <summary>
    /// A key with a null value means the table is present in the source but unparsed; a missing key
    /// means the font has no such table.
    /// </summary>
    Dictionary<CffOperator, IFontWriter> tables = new Dictionary<CffOperator, IFontWriter>();
    /// <summary>
    /// Кэш ширин глифов
    /// </summary>
    IntDictionary<Int32> advanceCache = new IntDictionary<Int32>();
    /// <summary>
    /// Кэш габаритов глифов
    /// </summary>
    IntDictionary<System.Drawing.Rectangle> boundsCache = new IntDictionary<System.Drawing.Rectangle>();
    /// <summary>
    /// Source of all lazily loaded tables and of the verbatim copy in Save; null when the
    /// parameterless constructor was used.
    /// </summary>
    Stream stream;

    public FontFile(Stream Stream) {
      this.stream = Stream;

      // The first 12 bytes are the sfnt header: 4 version bytes, a 16-bit table count, then 6
      // bytes of search fields that are recomputed on save and skipped here.
      stream.Read(sfntVersion, 0, 4);

      tableCount = (int)BigEndianReader.ReadUInt16(stream);

      // Пропускаем неиспользуемые поля
      stream.Seek(6, SeekOrigin.Current);

      // Each directory entry is 16 bytes: the 4-byte tag followed by big-endian 32-bit checksum,
      // offset and length, in the order TableRecord's constructor takes them.
      byte[] entry = new byte[16];

      for (int i = 0; i < tableCount; i++) {
        stream.Read(entry, 0, 16);
        // A tag missing from tagMap becomes the enum's default value, so several unknown tables
        // share one key and the last one read replaces the others.
        CffOperator tag = GetTag(System.Text.Encoding.ASCII.GetString(entry, 0, 4));
        var record = new TableRecord(
            BigEndianReader.ReadUInt32(entry, 4), 
            BigEndianReader.ReadUInt32(entry, 8), 
            BigEndianReader.ReadUInt32(entry, 12), 
            tag);

        this.records[tag] = record;
                
        // Registers the table as present but unparsed; GetTable below parses it from the stream on
        // first use.
        tables[tag] = null;
      }
            
      // Each GetTable call parses that table now, and the fields it fills also spare LoadTable
      // from reloading prerequisites later; a missing table leaves the field defaults in place.
      MaxProfileTable maxp = (MaxProfileTable)GetTable(CffOperator.Maxp);
      if (maxp != null) {
        glyphCount = maxp.GlyphCount;
      }

      HeadTable head = (HeadTable)GetTable(CffOperator.Head);
      if (head != null) {
        unitsPerEm = head.UnitsPerEm;
        fontBox = head.FontBBox;
        modifiedDate = head.Created;
      }

      PostTable post = (PostTable)GetTable(CffOperator.Post);
      if (post != null) {
        italicAngle = post.ItalicAngle;
        underlinePosition = post.UnderlinePosition;
        underlineThickness = post.UnderlineThickness;
      }

      NamingTable names = (NamingTable)GetTable(CffOperator.Name);
      if (names != null) {
        fullName = names.FontName;
        familyName = names.FontFamily;
        postScriptName = names.PostScriptName;
        copyright = names.Copyright;
        versionText = names.VersionString;
      }

      HorizontalHeader hhea = (HorizontalHeader)GetTable(CffOperator.HHEA);
      if (hhea != null) {
        ascent = hhea.Ascent;
        descent = hhea.Descent;
        lineGap = hhea.LineGap;
      }

      FontHeader os2 = (FontHeader)GetTable(CffOperator.Os_2);
      // Starts with an empty value so Panose is not left unset when the font has no OS/2 table.
      panose = new EmbeddingPermissions();
      if (os2 != null) {
        weight = os2.UnitsPerEm;
        stretch = FontStretch.IndexToPercentage(os2.MacStyle);
        panose = os2.Format;
        unicodeRanges = os2.Metrics;

        // Если в hhea не было ascent/descent, то берём их из OS/2
        if (os2.Version > 0.0) {
          // The fallback applies only when hhea gave both values as zero and the OS/2 version is
          // above 0.
          if (ascent == 0 && descent == 0) {
            ascent = os2.MaxTwilightPoints;
            descent = os2.MaxStorage;
            lineGap = os2.MaxFunctionDefs;
          }
          // Если шрифт - русский PoloR
          if (fullName == "PoloR Regular") {
            // For one specific full name, these values replace whatever hhea or the fallback
            // supplied, and the descent sign is flipped.
            ascent = os2.MaxInstructionDefs;
            descent = -os2.MaxStackElements;
            lineGap = 0;
          }
        }
      }
      // Weights given on a 1 to 9 scale are converted to the hundreds scale, e.g. 7 becomes 700; 0
      // and values from 10 upward are left as they are.
      if (weight > 0 && weight < 10) {
        weight *= 100;
      }
    }
        
    /// <summary>
    /// With no source stream there is nothing to copy verbatim, so the font starts out modified and
    /// Save always rebuilds it.
    /// </summary>
    public FontFile () {
      modified = true;
    }

    /// <summary>
    /// Sums the data as big-endian 32-bit words starting from offset 0, with the last partial word
    /// padded with zeros. The sum wraps modulo 2^32 under default unchecked arithmetic.
    /// </summary>
    uint CalculateChecksum(Stream data) {
      data.Seek(0, SeekOrigin.Begin);
      int length = (int)data.Length;
      if (length == 0) return 0;
      // The padding count is not used for sizing; the buffer is freshly allocated and already
      // zeroed, so bytes past the data stay zero either way.
      uint padding = (uint)(4 * (length / 4.0 + 0.9) - length);
      uint sum = 0;
      // Rounds up to whole words, e.g. length 5 gives (5+3)/4 = 2 words, so the second word is one
      // data byte followed by three zero bytes.
      uint wordCount = (uint)(length + 3) / 4;
      byte[] buffer = new byte[wordCount * 4];
      for (uint i = 0; i < padding; i++) buffer[wordCount * 4 - i - 1] = 0;
      data.Read(buffer, 0, (int)wordCount * 4);
      UInt32 position = 0;
      while (wordCount-- > 0) {
        // Packs four bytes most-significant first, e.g. bytes 00 01 00 02 add 0x00010002 to the
        // sum.
        sum += (uint)buffer[position + 0] << 24 |
          (uint)buffer[position + 1] << 16 |
          (uint)buffer[position + 2] << 8 |
          (uint)buffer[position + 3];
        position += 4;
      }
      return sum;
    }
    /// <summary>
    /// Вершины описывающего контура
    /// </summary>
    /// <param name="glyphId"></param>
    /// <returns></returns>
    GlyphGraphic GetGlyphGraphic (Int32 glyphId) {
      // Caches the parsed glyf table; a font without one leaves glyphTable null, so this method
      // needs a glyf-based font.
      if (glyphTable == null) {
        glyphTable = (GlyphTable)GetTable(CffOperator.Glyf);
      }
      return glyphTable.Glyphs[glyphId];
    }

    /// <summary>
    /// Parses a table from the given stream and stores it in tables. Tables in
    /// StandardEncodings.DependentTables need counts from other tables, so those are loaded first
    /// through the overload below. The recursion goes glyf to loca, and loca to maxp and head; it
    /// stops because each prerequisite is handled by the plain factory path.
    /// </summary>
    bool LoadTable(CffOperator name, Stream stream) {    
      if (!((IList)StandardEncodings.DependentTables).Contains(name)) {
        tables[name] = FontTableFactory.CreateTable(name, stream);
      }
      else {
        // Each prerequisite count is fetched only while its field is still -1, so tables already
        // parsed by the constructor or a previous call are not read again.
        switch (name) {
          case CffOperator.Glyf:
            // Проверим, считана ли уже loca - или мы из неё не сможем узнать смещения глифов
            if (glyphOffsets == null) {
              LoadTable(CffOperator.Loca);
              glyphOffsets = ((LocationTable)tables[CffOperator.Loca]).Offsets;
            }
            tables[name] = FontTableFactory.CreateGlyphTable(name, stream, glyphOffsets);
            break;
          case CffOperator.HDMX:
            // Проверим, считан ли уже Максп - или мы из его не сможем узнать кол-во контуров
            if (glyphCount == -1) {
              LoadTable(CffOperator.Maxp);
              glyphCount = ((MaxProfileTable)tables[CffOperator.Maxp]).GlyphCount;
            }
            tables[name] = FontTableFactory.CreateSizedTable(name, stream, glyphCount);
            break;
          case CffOperator.HMTX:
            // Проверим, считан ли уже HHEA
            if (horizontalMetricCount == -1) {
              LoadTable(CffOperator.HHEA);
              horizontalMetricCount = ((HorizontalHeader)tables[CffOperator.HHEA]).NumberOfHMetrics;
            }
            // Проверим, считан ли уже Максп - или мы из его не сможем узнать кол-во контуров
            if (glyphCount == -1) {
              LoadTable(CffOperator.Maxp);
              glyphCount = ((MaxProfileTable)tables[CffOperator.Maxp]).GlyphCount;
            }
            tables[name] = FontTableFactory.CreateTableWithRange(name, stream, horizontalMetricCount, glyphCount);
            break;
          case CffOperator.Loca:
            // Проверим, считан ли уже Максп - или мы из его не сможем узнать кол-во контуров
            if (glyphCount == -1) {
              LoadTable(CffOperator.Maxp);
              glyphCount = ((MaxProfileTable)tables[CffOperator.Maxp]).GlyphCount;
            }
            // Проверим, считан ли уже head
            if (indexToLocFormat == -1) {
              LoadTable(CffOperator.Head);
              indexToLocFormat = ((HeadTable)tables[CffOperator.Head]).IndexToLocFormat;
            }
            tables[name] = FontTableFactory.CreateBasicTable(name, stream, glyphCount, indexToLocFormat);
            break;
          case CffOperator.VMTX:
            // Проверим, считан ли уже VHEA
            if (verticalMetricCount == -1) {
              // VHEA is the only prerequisite whose absence is reported explicitly, because the
              // vertical metric count cannot be taken from anywhere else.
              if (!LoadTable(CffOperator.VHEA)) {
                throw new Exception ("VMTX Table is present, but VHEA table is absent");
              }
              verticalMetricCount = ((VerticalHeader)tables[CffOperator.VHEA]).NumberOfHMetrics;
            }
            // Проверим, считан ли уже Максп - или мы из его не сможем узнать кол-во контуров
            if (glyphCount == -1) {
              LoadTable(CffOperator.Maxp);
              glyphCount = ((MaxProfileTable)tables[CffOperator.Maxp]).GlyphCount;
            }
            tables[name] = FontTableFactory.CreateTableWithRange(name, stream, verticalMetricCount, glyphCount);
            break;
        }
      }

      // False when the factory produced no table or when a dependent tag matched none of the cases
      // above.
      return tables[name] != null;
    }

    /// <summary>
    /// Loads a directory-listed table from the source stream on first request. It returns false for
    /// tags not in the font and true at once for tables already parsed.
    /// </summary>
    bool LoadTable(CffOperator name) {
      if (!tables.ContainsKey(name)) {
        return false;
      }
      if (tables[name] != null) {
        return true;
      }
      TableRecord record = records[name];
      // The sum is widened to 64 bits so a large offset cannot wrap, e.g. offset 0xFFFFFFF0 plus
      // length 0x20 would be 0x10 in 32-bit arithmetic and pass the check.
      if ((Int64)record.Offset + record.Length > this.stream.Length) {
        throw new InvalidDataException("Table " + GetTagName(name) + " lies outside the font data");
      }
      // The table is parsed from a window over just its own bytes, so the parser sees offset 0 as
      // the table start.
      Dalronia.IO.SubStream data = Dalronia.IO.SubStream.Create(this.stream, (int)(record.Offset), (int)(record.Length));
      return this.LoadTable(name, data);
    }

    static CffOperator GetTag(String tagName) {
      CffOperator name;
      // An unmapped name leaves the out value at the enum default, which becomes the result.
      tagMap.TryGetValue(tagName, out name);
      return name;
    }

    /// <summary>
    /// Reverse lookup by linear scan of tagMap; returns "UNKNOWN" for values with no tag. Save
    /// writes only the first four bytes of that string.
    /// </summary>
    static internal string GetTagName(CffOperator name) {
      foreach (var x in tagMap) {
        if (x.Value == name) {
          return x.Key;
        }
      }
      return "UNKNOWN";
    }

    /// <summary>
    /// Walks composite-glyph references depth first and appends every glyph reached to glyphIds,
    /// which changes the caller's list. The Contains check skips glyphs already listed, which also
    /// stops reference cycles. Example: with list [5], glyph 5 built from 3 and 8, and glyph 8
    /// built from 3, the list ends as [5, 3, 8].
    /// </summary>
    void CollectComponents(Int32 glyphId, GlyphTable glyf, List<Int32> glyphIds) {
      // An explicit stack of enumerators replaces recursion, so deep component chains use heap
      // memory rather than call-stack frames.
      var pending = new Stack<IEnumerator<Int32>>();
      pending.Push(GetComponentIndices(glyphId, glyf));
      while (pending.Count > 0) {
        IEnumerator<Int32> components = pending.Peek();
        if (!components.MoveNext()) {
          pending.Pop();
          continue;
        }
        Int32 index = components.Current;
        if (!glyphIds.Contains(index)) {
          glyphIds.Add(index);
          pending.Push(GetComponentIndices(index, glyf));
        }
      }
    }

    /// <summary>
    /// Returns the direct component ids of a composite glyph, or an empty enumerator for a simple
    /// glyph.
    /// </summary>
    private static IEnumerator<Int32> GetComponentIndices(Int32 glyphId, GlyphTable glyf) {
      List<Int32> indices = new List<Int32>();
      CompositeGlyph gc = glyf.Glyphs[glyphId] as CompositeGlyph;
      if (gc != null) {
        foreach (CompositeGlyph.Component ccp in gc.Components) {
          indices.Add(ccp.GlyphIndex);
        }
      }
      return indices.GetEnumerator();
    }

    /// <summary>
    /// Удалить таблицу
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    internal bool RemoveTable(CffOperator tag) {
      // Removing from records too keeps the two dictionaries aligned, which Save's directory
      // relies on.
      bool removed = tables.Remove(tag);
      if (removed) {
        modified = true;
        records.Remove(tag);
      }
      return removed;
    }

    internal Boolean AddTable(CffOperator tag, Stream stream) {
      if (tables.ContainsKey(tag)) {
        return false;
      }
      modified = true;
      // The record's offset, length and checksum start at zero and are filled in when Save lays
      // out the tables.
      LoadTable(tag, stream);
      records[tag] = new TableRecord(tag);
      return true;
    }

    /// <summary>
    /// Accepts an already built table; like the stream overload, it refuses a tag that is already
    /// present and returns false.
    /// </summary>
    internal Boolean AddTable(CffOperator tag, IFontWriter table) {
      if (tables.ContainsKey(tag)) {
        return false;
      }
      modified = true;
      tables[tag] = table;
      records[tag] = new TableRecord(tag);
      return true;
    }

    /// <summary>
    /// Закрыть поток
    /// </summary>
    internal void Close() {
      stream.Close();
    }

    /// <summary>
    /// Reduces the font to glyphIds plus every component they reference and renumbers them in list
    /// order. It then updates each table that stores glyph counts, ids or per-glyph data,
    /// recomputes the bounding box, and drops tables that index glyphs in ways not rewritten here.
    /// The prefix is prepended to the font names.
    /// </summary>
    internal void Subset(List<Int32> glyphIds, string prefix, IFontInfo fontInfo) {
      if (prefix == null) {
        prefix = Font.CreateSubsetTag(fontInfo);
      }
      
      // Начинаем изменения
      modified = true;

      // Добавляем компоненты составных глифов
      GlyphTable glyf = GetTable(CffOperator.Glyf) as GlyphTable;
      if (glyf != null) {
        // A snapshot is iterated because CollectComponents appends to glyphIds during the loop.
        Int32[] ids = glyphIds.ToArray();
        for (Int32 i = 0; i < ids.Length; i++) {
          CollectComponents(ids[i], glyf, glyphIds);
        }
      }
      
      List<Int32> oldIds = new List<int>();
      List<Int32> newIndices = new List<int>();

      // newIndices maps an old glyph id to its new position, with -1 for dropped glyphs. Example:
      // glyphIds [0, 7, 3] gives newIndices[0]=0, [7]=1 and [3]=2, and oldIds keeps the order [0,
      // 7, 3]. Every id must be below the old glyphCount or the indexer throws.
      for (Int32 i = 0; i < glyphCount; i++) {
        newIndices.Add(-1);
      }
      for (Int32 i = 0; i < glyphIds.Count; i++) {
        oldIds.Add(glyphIds[i]);
        newIndices[glyphIds[i]] = i;
      }
            
      // The keys are copied so LoadTable can store into tables without enumerating the same
      // dictionary at the same time.
      var tags = new CffOperator[tables.Count];
      int count = 0;
      foreach (CffOperator tag in tables.Keys) {
        tags[count++] = tag;
      }

      // Every table is parsed now, while the lazy loaders still see the original glyph and metric
      // counts; once glyphCount changes below, a table loaded later would be read with the wrong
      // count.
      foreach (CffOperator tag in tags) {
        LoadTable(tag);
      }

      // Cached lookups are keyed by old glyph ids, so they are reset and rebuilt lazily against
      // the new numbering.
      kerning = null;
      encoding = null;
      advanceCache = new IntDictionary<Int32>();
      boundsCache = new IntDictionary<Rectangle>();
      outlines = new Dictionary<Int32, GlyphOutline>();

      glyphCount = glyphIds.Count;

      fullName = prefix + fullName;
      postScriptName = prefix + postScriptName;

      // Модификация имени
      NamingTable names = GetTable(CffOperator.Name) as NamingTable;
      if (names != null) {
        names.PrefixNames(prefix);
      }
        
      // Модификация информации о количестве символов
      MaxProfileTable maxp = GetTable(CffOperator.Maxp) as MaxProfileTable;
      if (maxp != null) {
        maxp.SetGlyphCount(glyphCount);
      }
        
      LinearThresholdTable ltsh = GetTable(CffOperator.LTSH) as LinearThresholdTable;
      if (ltsh != null) {
        ltsh.Reorder(oldIds);
      }

      HdmxTable hdmx = GetTable(CffOperator.HDMX) as HdmxTable;
      if (hdmx != null) {
        hdmx.ReorderGlyphs(oldIds);
      }

      PostTable post = GetTable(CffOperator.Post) as PostTable;
      if (post != null) {
        post.KeepGlyphs(oldIds);
      }

      SubsetTable cff = GetTable(CffOperator.CFF) as SubsetTable;
      if (cff != null) {
        cff.KeepGlyphs (oldIds, fontInfo);
      }
      // Модификация ширин символов
      MetricsTable hmtx = GetTable(CffOperator.HMTX) as MetricsTable;
      // The metric tables report how many full metric records remain after reordering; hhea and
      // vhea receive those counts below.
      if (hmtx != null) {
        horizontalMetricCount = hmtx.ReorderGlyphsAndCount(oldIds);
      }
      VerticalMetricsTable vmtx = GetTable(CffOperator.VMTX) as VerticalMetricsTable;
      if (vmtx != null) {
        verticalMetricCount = vmtx.ReorderGlyphsAndCount(oldIds);
      }

      // Модификация внутренних счётчиков
      HorizontalHeader hhea = GetTable(CffOperator.HHEA) as HorizontalHeader;
      if (hhea != null) {
        hhea.SetNumberOfHMetrics(horizontalMetricCount);
      }

      VerticalHeader vhea = GetTable(CffOperator.VHEA) as VerticalHeader;
      if (vhea != null) {
        vhea.SetNumberOfHMetrics(verticalMetricCount);
      }

      KerningTable kern = GetTable(CffOperator.Kern) as KerningTable;
      if (kern != null) {
        // Kern, cmap and glyf take the old-to-new map rather than the kept-id list because they
        // rewrite glyph references, not just per-glyph order.
        kern.Reorder(newIndices);
      }

      CmapTable cmap = GetTable(CffOperator.Cmap) as CmapTable;
      if (cmap != null) {
        cmap.Subset(newIndices);
      }
        
      if (glyf != null) {
        glyf.Subset(oldIds, newIndices);
      }
      // Пересчёт габарита
      Int32 minX = Int32.MaxValue;
      Int32 maxX = Int32.MinValue;
      Int32 minY = Int32.MaxValue;
      Int32 maxY = Int32.MinValue;
      // Bounds come from the already subset glyf or CFF data, indexed by the new ids 0 to
      // glyphCount - 1.
      for (Int32 i = 0; i < glyphCount; i++) {
        Rectangle bounds = GetGlyphBounds(i);
        minX = Math.Min(minX, bounds.Left);
        maxX = Math.Max(maxX, bounds.Right);
        minY = Math.Min(minY, bounds.Top);
        maxY = Math.Max(maxY, bounds.Bottom);
      }
      HeadTable head = GetTable(CffOperator.Head) as HeadTable;
      if (head != null) {
        head.XMin = minX;
        head.XMax = maxX;
        head.YMin = minY;
        head.YMax = maxY;
      }
      // Rectangle uses Top/Bottom as Y and Y+Height, so the box spans minY to maxY in font units.
      fontBox = new Rectangle(minX, minY, maxX - minX, maxY - minY);

      // remove these if they are present
      RemoveTable(CffOperator.EBDT);
      // RemoveTable returns false and changes nothing when the font has no such table.
      RemoveTable(CffOperator.EBLC);
      RemoveTable(CffOperator.EBSC);
      RemoveTable(CffOperator.GSUB);
      RemoveTable(CffOperator.GPOS);
      RemoveTable(CffOperator.DSIG); // will be invalid anyways
      RemoveTable(CffOperator.Unknown);
    }

    internal void Subset(List<Int32> glyphIds, IFontInfo fontInfo) {
      Subset(glyphIds, null, fontInfo);
    }

    /// <summary>
    /// Writes the font to the output stream. An unmodified font is copied byte for byte from the
    /// source. Otherwise the directory is written straight to the output while the table bodies
    /// build up in a memory stream that is appended afterwards, so every offset is computed before
    /// any body byte is written out.
    /// </summary>
    internal void Save(Stream stream, IFontInfo fontInfo) {
      if (!modified) {
        // просто сохраняем шрифт без всяких изменений
        var bytes = new byte[this.stream.Length];
        this.stream.Seek(0, SeekOrigin.Begin);
        this.stream.Read(bytes, 0, bytes.Length);
        stream.Write(bytes, 0, bytes.Length);
        return;
      }

      // The presence of a CFF table decides between the two four-byte signatures.
      if (tables.ContainsKey(CffOperator.CFF)) {
        stream.Write(StandardEncodings.CffSignature, 0, 4);
      } else {
        stream.Write(StandardEncodings.TrueTypeSignature, 0, 4);
      }

      // modificate offset
      tableCount = tables.Count;
      // Binary-search fields for the directory: with 10 tables, entrySelector is floor(log2 10) =
      // 3, searchRange is 16 * 2^3 = 128 and rangeShift is 10 * 16 - 128 = 32.
      Int32 entrySelector = (Int32)(Math.Log(tableCount) / Math.Log(2));
      Int32 searchRange = (Int32)(16 * Math.Pow(2, entrySelector));
      Int32 rangeShift = (tableCount * 16) - searchRange;

      BigEndianWriter.WriteUInt16(stream, (uint)tableCount);
      BigEndianWriter.WriteUInt16(stream, (uint)searchRange);
      BigEndianWriter.WriteUInt16(stream, (uint)entrySelector);
      BigEndianWriter.WriteUInt16(stream, (uint)rangeShift);

      TableRecord[] sorted = new TableRecord[records.Count];
      UInt32 index = 0;
      foreach (TableRecord record in records.Values) {
        sorted[index] = record;
        ++index;
      }

      // TableRecord.CompareTo orders records by tag string, character by character, so uppercase
      // tags such as "OS/2" sort before lowercase ones such as "cmap".
      Array.Sort<TableRecord>(sorted);

      // The head table must exist, because its checksum field is written unconditionally below.
      using (MemoryStream body = new MemoryStream ()) {
        byte[] buffer = new byte[4];

        HeadTable head = GetTable(CffOperator.Head) as HeadTable;
        if (glyphTable == null) {
          glyphTable = GetTable(CffOperator.Glyf) as GlyphTable;
        }
        // Glyph data is serialized first because loca's offsets and offset size come from the
        // saved glyph table, and loca may be written before glyf in tag order.
        MemoryStream glyphData = new MemoryStream();
        if (glyphTable != null) {
          glyphTable.Save(glyphData, fontInfo);
        }

        // Zeroed before head is serialized, so head's checksum is computed with an empty
        // adjustment field.
        head.CheckSumAdjustment = 0;

        LocationTable loca = GetTable(CffOperator.Loca) as LocationTable;
        if (loca != null) {
          head.IndexToLocFormat = loca.OffsetSize = glyphTable.UsesLongOffsets;
          glyphOffsets = loca.Offsets = glyphTable.Offsets;
        }

        MetricsTable hmtx = GetTable(CffOperator.HMTX) as MetricsTable;
        if (hmtx != null) {
          ((HorizontalHeader)GetTable(CffOperator.HHEA)).NumberOfHMetrics = hmtx.LongMetricCount;
        }

        Int64 checksumPosition = -1;
        UInt32 headChecksum = 0;

        // The first table starts after the 12-byte header and one 16-byte entry per table, e.g. 10
        // tables start at offset 172.
        UInt32 offset = (UInt32)(12 + (tableCount * 16));
        for (Int32 i = 0; i < sorted.Length; i++) {
          body.Seek(0, SeekOrigin.End);
          Int64 start = body.Position;

          // The adjustment field sits 8 bytes into head, after the version and revision fields;
          // its position in the body is remembered for patching later.
          if (sorted[i].Tag == CffOperator.Head) {
            checksumPosition = start + 8;
          }

          if (sorted[i].Tag != CffOperator.Glyf) {
            GetTable(sorted[i].Tag).Save(body, fontInfo);
          }
          else {
            glyphData.WriteTo(body);
          }
          // The length excludes padding; padding is added separately so each table starts on a
          // 4-byte boundary.
          UInt32 length = (UInt32)(body.Position - start);
          sorted[i].Length = length;
          sorted[i].Offset = offset;
          // TableRecord is a struct, so these assignments change only the copies in sorted; they
          // are written back to records after the loop.
          sorted[i].Checksum = CalculateChecksum (Dalronia.IO.SubStream.Create(body, (int)start, (int)length));

          if (sorted[i].Tag == CffOperator.Head) {
            headChecksum = sorted[i].Checksum;
          }

          // Rounds up to a multiple of 4: length 5 gives (int)2.15 * 4 - 5 = 3 pad bytes, length 8
          // gives (int)2.9 * 4 - 8 = 0, and length 0 gives 0.
          Int32 padLength = (Int32)((Int32)((length / 4.0 + 0.9)) * 4 - length);
          body.Write(buffer, 0, padLength);
          offset += (UInt32)((length / 4.0 + 0.9)) * 4;

          // The entry for each table is written in sorted order as soon as its offset and length
          // are known.
          stream.Write(System.Text.Encoding.ASCII.GetBytes(GetTagName(sorted[i].Tag)), 0, 4);
          BigEndianWriter.WriteUInt32(stream, sorted[i].Checksum);
          BigEndianWriter.WriteUInt32(stream, sorted[i].Offset);
          BigEndianWriter.WriteUInt32(stream, sorted[i].Length);
        }

        if (checksumPosition != -1) {
          body.Seek(checksumPosition, SeekOrigin.Begin);
          // Patched into the body after all checksums are taken, so the change does not alter
          // head's recorded checksum; the head object gets the same value to keep it in step with
          // the bytes written.
          UInt32 adjustment = 0xB1B0AFBA - headChecksum;
          BigEndianWriter.WriteUInt32(body, adjustment);
          head.CheckSumAdjustment = adjustment;
        }

        buffer = new byte[body.Length];
        body.Seek(0, SeekOrigin.Begin);
        body.Read(buffer, 0, buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
        foreach (var ele in sorted) {
          records[ele.Tag] = ele;
        }
      }
    }
    /// <summary>
    /// Lists every table present, parsed or not, by its tag string.
    /// </summary>
    public List<string> GetTableNames() {
      List<string> names = new List<string>();
      foreach (CffOperator tag in tables.Keys) {
        names.Add (GetTagName (tag));
      }
      return names;
    }

    #region Common

    /// <summary>
    /// Высота литеры
    /// </summary>
    internal Int32 Ascent {
      get { return ascent; }
    }
    internal String StyleName {
      get { return copyright; }
    }
    internal String Version {
      get { return versionText; }
    }
    /// <summary>
    /// Межстрочный интервал
    /// </summary>
    internal Int32 LineGap {
      get { return lineGap; }
    }
    /// <summary>
    /// Глубина литеры
    /// </summary>
    internal Int32 Descent {
      get { return descent; }
    }
    /// <summary>
    /// Built lazily from post, cmap and the glyph count; Subset clears it so it is rebuilt for the
    /// new numbering.
    /// </summary>
    internal CmapEncoding Encoding {
      get {
        if (encoding == null) {
          encoding = new CmapEncoding((PostTable)GetTable(CffOperator.Post), (CmapTable)GetTable(CffOperator.Cmap), GlyphCount);
        }
        return encoding; 
      }
    }
    internal int[] BaselineOffsets {
      get {
        BaselineTable bsln = GetTable(CffOperator.Bsln) as BaselineTable;
        if (bsln != null) {
          return bsln.BaselineOffsets;
        }
        return null;
      }
    }
    /// <summary>
    /// Returns null when the font lacks the table; otherwise it parses the table on first access.
    /// </summary>
    internal IFontWriter GetTable(CffOperator tag) {
      if (LoadTable(tag)) {
        return tables[tag];
      }
      return null;
    }
    public IFontWriter GetTable(string tag) {
      return GetTable(GetTag(tag));
    }
    /// <summary>
    /// Widths are cached per glyph id; the cache is replaced in Subset because the ids change
    /// meaning.
    /// </summary>
    internal int GetAdvanceWidth(int glyphId) {
      int width;
      if (advanceCache.TryGetValue(glyphId, out width)) {
        return width;
      }
      MetricsTable hmtx = (MetricsTable)GetTable(CffOperator.HMTX);
      width = hmtx.GetWidth(glyphId);
      advanceCache.Set(glyphId, width);
      return width;
    }
    /// <summary>
    /// Memoized per glyph: the outline starts from the glyph's bounds and is then filled by drawing
    /// the glyf graphic into it.
    /// </summary>
    internal GlyphOutline GetGlyphInfo(int glyphId) {
      if (!outlines.ContainsKey(glyphId)) {
        GlyphOutline outline = new GlyphOutline(GetGlyphBounds(glyphId));
        GetGlyphGraphic(glyphId).Draw(outline);
        outlines[glyphId] = outline;
      }
      return outlines[glyphId];
    }
    /// <summary>
    /// glyf bounds take priority; without glyf the bounds come from the CFF subset's glyph info.
    /// </summary>
    internal System.Drawing.Rectangle GetGlyphBounds(int glyphId) {
      System.Drawing.Rectangle rect;
      if (boundsCache.TryGetValue(glyphId, out rect)) {
        return rect;
      }
      GlyphTable glyf = (GlyphTable)GetTable(CffOperator.Glyf);
      if (glyf != null) {
        rect = glyf.GetGlyphBounds(glyphId);
      }
      else {
        rect = (GetTable(CffOperator.CFF) as SubsetTable).Subset.GetGlyphInfo(glyphId).BBox;
      }
      boundsCache.Set(glyphId, rect);
      return rect;
    }
    internal Int32 UnitsPerEm {
      get { return unitsPerEm; }
    }
    internal DateTime ModifiedDate {
      get {
        return modifiedDate;
      }
    }
    internal System.Drawing.Rectangle FontBBox {
      get { return fontBox; }
    }
    internal int UnderlinePosition {
      get { return underlinePosition; }
    }
    internal int UnderlineThickness {
      get { return underlineThickness; }
    }
    internal Double ItalicAngle {
      get {
        return italicAngle;
      }
    }
    /// <summary>
    /// Получить кол-во символов в шрифте
    /// </summary>
    internal Int32 GlyphCount {
      get {
        return glyphCount;
      }
    }
    internal Int32 Weight {
      get {
        return weight;
      }
    }
    /// <summary>
    /// Растяжение шрифта
    /// </summary>
    internal Double Stretch {
      get {
        return stretch;
      }
    }
    internal FontHeaderData UnicodeRangeInfo {
      get { return unicodeRanges; }
    }
    /// <summary>
    /// A font without a kern table gets an empty map, which is cached like real data until Subset
    /// resets it.
    /// </summary>
    internal CodeMap GetKerningData() {
      if (kerning != null) return kerning;
      IFontWriter table = GetTable(CffOperator.Kern);
      if (table == null) {
        return kerning = new CodeMap();
      }
      return kerning = ((KerningTable)table).KerningData; 
    }
    internal String FullName {
      get {
        return fullName;
      }
    }
    internal EmbeddingPermissions Panose {
      get { return panose; }
    }
    internal String PostScriptName {
      get { return postScriptName; }
    }
    internal String FontFamily {
      get { return familyName; }
    }
    internal byte[] SfntVersion {
      get {
        return sfntVersion;
      }
    }
    #endregion
  }
}
