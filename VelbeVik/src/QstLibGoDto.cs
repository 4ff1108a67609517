/*
 * Defines two protocol buffer message classes. QStKantonGoDto holds a repeated list of
 * QStKantonTarGoDto entries plus string, int and bool scalars, and each QStKantonTarGoDto holds a
 * repeated list of QStKantonTarSTGoDto entries, a string and a GenderType. Both classes follow one
 * pattern: the static Parser creates an empty instance and fills it through InternalMergeFrom,
 * which dispatches on wire tags. WriteTo and CalculateSize walk the fields in field-number order
 * and skip any scalar still at its default. Tags that are not recognized are kept in
 * _unknownFields and written back after the known fields, so they survive a read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class QStKantonGoDto : pb::IMessage<QStKantonGoDto>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory yields a fresh empty message; parsing then merges the input into
  /// that instance, so every parsed message starts from defaults.
  /// </summary>
  private static readonly pb::MessageParser<QStKantonGoDto> _parser = new pb::MessageParser<QStKantonGoDto>(() => new QStKantonGoDto());
  /// <summary>
  /// Holds fields read from the wire under tags this class does not handle; stays null until the
  /// first such field arrives, which is why every use checks for null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<QStKantonGoDto> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up index 1 in the reflection descriptor's message list, so this index must match the
    // message's position there or reflection and JSON formatting would describe the wrong type.
    get { return global::QstKantonGoDtoReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonGoDto() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonGoDto(QStKantonGoDto other) : this() {
    // The list is cloned rather than shared, so adding to or removing from the copy's Tarife
    // leaves the original's list unchanged; the strings below can be shared because they are
    // immutable.
    tarife_ = other.tarife_.Clone();
    kantonKurz_ = other.kantonKurz_;
    jahr_ = other.jahr_;
    maxChildren_ = other.maxChildren_;
    tarUnmarriedChildren_ = other.tarUnmarriedChildren_;
    confessions_ = other.confessions_;
    yearBalancing_ = other.yearBalancing_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonGoDto Clone() {
    // Returns an independent copy through the copy constructor, including unknown fields.
    return new QStKantonGoDto(this);
  }

  /// <summary>Field number for the "Tarife" field.</summary>
  public const int TarifeFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2), the length-delimited form used for each
  /// embedded QStKantonTarGoDto; the codec writes one such tagged entry per list element.
  /// </summary>
  private static readonly pb::FieldCodec<global::QStKantonTarGoDto> _repeated_tarife_codec
      = pb::FieldCodec.ForMessage(10, global::QStKantonTarGoDto.Parser);
  /// <summary>
  /// Read-only reference with no setter: callers change contents through the list itself, and
  /// parsing or merging appends to it instead of replacing it.
  /// </summary>
  private readonly pbc::RepeatedField<global::QStKantonTarGoDto> tarife_ = new pbc::RepeatedField<global::QStKantonTarGoDto>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::QStKantonTarGoDto> Tarife {
    get { return tarife_; }
  }

  /// <summary>Field number for the "KantonKurz" field.</summary>
  public const int KantonKurzFieldNumber = 2;
  private string kantonKurz_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string KantonKurz {
    get { return kantonKurz_; }
    set {
      // Null is rejected with an ArgumentNullException; the empty string is the default and counts
      // as "not set" for serialization.
      kantonKurz_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Jahr" field.</summary>
  public const int JahrFieldNumber = 3;
  private int jahr_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Jahr {
    get { return jahr_; }
    set {
      jahr_ = value;
    }
  }

  /// <summary>Field number for the "MaxChildren" field.</summary>
  public const int MaxChildrenFieldNumber = 4;
  private int maxChildren_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int MaxChildren {
    get { return maxChildren_; }
    set {
      maxChildren_ = value;
    }
  }

  /// <summary>Field number for the "TarUnmarriedChildren" field.</summary>
  public const int TarUnmarriedChildrenFieldNumber = 5;
  private string tarUnmarriedChildren_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string TarUnmarriedChildren {
    get { return tarUnmarriedChildren_; }
    set {
      tarUnmarriedChildren_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Confessions" field.</summary>
  public const int ConfessionsFieldNumber = 6;
  private string confessions_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Confessions {
    get { return confessions_; }
    set {
      confessions_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "YearBalancing" field.</summary>
  public const int YearBalancingFieldNumber = 7;
  private bool yearBalancing_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool YearBalancing {
    get { return yearBalancing_; }
    set {
      yearBalancing_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A null or a different type becomes null through the cast, and the typed overload returns
    // false for null.
    return Equals(other as QStKantonGoDto);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(QStKantonGoDto other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // List equality compares element by element in order, so the same entries in a different order
    // make two messages unequal.
    if(!tarife_.Equals(other.tarife_)) return false;
    if (KantonKurz != other.KantonKurz) return false;
    if (Jahr != other.Jahr) return false;
    if (MaxChildren != other.MaxChildren) return false;
    if (TarUnmarriedChildren != other.TarUnmarriedChildren) return false;
    if (Confessions != other.Confessions) return false;
    if (YearBalancing != other.YearBalancing) return false;
    // Unknown fields take part in equality, so two messages with the same known values but
    // different unrecognized data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Hash starts at 1 and XORs in only fields that differ from their defaults, matching Equals so
    // that equal messages hash alike.
    int hash = 1;
    hash ^= tarife_.GetHashCode();
    if (KantonKurz.Length != 0) hash ^= KantonKurz.GetHashCode();
    if (Jahr != 0) hash ^= Jahr.GetHashCode();
    if (MaxChildren != 0) hash ^= MaxChildren.GetHashCode();
    if (TarUnmarriedChildren.Length != 0) hash ^= TarUnmarriedChildren.GetHashCode();
    if (Confessions.Length != 0) hash ^= Confessions.GetHashCode();
    if (YearBalancing != false) hash ^= YearBalancing.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Delegates to the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each list element is written as its own tag-10 entry, and an empty list writes nothing.
    tarife_.WriteTo(ref output, _repeated_tarife_codec);
    if (KantonKurz.Length != 0) {
      // 18 is field 2, wire type 2 (2 << 3 | 2). Empty strings are skipped, so a reader sees the
      // default "" again.
      output.WriteRawTag(18);
      output.WriteString(KantonKurz);
    }
    if (Jahr != 0) {
      // 24 is field 3 as a varint (3 << 3 | 0); zero is not written, so a Jahr of 0 cannot be told
      // apart from an absent one.
      output.WriteRawTag(24);
      output.WriteInt32(Jahr);
    }
    if (MaxChildren != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(MaxChildren);
    }
    if (TarUnmarriedChildren.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(TarUnmarriedChildren);
    }
    if (Confessions.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(Confessions);
    }
    if (YearBalancing != false) {
      // 56 is field 7 as a varint (7 << 3 | 0); only true is written.
      output.WriteRawTag(56);
      output.WriteBool(YearBalancing);
    }
    if (_unknownFields != null) {
      // Unknown fields go last, after every known field.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Size of all tag-10 entries, each counted as tag, length prefix and the nested message's own
    // size.
    size += tarife_.CalculateSize(_repeated_tarife_codec);
    if (KantonKurz.Length != 0) {
      // The leading 1 is the one-byte tag, since every field number here is below 16. For example,
      // KantonKurz "ZH" adds 1 + (1 length byte + 2 bytes) = 4.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(KantonKurz);
    }
    if (Jahr != 0) {
      // Varint length depends on the value: Jahr 100 takes 1 byte (total 2) while 200 needs 2
      // bytes (total 3); a negative int32 always takes 10 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Jahr);
    }
    if (MaxChildren != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxChildren);
    }
    if (TarUnmarriedChildren.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TarUnmarriedChildren);
    }
    if (Confessions.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Confessions);
    }
    if (YearBalancing != false) {
      // One tag byte plus one byte for the encoded true.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(QStKantonGoDto other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Entries from other are appended after the existing ones, not substituted, so merging twice
    // duplicates them.
    tarife_.Add(other.tarife_);
    // Only non-default values overwrite, so a merge can never reset a field back to "", 0 or
    // false.
    if (other.KantonKurz.Length != 0) {
      KantonKurz = other.KantonKurz;
    }
    if (other.Jahr != 0) {
      Jahr = other.Jahr;
    }
    if (other.MaxChildren != 0) {
      MaxChildren = other.MaxChildren;
    }
    if (other.TarUnmarriedChildren.Length != 0) {
      TarUnmarriedChildren = other.TarUnmarriedChildren;
    }
    if (other.Confessions.Length != 0) {
      Confessions = other.Confessions;
    }
    if (other.YearBalancing != false) {
      YearBalancing = other.YearBalancing;
    }
    // Combines both unknown-field sets; the result stays null only when both were null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads the stream to its end through InternalMergeFrom, so values already set stay unless the
    // input carries their tags.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag yields 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning here stops this message's parse at that
      // tag instead of treating it as a field.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
          // Any tag not matched below, including a known field number with an unexpected wire
          // type, is stored as an unknown field rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Each tag-10 occurrence parses one QStKantonTarGoDto and appends it to Tarife.
          tarife_.AddEntriesFrom(ref input, _repeated_tarife_codec);
          break;
        }
        case 18: {
          // If a tag repeats in the input, each read overwrites the last one, so the final
          // occurrence wins for every scalar field.
          KantonKurz = input.ReadString();
          break;
        }
        case 24: {
          Jahr = input.ReadInt32();
          break;
        }
        case 32: {
          MaxChildren = input.ReadInt32();
          break;
        }
        case 42: {
          TarUnmarriedChildren = input.ReadString();
          break;
        }
        case 50: {
          Confessions = input.ReadString();
          break;
        }
        case 56: {
          YearBalancing = input.ReadBool();
          break;
        }
      }
    }
  }

}

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class QStKantonTarGoDto : pb::IMessage<QStKantonTarGoDto>
    , pb::IBufferMessage
{
  /// <summary>
  /// Same parser pattern as the other message: empty instance first, then merge.
  /// </summary>
  private static readonly pb::MessageParser<QStKantonTarGoDto> _parser = new pb::MessageParser<QStKantonTarGoDto>(() => new QStKantonTarGoDto());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<QStKantonTarGoDto> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Uses index 2 of the same reflection descriptor's message list; the index has to match this
    // message's position.
    get { return global::QstKantonGoDtoReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonTarGoDto() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonTarGoDto(QStKantonTarGoDto other) : this() {
    // The list is cloned so the copy's SteuerTarife can change without affecting the source.
    steuerTarife_ = other.steuerTarife_.Clone();
    bezeichnung_ = other.bezeichnung_;
    sex_ = other.sex_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public QStKantonTarGoDto Clone() {
    return new QStKantonTarGoDto(this);
  }

  /// <summary>Field number for the "SteuerTarife" field.</summary>
  public const int SteuerTarifeFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1, length-delimited, one entry per QStKantonTarSTGoDto in the list.
  /// </summary>
  private static readonly pb::FieldCodec<global::QStKantonTarSTGoDto> _repeated_steuerTarife_codec
      = pb::FieldCodec.ForMessage(10, global::QStKantonTarSTGoDto.Parser);
  private readonly pbc::RepeatedField<global::QStKantonTarSTGoDto> steuerTarife_ = new pbc::RepeatedField<global::QStKantonTarSTGoDto>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::QStKantonTarSTGoDto> SteuerTarife {
    get { return steuerTarife_; }
  }

  /// <summary>Field number for the "Bezeichnung" field.</summary>
  public const int BezeichnungFieldNumber = 2;
  private string bezeichnung_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Bezeichnung {
    get { return bezeichnung_; }
    set {
      bezeichnung_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Sex" field.</summary>
  public const int SexFieldNumber = 3;
  /// <summary>
  /// All has value 0 and is the default, so a Sex of All is neither written nor copied by a merge.
  /// </summary>
  private global::QStKantonTarGoDto.Types.GenderType sex_ = global::QStKantonTarGoDto.Types.GenderType.All;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::QStKantonTarGoDto.Types.GenderType Sex {
    get { return sex_; }
    set {
      sex_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as QStKantonTarGoDto);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(QStKantonTarGoDto other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if(!steuerTarife_.Equals(other.steuerTarife_)) return false;
    if (Bezeichnung != other.Bezeichnung) return false;
    if (Sex != other.Sex) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= steuerTarife_.GetHashCode();
    if (Bezeichnung.Length != 0) hash ^= Bezeichnung.GetHashCode();
    // The enum adds to the hash only when it is not All, matching how InternalWriteTo skips it.
    if (Sex != global::QStKantonTarGoDto.Types.GenderType.All) hash ^= Sex.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field-number order: list, then Bezeichnung (tag 18), then
    // Sex (tag 24).
    steuerTarife_.WriteTo(ref output, _repeated_steuerTarife_codec);
    if (Bezeichnung.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Bezeichnung);
    }
    if (Sex != global::QStKantonTarGoDto.Types.GenderType.All) {
      // The enum is written as its integer value in a varint, e.g. Female goes out as 2.
      output.WriteRawTag(24);
      output.WriteEnum((int) Sex);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    size += steuerTarife_.CalculateSize(_repeated_steuerTarife_codec);
    if (Bezeichnung.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Bezeichnung);
    }
    if (Sex != global::QStKantonTarGoDto.Types.GenderType.All) {
      // Any enum value other than All costs one tag byte plus its varint size; Male or Female each
      // add 1 + 1 = 2.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Sex);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(QStKantonTarGoDto other) {
    if (other == null) {
      return;
    }
    // Appends other's entries after this message's own, keeping their order.
    steuerTarife_.Add(other.steuerTarife_);
    if (other.Bezeichnung.Length != 0) {
      Bezeichnung = other.Bezeichnung;
    }
    // A Sex of All in other leaves this message's Sex as it is.
    if (other.Sex != global::QStKantonTarGoDto.Types.GenderType.All) {
      Sex = other.Sex;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          steuerTarife_.AddEntriesFrom(ref input, _repeated_steuerTarife_codec);
          break;
        }
        case 18: {
          Bezeichnung = input.ReadString();
          break;
        }
        case 24: {
          // The integer read is cast without a range check, so a value outside All, Male and
          // Female is kept as a numeric GenderType and written back unchanged.
          Sex = (global::QStKantonTarGoDto.Types.GenderType) input.ReadEnum();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>
  /// Container for types nested in QStKantonTarGoDto; it currently holds only GenderType.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Wire values are fixed by the numbers below, so renumbering a member would change how stored
    /// or transmitted messages are read.
    /// </summary>
    public enum GenderType {
      [pbr::OriginalName("All")] All = 0,
      [pbr::OriginalName("Male")] Male = 1,
      [pbr::OriginalName("Female")] Female = 2,
    }

  }
  #endregion

}

#endregion Messages

#endregion Designer generated code
