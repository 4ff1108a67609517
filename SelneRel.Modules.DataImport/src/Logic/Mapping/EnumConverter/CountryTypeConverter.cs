/*
 * Converts country values between two enum types that share member names. One overload maps a
 * DataModel.CountryType to the BusinessObjects.CountryType member of the same name, and the other
 * maps back the same way. Each overload switches over 203 labels and records the match in a
 * nullable local. Its bool result reports whether any label matched; when none did, the out value
 * is the enum's zero value. Callers reach the converter only through the lazily created static
 * Instance. The two overloads share no state, so they can be called in any order.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
  /// <summary>
  /// Derives from the generic EnumConverter, with the business enum as the first type argument and
  /// the data-model enum as the second, and overrides one TryConvertValue per direction. The base
  /// type is written with its full namespace because the file's only using directive does not
  /// import it. Being internal, the converter is visible only inside its own assembly.
  /// </summary>
  internal class CountryTypeConverter : LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter<SelneRel.BusinessObjects.CountryType, DataModel.CountryType>
  {
    #region Fields
    /// <summary>
    /// Holds the converter handed out by Instance. It stays null until the first read of Instance,
    /// and the code here never reassigns it once it is set, so later reads return the stored
    /// object. Being static, it is shared by all callers of this type rather than belonging to any
    /// one converter.
    /// </summary>
    private static CountryTypeConverter _instance;
    #endregion

    #region Private Constructor
    /// <summary>
    /// Empty and private, so code outside the class cannot create a converter with new and must go
    /// through Instance. The class declares no instance fields of its own, so the conversions below
    /// depend only on their arguments.
    /// </summary>
    private CountryTypeConverter()
    {
    }
    #endregion

    #region Public Members

    /// <summary>
    /// Entry point for callers: returns the cached converter and creates it on the first read.
    /// Because the constructor is private, this is the only way outside the class to obtain a
    /// CountryTypeConverter.
    /// </summary>
    public static CountryTypeConverter Instance
    {
      get
      {
        // Trace: on the first read _instance is null, so the right side of ?? runs and stores a
        // new converter in the field, and the assignment expression itself yields that object as
        // the return value. On the next read _instance is non-null, ?? short-circuits, and the
        // stored object comes back without constructing anything.
        return _instance ?? (_instance = new CountryTypeConverter());
      }
    }

    /// <summary>
    /// Maps a data-model country to the business country with the same member name. When one of the
    /// 203 case labels matches, it returns true and puts the mapped member in convertedValue.
    /// Otherwise it returns false, and convertedValue holds the zero value of
    /// BusinessObjects.CountryType, which is not a real result. Being protected, it is reached
    /// directly only from the base class or derived classes. It reads only its parameter and a
    /// local, so the result depends on value alone.
    /// </summary>
    protected override bool TryConvertValue(DataModel.CountryType value, out BusinessObjects.CountryType convertedValue)
    {
      // Starts as null to mean that no label has matched yet. A plain BusinessObjects.CountryType
      // local could not play this role, because every value it can hold, including the one with
      // underlying number 0, is also a legitimate conversion result. The nullable wrapper keeps
      // matched and unmatched apart until the end of the method, and being a struct it adds no
      // allocation.
      BusinessObjects.CountryType? countryType = null;
      // There is no default section, so a value that matches none of the labels leaves the switch
      // with countryType still null. That happens for any DataModel.CountryType value not listed
      // here, for example one made by casting an integer that names no member. A C# enum variable
      // can hold any value of its underlying type, not just its declared members.
      switch (value)
      {
        // Other is handled like every other label: it maps to BusinessObjects.CountryType.Other
        // only when the input is exactly Other. It is not a catch-all, so an unlisted input does
        // not become Other; it fails the conversion and the method returns false.
        case DataModel.CountryType.Other:
          countryType = BusinessObjects.CountryType.Other;
          break;

        // Matching goes by member name, not by underlying number: DataModel.CountryType.Abc
        // becomes BusinessObjects.CountryType.Abc whatever integers the two enum declarations give
        // them. A plain cast between the enums would copy the number instead, which gives the same
        // member only if both declarations number it alike. Names such as Abc are used exactly as
        // they stand.
        case DataModel.CountryType.Abc:
          countryType = BusinessObjects.CountryType.Abc;
          break;

        // Each section must end in break or another jump, because C# forbids control falling from
        // one non-empty case section into the next. Deleting a break therefore stops the file from
        // compiling rather than silently merging two mappings.
        case DataModel.CountryType.Afg:
          countryType = BusinessObjects.CountryType.Afg;
          break;

        case DataModel.CountryType.Egy:
          countryType = BusinessObjects.CountryType.Egy;
          break;

        case DataModel.CountryType.Cyp:
          countryType = BusinessObjects.CountryType.Cyp;
          break;

        case DataModel.CountryType.Alb:
          countryType = BusinessObjects.CountryType.Alb;
          break;

        case DataModel.CountryType.Dza:
          countryType = BusinessObjects.CountryType.Dza;
          break;

        case DataModel.CountryType.And:
          countryType = BusinessObjects.CountryType.And;
          break;

        case DataModel.CountryType.Ago:
          countryType = BusinessObjects.CountryType.Ago;
          break;

        case DataModel.CountryType.Atg:
          countryType = BusinessObjects.CountryType.Atg;
          break;

        case DataModel.CountryType.Gnq:
          countryType = BusinessObjects.CountryType.Gnq;
          break;

        case DataModel.CountryType.Arg:
          countryType = BusinessObjects.CountryType.Arg;
          break;

        case DataModel.CountryType.Arm:
          countryType = BusinessObjects.CountryType.Arm;
          break;

        case DataModel.CountryType.Aze:
          countryType = BusinessObjects.CountryType.Aze;
          break;

        // Worked trace with value = DataModel.CountryType.Eth: control jumps to this label and
        // countryType becomes BusinessObjects.CountryType.Eth. Break then leaves the switch,
        // convertedValue receives Eth from GetValueOrDefault, and HasValue makes the method return
        // true.
        case DataModel.CountryType.Eth:
          countryType = BusinessObjects.CountryType.Eth;
          break;

        case DataModel.CountryType.Aus:
          countryType = BusinessObjects.CountryType.Aus;
          break;

        case DataModel.CountryType.Bhs:
          countryType = BusinessObjects.CountryType.Bhs;
          break;

        case DataModel.CountryType.Bhr:
          countryType = BusinessObjects.CountryType.Bhr;
          break;

        case DataModel.CountryType.Bgd:
          countryType = BusinessObjects.CountryType.Bgd;
          break;

        case DataModel.CountryType.Brb:
          countryType = BusinessObjects.CountryType.Brb;
          break;

        case DataModel.CountryType.Bel:
          countryType = BusinessObjects.CountryType.Bel;
          break;

        case DataModel.CountryType.Blz:
          countryType = BusinessObjects.CountryType.Blz;
          break;

        case DataModel.CountryType.Ben:
          countryType = BusinessObjects.CountryType.Ben;
          break;

        case DataModel.CountryType.Btn:
          countryType = BusinessObjects.CountryType.Btn;
          break;

        case DataModel.CountryType.Bol:
          countryType = BusinessObjects.CountryType.Bol;
          break;

        case DataModel.CountryType.Bih:
          countryType = BusinessObjects.CountryType.Bih;
          break;

        case DataModel.CountryType.Bwa:
          countryType = BusinessObjects.CountryType.Bwa;
          break;

        case DataModel.CountryType.Bra:
          countryType = BusinessObjects.CountryType.Bra;
          break;

        case DataModel.CountryType.Brn:
          countryType = BusinessObjects.CountryType.Brn;
          break;

        case DataModel.CountryType.Bgr:
          countryType = BusinessObjects.CountryType.Bgr;
          break;

        case DataModel.CountryType.Bfa:
          countryType = BusinessObjects.CountryType.Bfa;
          break;

        case DataModel.CountryType.Bdi:
          countryType = BusinessObjects.CountryType.Bdi;
          break;

        case DataModel.CountryType.Chl:
          countryType = BusinessObjects.CountryType.Chl;
          break;

        case DataModel.CountryType.Twn:
          countryType = BusinessObjects.CountryType.Twn;
          break;

        case DataModel.CountryType.Chn:
          countryType = BusinessObjects.CountryType.Chn;
          break;

        case DataModel.CountryType.Cok:
          countryType = BusinessObjects.CountryType.Cok;
          break;

        case DataModel.CountryType.Cri:
          countryType = BusinessObjects.CountryType.Cri;
          break;

        case DataModel.CountryType.Dnk:
          countryType = BusinessObjects.CountryType.Dnk;
          break;

        // The order of the labels has no effect on which one runs, because a switch on an enum
        // goes straight to the label whose constant equals the value. A new member can therefore
        // be added anywhere in the list. The order here matches the reverse overload, which makes
        // the two lists easy to compare side by side.
        case DataModel.CountryType.Deu:
          countryType = BusinessObjects.CountryType.Deu;
          break;

        case DataModel.CountryType.Dma:
          countryType = BusinessObjects.CountryType.Dma;
          break;

        case DataModel.CountryType.Dom:
          countryType = BusinessObjects.CountryType.Dom;
          break;

        case DataModel.CountryType.Dji:
          countryType = BusinessObjects.CountryType.Dji;
          break;

        case DataModel.CountryType.Ecu:
          countryType = BusinessObjects.CountryType.Ecu;
          break;

        case DataModel.CountryType.Slv:
          countryType = BusinessObjects.CountryType.Slv;
          break;

        case DataModel.CountryType.Civ:
          countryType = BusinessObjects.CountryType.Civ;
          break;

        case DataModel.CountryType.Eri:
          countryType = BusinessObjects.CountryType.Eri;
          break;

        case DataModel.CountryType.Est:
          countryType = BusinessObjects.CountryType.Est;
          break;

        case DataModel.CountryType.Fji:
          countryType = BusinessObjects.CountryType.Fji;
          break;

        case DataModel.CountryType.Fin:
          countryType = BusinessObjects.CountryType.Fin;
          break;

        case DataModel.CountryType.Fra:
          countryType = BusinessObjects.CountryType.Fra;
          break;

        case DataModel.CountryType.Gab:
          countryType = BusinessObjects.CountryType.Gab;
          break;

        case DataModel.CountryType.Gmb:
          countryType = BusinessObjects.CountryType.Gmb;
          break;

        case DataModel.CountryType.Geo:
          countryType = BusinessObjects.CountryType.Geo;
          break;

        case DataModel.CountryType.Gha:
          countryType = BusinessObjects.CountryType.Gha;
          break;

        case DataModel.CountryType.Grd:
          countryType = BusinessObjects.CountryType.Grd;
          break;

        case DataModel.CountryType.Grc:
          countryType = BusinessObjects.CountryType.Grc;
          break;

        case DataModel.CountryType.Gtm:
          countryType = BusinessObjects.CountryType.Gtm;
          break;

        case DataModel.CountryType.Gin:
          countryType = BusinessObjects.CountryType.Gin;
          break;

        case DataModel.CountryType.Gnb:
          countryType = BusinessObjects.CountryType.Gnb;
          break;

        case DataModel.CountryType.Guy:
          countryType = BusinessObjects.CountryType.Guy;
          break;

        case DataModel.CountryType.Hti:
          countryType = BusinessObjects.CountryType.Hti;
          break;

        case DataModel.CountryType.Hnd:
          countryType = BusinessObjects.CountryType.Hnd;
          break;

        case DataModel.CountryType.Ind:
          countryType = BusinessObjects.CountryType.Ind;
          break;

        // All case constants in one switch must differ, or the compiler reports a duplicate label.
        // So the 203 names listed here have 203 distinct underlying values in
        // DataModel.CountryType. If two members of that enum ever shared a number, only one of
        // them could appear in this switch.
        case DataModel.CountryType.Idn:
          countryType = BusinessObjects.CountryType.Idn;
          break;

        case DataModel.CountryType.Irq:
          countryType = BusinessObjects.CountryType.Irq;
          break;

        case DataModel.CountryType.Irn:
          countryType = BusinessObjects.CountryType.Irn;
          break;

        case DataModel.CountryType.Irl:
          countryType = BusinessObjects.CountryType.Irl;
          break;

        case DataModel.CountryType.Isl:
          countryType = BusinessObjects.CountryType.Isl;
          break;

        case DataModel.CountryType.Isr:
          countryType = BusinessObjects.CountryType.Isr;
          break;

        case DataModel.CountryType.Ita:
          countryType = BusinessObjects.CountryType.Ita;
          break;

        case DataModel.CountryType.Jam:
          countryType = BusinessObjects.CountryType.Jam;
          break;

        case DataModel.CountryType.Jpn:
          countryType = BusinessObjects.CountryType.Jpn;
          break;

        case DataModel.CountryType.Yem:
          countryType = BusinessObjects.CountryType.Yem;
          break;

        case DataModel.CountryType.Jor:
          countryType = BusinessObjects.CountryType.Jor;
          break;

        case DataModel.CountryType.Khm:
          countryType = BusinessObjects.CountryType.Khm;
          break;

        case DataModel.CountryType.Cmr:
          countryType = BusinessObjects.CountryType.Cmr;
          break;

        case DataModel.CountryType.Can:
          countryType = BusinessObjects.CountryType.Can;
          break;

        case DataModel.CountryType.Cpv:
          countryType = BusinessObjects.CountryType.Cpv;
          break;

        case DataModel.CountryType.Kaz:
          countryType = BusinessObjects.CountryType.Kaz;
          break;

        case DataModel.CountryType.Qat:
          countryType = BusinessObjects.CountryType.Qat;
          break;

        case DataModel.CountryType.Ken:
          countryType = BusinessObjects.CountryType.Ken;
          break;

        case DataModel.CountryType.Kgz:
          countryType = BusinessObjects.CountryType.Kgz;
          break;

        case DataModel.CountryType.Kir:
          countryType = BusinessObjects.CountryType.Kir;
          break;

        case DataModel.CountryType.Col:
          countryType = BusinessObjects.CountryType.Col;
          break;

        case DataModel.CountryType.Com:
          countryType = BusinessObjects.CountryType.Com;
          break;

        case DataModel.CountryType.Cod:
          countryType = BusinessObjects.CountryType.Cod;
          break;

        case DataModel.CountryType.Cog:
          countryType = BusinessObjects.CountryType.Cog;
          break;

        case DataModel.CountryType.Prk:
          countryType = BusinessObjects.CountryType.Prk;
          break;

        case DataModel.CountryType.Kor:
          countryType = BusinessObjects.CountryType.Kor;
          break;

        // Xxk is mapped name for name like the rest; no label gets special handling. When a member
        // is added to either enum, a label for it has to be added here and in the reverse
        // overload. Until then that member converts with a false result.
        case DataModel.CountryType.Xxk:
          countryType = BusinessObjects.CountryType.Xxk;
          break;

        case DataModel.CountryType.Hrv:
          countryType = BusinessObjects.CountryType.Hrv;
          break;

        case DataModel.CountryType.Cub:
          countryType = BusinessObjects.CountryType.Cub;
          break;

        case DataModel.CountryType.Kwt:
          countryType = BusinessObjects.CountryType.Kwt;
          break;

        case DataModel.CountryType.Lao:
          countryType = BusinessObjects.CountryType.Lao;
          break;

        case DataModel.CountryType.Lso:
          countryType = BusinessObjects.CountryType.Lso;
          break;

        case DataModel.CountryType.Lva:
          countryType = BusinessObjects.CountryType.Lva;
          break;

        case DataModel.CountryType.Lbn:
          countryType = BusinessObjects.CountryType.Lbn;
          break;

        case DataModel.CountryType.Lbr:
          countryType = BusinessObjects.CountryType.Lbr;
          break;

        case DataModel.CountryType.Lby:
          countryType = BusinessObjects.CountryType.Lby;
          break;

        case DataModel.CountryType.Lie:
          countryType = BusinessObjects.CountryType.Lie;
          break;

        case DataModel.CountryType.Ltu:
          countryType = BusinessObjects.CountryType.Ltu;
          break;

        case DataModel.CountryType.Lux:
          countryType = BusinessObjects.CountryType.Lux;
          break;

        case DataModel.CountryType.Mdg:
          countryType = BusinessObjects.CountryType.Mdg;
          break;

        case DataModel.CountryType.Mwi:
          countryType = BusinessObjects.CountryType.Mwi;
          break;

        case DataModel.CountryType.Mys:
          countryType = BusinessObjects.CountryType.Mys;
          break;

        case DataModel.CountryType.Mdv:
          countryType = BusinessObjects.CountryType.Mdv;
          break;

        case DataModel.CountryType.Mli:
          countryType = BusinessObjects.CountryType.Mli;
          break;

        case DataModel.CountryType.Mlt:
          countryType = BusinessObjects.CountryType.Mlt;
          break;

        case DataModel.CountryType.Mar:
          countryType = BusinessObjects.CountryType.Mar;
          break;

        case DataModel.CountryType.Mhl:
          countryType = BusinessObjects.CountryType.Mhl;
          break;

        case DataModel.CountryType.Mrt:
          countryType = BusinessObjects.CountryType.Mrt;
          break;

        case DataModel.CountryType.Mus:
          countryType = BusinessObjects.CountryType.Mus;
          break;

        case DataModel.CountryType.Mkd:
          countryType = BusinessObjects.CountryType.Mkd;
          break;

        case DataModel.CountryType.Mex:
          countryType = BusinessObjects.CountryType.Mex;
          break;

        case DataModel.CountryType.Fsm:
          countryType = BusinessObjects.CountryType.Fsm;
          break;

        case DataModel.CountryType.Mda:
          countryType = BusinessObjects.CountryType.Mda;
          break;

        case DataModel.CountryType.Mco:
          countryType = BusinessObjects.CountryType.Mco;
          break;

        case DataModel.CountryType.Mng:
          countryType = BusinessObjects.CountryType.Mng;
          break;

        // Removing a label such as this one does not break the build. The member simply stops
        // matching, the method returns false for it, and convertedValue falls back to the zero
        // value of BusinessObjects.CountryType.
        case DataModel.CountryType.Mne:
          countryType = BusinessObjects.CountryType.Mne;
          break;

        case DataModel.CountryType.Moz:
          countryType = BusinessObjects.CountryType.Moz;
          break;

        case DataModel.CountryType.Mmr:
          countryType = BusinessObjects.CountryType.Mmr;
          break;

        case DataModel.CountryType.Nam:
          countryType = BusinessObjects.CountryType.Nam;
          break;

        case DataModel.CountryType.Nru:
          countryType = BusinessObjects.CountryType.Nru;
          break;

        case DataModel.CountryType.Npl:
          countryType = BusinessObjects.CountryType.Npl;
          break;

        case DataModel.CountryType.Nzl:
          countryType = BusinessObjects.CountryType.Nzl;
          break;

        case DataModel.CountryType.Nic:
          countryType = BusinessObjects.CountryType.Nic;
          break;

        case DataModel.CountryType.Nld:
          countryType = BusinessObjects.CountryType.Nld;
          break;

        case DataModel.CountryType.Ner:
          countryType = BusinessObjects.CountryType.Ner;
          break;

        case DataModel.CountryType.Niu:
          countryType = BusinessObjects.CountryType.Niu;
          break;

        case DataModel.CountryType.Nor:
          countryType = BusinessObjects.CountryType.Nor;
          break;

        case DataModel.CountryType.Omn:
          countryType = BusinessObjects.CountryType.Omn;
          break;

        case DataModel.CountryType.Aut:
          countryType = BusinessObjects.CountryType.Aut;
          break;

        case DataModel.CountryType.Tls:
          countryType = BusinessObjects.CountryType.Tls;
          break;

        case DataModel.CountryType.Pak:
          countryType = BusinessObjects.CountryType.Pak;
          break;

        case DataModel.CountryType.Pse:
          countryType = BusinessObjects.CountryType.Pse;
          break;

        case DataModel.CountryType.Plw:
          countryType = BusinessObjects.CountryType.Plw;
          break;

        case DataModel.CountryType.Pan:
          countryType = BusinessObjects.CountryType.Pan;
          break;

        case DataModel.CountryType.Png:
          countryType = BusinessObjects.CountryType.Png;
          break;

        case DataModel.CountryType.Pry:
          countryType = BusinessObjects.CountryType.Pry;
          break;

        case DataModel.CountryType.Per:
          countryType = BusinessObjects.CountryType.Per;
          break;

        case DataModel.CountryType.Phl:
          countryType = BusinessObjects.CountryType.Phl;
          break;

        case DataModel.CountryType.Pol:
          countryType = BusinessObjects.CountryType.Pol;
          break;

        case DataModel.CountryType.Prt:
          countryType = BusinessObjects.CountryType.Prt;
          break;

        // Labels refer to enum members by name, so renaming a member in either enum is caught at
        // compile time here. Changing a member's underlying number leaves this mapping unaffected,
        // because both sides are looked up by name.
        case DataModel.CountryType.Rwa:
          countryType = BusinessObjects.CountryType.Rwa;
          break;

        case DataModel.CountryType.Rou:
          countryType = BusinessObjects.CountryType.Rou;
          break;

        case DataModel.CountryType.Rus:
          countryType = BusinessObjects.CountryType.Rus;
          break;

        case DataModel.CountryType.Slb:
          countryType = BusinessObjects.CountryType.Slb;
          break;

        case DataModel.CountryType.Zmb:
          countryType = BusinessObjects.CountryType.Zmb;
          break;

        case DataModel.CountryType.Wsm:
          countryType = BusinessObjects.CountryType.Wsm;
          break;

        case DataModel.CountryType.Smr:
          countryType = BusinessObjects.CountryType.Smr;
          break;

        case DataModel.CountryType.Stp:
          countryType = BusinessObjects.CountryType.Stp;
          break;

        case DataModel.CountryType.Sau:
          countryType = BusinessObjects.CountryType.Sau;
          break;

        case DataModel.CountryType.Che:
          countryType = BusinessObjects.CountryType.Che;
          break;

        case DataModel.CountryType.Sen:
          countryType = BusinessObjects.CountryType.Sen;
          break;

        case DataModel.CountryType.Srb:
          countryType = BusinessObjects.CountryType.Srb;
          break;

        case DataModel.CountryType.Syc:
          countryType = BusinessObjects.CountryType.Syc;
          break;

        case DataModel.CountryType.Sle:
          countryType = BusinessObjects.CountryType.Sle;
          break;

        case DataModel.CountryType.Zwe:
          countryType = BusinessObjects.CountryType.Zwe;
          break;

        case DataModel.CountryType.Sgp:
          countryType = BusinessObjects.CountryType.Sgp;
          break;

        case DataModel.CountryType.Svk:
          countryType = BusinessObjects.CountryType.Svk;
          break;

        case DataModel.CountryType.Svn:
          countryType = BusinessObjects.CountryType.Svn;
          break;

        case DataModel.CountryType.Som:
          countryType = BusinessObjects.CountryType.Som;
          break;

        case DataModel.CountryType.Esp:
          countryType = BusinessObjects.CountryType.Esp;
          break;

        case DataModel.CountryType.Lka:
          countryType = BusinessObjects.CountryType.Lka;
          break;

        case DataModel.CountryType.Kna:
          countryType = BusinessObjects.CountryType.Kna;
          break;

        case DataModel.CountryType.Lca:
          countryType = BusinessObjects.CountryType.Lca;
          break;

        case DataModel.CountryType.Vct:
          countryType = BusinessObjects.CountryType.Vct;
          break;

        case DataModel.CountryType.Zaf:
          countryType = BusinessObjects.CountryType.Zaf;
          break;

        case DataModel.CountryType.Sdn:
          countryType = BusinessObjects.CountryType.Sdn;
          break;

        // Each section only assigns countryType and leaves the switch, and no section returns
        // early. So convertedValue is written in one place below the switch, for matched and
        // unmatched inputs alike.
        case DataModel.CountryType.Sos:
          countryType = BusinessObjects.CountryType.Sos;
          break;

        case DataModel.CountryType.Ssd:
          countryType = BusinessObjects.CountryType.Ssd;
          break;

        case DataModel.CountryType.Sur:
          countryType = BusinessObjects.CountryType.Sur;
          break;

        case DataModel.CountryType.Swz:
          countryType = BusinessObjects.CountryType.Swz;
          break;

        case DataModel.CountryType.Syr:
          countryType = BusinessObjects.CountryType.Syr;
          break;

        case DataModel.CountryType.Tjk:
          countryType = BusinessObjects.CountryType.Tjk;
          break;

        case DataModel.CountryType.Tza:
          countryType = BusinessObjects.CountryType.Tza;
          break;

        case DataModel.CountryType.Tha:
          countryType = BusinessObjects.CountryType.Tha;
          break;

        case DataModel.CountryType.Tgo:
          countryType = BusinessObjects.CountryType.Tgo;
          break;

        case DataModel.CountryType.Ton:
          countryType = BusinessObjects.CountryType.Ton;
          break;

        case DataModel.CountryType.Tto:
          countryType = BusinessObjects.CountryType.Tto;
          break;

        case DataModel.CountryType.Tcd:
          countryType = BusinessObjects.CountryType.Tcd;
          break;

        case DataModel.CountryType.Cze:
          countryType = BusinessObjects.CountryType.Cze;
          break;

        case DataModel.CountryType.Tun:
          countryType = BusinessObjects.CountryType.Tun;
          break;

        case DataModel.CountryType.Tur:
          countryType = BusinessObjects.CountryType.Tur;
          break;

        case DataModel.CountryType.Tkm:
          countryType = BusinessObjects.CountryType.Tkm;
          break;

        case DataModel.CountryType.Tuv:
          countryType = BusinessObjects.CountryType.Tuv;
          break;

        case DataModel.CountryType.Uga:
          countryType = BusinessObjects.CountryType.Uga;
          break;

        case DataModel.CountryType.Ukr:
          countryType = BusinessObjects.CountryType.Ukr;
          break;

        case DataModel.CountryType.Hun:
          countryType = BusinessObjects.CountryType.Hun;
          break;

        case DataModel.CountryType.Ury:
          countryType = BusinessObjects.CountryType.Ury;
          break;

        case DataModel.CountryType.Uzb:
          countryType = BusinessObjects.CountryType.Uzb;
          break;

        case DataModel.CountryType.Vut:
          countryType = BusinessObjects.CountryType.Vut;
          break;

        case DataModel.CountryType.Vat:
          countryType = BusinessObjects.CountryType.Vat;
          break;

        case DataModel.CountryType.Ven:
          countryType = BusinessObjects.CountryType.Ven;
          break;

        case DataModel.CountryType.Are:
          countryType = BusinessObjects.CountryType.Are;
          break;

        case DataModel.CountryType.Usa:
          countryType = BusinessObjects.CountryType.Usa;
          break;

        case DataModel.CountryType.Gbr:
          countryType = BusinessObjects.CountryType.Gbr;
          break;

        case DataModel.CountryType.Vnm:
          countryType = BusinessObjects.CountryType.Vnm;
          break;

        case DataModel.CountryType.Blr:
          countryType = BusinessObjects.CountryType.Blr;
          break;

        case DataModel.CountryType.Esh:
          countryType = BusinessObjects.CountryType.Esh;
          break;

        case DataModel.CountryType.Caf:
          countryType = BusinessObjects.CountryType.Caf;
          break;

        case DataModel.CountryType.Nga:
          countryType = BusinessObjects.CountryType.Nga;
          break;

        // Swe is the last label and carries no special meaning. After it the switch ends, so any
        // value not matched by this point leaves countryType null.
        case DataModel.CountryType.Swe:
          countryType = BusinessObjects.CountryType.Swe;
          break;
      }
      // An out parameter must be assigned on every path before the method returns, and this single
      // assignment covers both outcomes. When countryType is null, GetValueOrDefault yields
      // default(BusinessObjects.CountryType), the value with underlying number 0, which may or may
      // not be a named member. The bool result, not this value, tells whether the conversion
      // worked.
      convertedValue = countryType.GetValueOrDefault();
      // True exactly when some label assigned countryType. Example: Deu gives true with
      // convertedValue Deu. A cast value such as (DataModel.CountryType)9999, if 9999 names no
      // member, matches no label and gives false.
      return countryType.HasValue;
    }

    /// <summary>
    /// Maps a business country back to the data-model member of the same name, the reverse
    /// direction of the overload above. The two overloads share a name and differ only in their
    /// parameter and out types, so the compiler picks one from the static type of the argument. The
    /// false-and-zero-value behavior on unmatched input is the same as in the other direction.
    /// </summary>
    protected override bool TryConvertValue(BusinessObjects.CountryType value, out DataModel.CountryType convertedValue)
    {
      // Null marks no match yet, for the same reason as in the forward overload. Every
      // DataModel.CountryType value, including the zero one, is a possible real result, so only
      // the nullable wrapper can signal that nothing matched.
      DataModel.CountryType? countryType = null;
      // Lists the same 203 names in the same order as the forward switch, each mapped to its
      // namesake. For a listed member, a round trip therefore comes back where it started:
      // DataModel Eth becomes BusinessObjects Eth above and returns to DataModel Eth here. Like
      // the forward overload, this one uses only its parameter and locals and touches no field.
      switch (value)
      {
        // Other maps only to Other in this direction too. A business value outside the list does
        // not fall back to it; it leaves countryType null and the method returns false.
        case BusinessObjects.CountryType.Other:
          countryType = DataModel.CountryType.Other;
          break;

        case BusinessObjects.CountryType.Abc:
          countryType = DataModel.CountryType.Abc;
          break;

        case BusinessObjects.CountryType.Afg:
          countryType = DataModel.CountryType.Afg;
          break;

        case BusinessObjects.CountryType.Egy:
          countryType = DataModel.CountryType.Egy;
          break;

        case BusinessObjects.CountryType.Cyp:
          countryType = DataModel.CountryType.Cyp;
          break;

        case BusinessObjects.CountryType.Alb:
          countryType = DataModel.CountryType.Alb;
          break;

        case BusinessObjects.CountryType.Dza:
          countryType = DataModel.CountryType.Dza;
          break;

        case BusinessObjects.CountryType.And:
          countryType = DataModel.CountryType.And;
          break;

        case BusinessObjects.CountryType.Ago:
          countryType = DataModel.CountryType.Ago;
          break;

        case BusinessObjects.CountryType.Atg:
          countryType = DataModel.CountryType.Atg;
          break;

        case BusinessObjects.CountryType.Gnq:
          countryType = DataModel.CountryType.Gnq;
          break;

        case BusinessObjects.CountryType.Arg:
          countryType = DataModel.CountryType.Arg;
          break;

        case BusinessObjects.CountryType.Arm:
          countryType = DataModel.CountryType.Arm;
          break;

        case BusinessObjects.CountryType.Aze:
          countryType = DataModel.CountryType.Aze;
          break;

        case BusinessObjects.CountryType.Eth:
          countryType = DataModel.CountryType.Eth;
          break;

        case BusinessObjects.CountryType.Aus:
          countryType = DataModel.CountryType.Aus;
          break;

        case BusinessObjects.CountryType.Bhs:
          countryType = DataModel.CountryType.Bhs;
          break;

        case BusinessObjects.CountryType.Bhr:
          countryType = DataModel.CountryType.Bhr;
          break;

        case BusinessObjects.CountryType.Bgd:
          countryType = DataModel.CountryType.Bgd;
          break;

        case BusinessObjects.CountryType.Brb:
          countryType = DataModel.CountryType.Brb;
          break;

        case BusinessObjects.CountryType.Bel:
          countryType = DataModel.CountryType.Bel;
          break;

        case BusinessObjects.CountryType.Blz:
          countryType = DataModel.CountryType.Blz;
          break;

        case BusinessObjects.CountryType.Ben:
          countryType = DataModel.CountryType.Ben;
          break;

        case BusinessObjects.CountryType.Btn:
          countryType = DataModel.CountryType.Btn;
          break;

        case BusinessObjects.CountryType.Bol:
          countryType = DataModel.CountryType.Bol;
          break;

        case BusinessObjects.CountryType.Bih:
          countryType = DataModel.CountryType.Bih;
          break;

        case BusinessObjects.CountryType.Bwa:
          countryType = DataModel.CountryType.Bwa;
          break;

        case BusinessObjects.CountryType.Bra:
          countryType = DataModel.CountryType.Bra;
          break;

        case BusinessObjects.CountryType.Brn:
          countryType = DataModel.CountryType.Brn;
          break;

        case BusinessObjects.CountryType.Bgr:
          countryType = DataModel.CountryType.Bgr;
          break;

        case BusinessObjects.CountryType.Bfa:
          countryType = DataModel.CountryType.Bfa;
          break;

        case BusinessObjects.CountryType.Bdi:
          countryType = DataModel.CountryType.Bdi;
          break;

        case BusinessObjects.CountryType.Chl:
          countryType = DataModel.CountryType.Chl;
          break;

        case BusinessObjects.CountryType.Twn:
          countryType = DataModel.CountryType.Twn;
          break;

        case BusinessObjects.CountryType.Chn:
          countryType = DataModel.CountryType.Chn;
          break;

        case BusinessObjects.CountryType.Cok:
          countryType = DataModel.CountryType.Cok;
          break;

        case BusinessObjects.CountryType.Cri:
          countryType = DataModel.CountryType.Cri;
          break;

        case BusinessObjects.CountryType.Dnk:
          countryType = DataModel.CountryType.Dnk;
          break;

        // Trace with value = BusinessObjects.CountryType.Deu: this label is selected and
        // countryType becomes DataModel.CountryType.Deu. After break, the method returns true with
        // that member in convertedValue.
        case BusinessObjects.CountryType.Deu:
          countryType = DataModel.CountryType.Deu;
          break;

        case BusinessObjects.CountryType.Dma:
          countryType = DataModel.CountryType.Dma;
          break;

        case BusinessObjects.CountryType.Dom:
          countryType = DataModel.CountryType.Dom;
          break;

        case BusinessObjects.CountryType.Dji:
          countryType = DataModel.CountryType.Dji;
          break;

        case BusinessObjects.CountryType.Ecu:
          countryType = DataModel.CountryType.Ecu;
          break;

        case BusinessObjects.CountryType.Slv:
          countryType = DataModel.CountryType.Slv;
          break;

        case BusinessObjects.CountryType.Civ:
          countryType = DataModel.CountryType.Civ;
          break;

        case BusinessObjects.CountryType.Eri:
          countryType = DataModel.CountryType.Eri;
          break;

        case BusinessObjects.CountryType.Est:
          countryType = DataModel.CountryType.Est;
          break;

        case BusinessObjects.CountryType.Fji:
          countryType = DataModel.CountryType.Fji;
          break;

        case BusinessObjects.CountryType.Fin:
          countryType = DataModel.CountryType.Fin;
          break;

        case BusinessObjects.CountryType.Fra:
          countryType = DataModel.CountryType.Fra;
          break;

        case BusinessObjects.CountryType.Gab:
          countryType = DataModel.CountryType.Gab;
          break;

        case BusinessObjects.CountryType.Gmb:
          countryType = DataModel.CountryType.Gmb;
          break;

        case BusinessObjects.CountryType.Geo:
          countryType = DataModel.CountryType.Geo;
          break;

        case BusinessObjects.CountryType.Gha:
          countryType = DataModel.CountryType.Gha;
          break;

        case BusinessObjects.CountryType.Grd:
          countryType = DataModel.CountryType.Grd;
          break;

        case BusinessObjects.CountryType.Grc:
          countryType = DataModel.CountryType.Grc;
          break;

        case BusinessObjects.CountryType.Gtm:
          countryType = DataModel.CountryType.Gtm;
          break;

        case BusinessObjects.CountryType.Gin:
          countryType = DataModel.CountryType.Gin;
          break;

        case BusinessObjects.CountryType.Gnb:
          countryType = DataModel.CountryType.Gnb;
          break;

        case BusinessObjects.CountryType.Guy:
          countryType = DataModel.CountryType.Guy;
          break;

        case BusinessObjects.CountryType.Hti:
          countryType = DataModel.CountryType.Hti;
          break;

        case BusinessObjects.CountryType.Hnd:
          countryType = DataModel.CountryType.Hnd;
          break;

        case BusinessObjects.CountryType.Ind:
          countryType = DataModel.CountryType.Ind;
          break;

        case BusinessObjects.CountryType.Idn:
          countryType = DataModel.CountryType.Idn;
          break;

        case BusinessObjects.CountryType.Irq:
          countryType = DataModel.CountryType.Irq;
          break;

        case BusinessObjects.CountryType.Irn:
          countryType = DataModel.CountryType.Irn;
          break;

        case BusinessObjects.CountryType.Irl:
          countryType = DataModel.CountryType.Irl;
          break;

        case BusinessObjects.CountryType.Isl:
          countryType = DataModel.CountryType.Isl;
          break;

        case BusinessObjects.CountryType.Isr:
          countryType = DataModel.CountryType.Isr;
          break;

        case BusinessObjects.CountryType.Ita:
          countryType = DataModel.CountryType.Ita;
          break;

        case BusinessObjects.CountryType.Jam:
          countryType = DataModel.CountryType.Jam;
          break;

        case BusinessObjects.CountryType.Jpn:
          countryType = DataModel.CountryType.Jpn;
          break;

        case BusinessObjects.CountryType.Yem:
          countryType = DataModel.CountryType.Yem;
          break;

        case BusinessObjects.CountryType.Jor:
          countryType = DataModel.CountryType.Jor;
          break;

        case BusinessObjects.CountryType.Khm:
          countryType = DataModel.CountryType.Khm;
          break;

        case BusinessObjects.CountryType.Cmr:
          countryType = DataModel.CountryType.Cmr;
          break;

        case BusinessObjects.CountryType.Can:
          countryType = DataModel.CountryType.Can;
          break;

        case BusinessObjects.CountryType.Cpv:
          countryType = DataModel.CountryType.Cpv;
          break;

        case BusinessObjects.CountryType.Kaz:
          countryType = DataModel.CountryType.Kaz;
          break;

        case BusinessObjects.CountryType.Qat:
          countryType = DataModel.CountryType.Qat;
          break;

        case BusinessObjects.CountryType.Ken:
          countryType = DataModel.CountryType.Ken;
          break;

        case BusinessObjects.CountryType.Kgz:
          countryType = DataModel.CountryType.Kgz;
          break;

        case BusinessObjects.CountryType.Kir:
          countryType = DataModel.CountryType.Kir;
          break;

        case BusinessObjects.CountryType.Col:
          countryType = DataModel.CountryType.Col;
          break;

        case BusinessObjects.CountryType.Com:
          countryType = DataModel.CountryType.Com;
          break;

        case BusinessObjects.CountryType.Cod:
          countryType = DataModel.CountryType.Cod;
          break;

        case BusinessObjects.CountryType.Cog:
          countryType = DataModel.CountryType.Cog;
          break;

        case BusinessObjects.CountryType.Prk:
          countryType = DataModel.CountryType.Prk;
          break;

        case BusinessObjects.CountryType.Kor:
          countryType = DataModel.CountryType.Kor;
          break;

        // The two switches have to be kept in step by hand. A name present here but missing from
        // the forward switch lets a value reach the data-model side and then fail on the way back,
        // and the opposite mismatch is just as possible. The compiler does not check that the two
        // lists agree.
        case BusinessObjects.CountryType.Xxk:
          countryType = DataModel.CountryType.Xxk;
          break;

        case BusinessObjects.CountryType.Hrv:
          countryType = DataModel.CountryType.Hrv;
          break;

        case BusinessObjects.CountryType.Cub:
          countryType = DataModel.CountryType.Cub;
          break;

        case BusinessObjects.CountryType.Kwt:
          countryType = DataModel.CountryType.Kwt;
          break;

        case BusinessObjects.CountryType.Lao:
          countryType = DataModel.CountryType.Lao;
          break;

        case BusinessObjects.CountryType.Lso:
          countryType = DataModel.CountryType.Lso;
          break;

        case BusinessObjects.CountryType.Lva:
          countryType = DataModel.CountryType.Lva;
          break;

        case BusinessObjects.CountryType.Lbn:
          countryType = DataModel.CountryType.Lbn;
          break;

        case BusinessObjects.CountryType.Lbr:
          countryType = DataModel.CountryType.Lbr;
          break;

        case BusinessObjects.CountryType.Lby:
          countryType = DataModel.CountryType.Lby;
          break;

        case BusinessObjects.CountryType.Lie:
          countryType = DataModel.CountryType.Lie;
          break;

        case BusinessObjects.CountryType.Ltu:
          countryType = DataModel.CountryType.Ltu;
          break;

        case BusinessObjects.CountryType.Lux:
          countryType = DataModel.CountryType.Lux;
          break;

        case BusinessObjects.CountryType.Mdg:
          countryType = DataModel.CountryType.Mdg;
          break;

        case BusinessObjects.CountryType.Mwi:
          countryType = DataModel.CountryType.Mwi;
          break;

        case BusinessObjects.CountryType.Mys:
          countryType = DataModel.CountryType.Mys;
          break;

        case BusinessObjects.CountryType.Mdv:
          countryType = DataModel.CountryType.Mdv;
          break;

        case BusinessObjects.CountryType.Mli:
          countryType = DataModel.CountryType.Mli;
          break;

        case BusinessObjects.CountryType.Mlt:
          countryType = DataModel.CountryType.Mlt;
          break;

        case BusinessObjects.CountryType.Mar:
          countryType = DataModel.CountryType.Mar;
          break;

        case BusinessObjects.CountryType.Mhl:
          countryType = DataModel.CountryType.Mhl;
          break;

        case BusinessObjects.CountryType.Mrt:
          countryType = DataModel.CountryType.Mrt;
          break;

        case BusinessObjects.CountryType.Mus:
          countryType = DataModel.CountryType.Mus;
          break;

        case BusinessObjects.CountryType.Mkd:
          countryType = DataModel.CountryType.Mkd;
          break;

        case BusinessObjects.CountryType.Mex:
          countryType = DataModel.CountryType.Mex;
          break;

        case BusinessObjects.CountryType.Fsm:
          countryType = DataModel.CountryType.Fsm;
          break;

        case BusinessObjects.CountryType.Mda:
          countryType = DataModel.CountryType.Mda;
          break;

        case BusinessObjects.CountryType.Mco:
          countryType = DataModel.CountryType.Mco;
          break;

        case BusinessObjects.CountryType.Mng:
          countryType = DataModel.CountryType.Mng;
          break;

        case BusinessObjects.CountryType.Mne:
          countryType = DataModel.CountryType.Mne;
          break;

        // A business value made by casting an integer, or by combining members with bitwise
        // operators, matches a label only if its underlying number exactly equals that member's
        // number. There is no partial or nearest match; anything else ends the switch unmatched.
        case BusinessObjects.CountryType.Moz:
          countryType = DataModel.CountryType.Moz;
          break;

        case BusinessObjects.CountryType.Mmr:
          countryType = DataModel.CountryType.Mmr;
          break;

        case BusinessObjects.CountryType.Nam:
          countryType = DataModel.CountryType.Nam;
          break;

        case BusinessObjects.CountryType.Nru:
          countryType = DataModel.CountryType.Nru;
          break;

        case BusinessObjects.CountryType.Npl:
          countryType = DataModel.CountryType.Npl;
          break;

        case BusinessObjects.CountryType.Nzl:
          countryType = DataModel.CountryType.Nzl;
          break;

        case BusinessObjects.CountryType.Nic:
          countryType = DataModel.CountryType.Nic;
          break;

        case BusinessObjects.CountryType.Nld:
          countryType = DataModel.CountryType.Nld;
          break;

        case BusinessObjects.CountryType.Ner:
          countryType = DataModel.CountryType.Ner;
          break;

        case BusinessObjects.CountryType.Niu:
          countryType = DataModel.CountryType.Niu;
          break;

        case BusinessObjects.CountryType.Nor:
          countryType = DataModel.CountryType.Nor;
          break;

        case BusinessObjects.CountryType.Omn:
          countryType = DataModel.CountryType.Omn;
          break;

        case BusinessObjects.CountryType.Aut:
          countryType = DataModel.CountryType.Aut;
          break;

        case BusinessObjects.CountryType.Tls:
          countryType = DataModel.CountryType.Tls;
          break;

        case BusinessObjects.CountryType.Pak:
          countryType = DataModel.CountryType.Pak;
          break;

        case BusinessObjects.CountryType.Pse:
          countryType = DataModel.CountryType.Pse;
          break;

        case BusinessObjects.CountryType.Plw:
          countryType = DataModel.CountryType.Plw;
          break;

        case BusinessObjects.CountryType.Pan:
          countryType = DataModel.CountryType.Pan;
          break;

        case BusinessObjects.CountryType.Png:
          countryType = DataModel.CountryType.Png;
          break;

        case BusinessObjects.CountryType.Pry:
          countryType = DataModel.CountryType.Pry;
          break;

        case BusinessObjects.CountryType.Per:
          countryType = DataModel.CountryType.Per;
          break;

        case BusinessObjects.CountryType.Phl:
          countryType = DataModel.CountryType.Phl;
          break;

        case BusinessObjects.CountryType.Pol:
          countryType = DataModel.CountryType.Pol;
          break;

        case BusinessObjects.CountryType.Prt:
          countryType = DataModel.CountryType.Prt;
          break;

        case BusinessObjects.CountryType.Rwa:
          countryType = DataModel.CountryType.Rwa;
          break;

        case BusinessObjects.CountryType.Rou:
          countryType = DataModel.CountryType.Rou;
          break;

        case BusinessObjects.CountryType.Rus:
          countryType = DataModel.CountryType.Rus;
          break;

        case BusinessObjects.CountryType.Slb:
          countryType = DataModel.CountryType.Slb;
          break;

        case BusinessObjects.CountryType.Zmb:
          countryType = DataModel.CountryType.Zmb;
          break;

        case BusinessObjects.CountryType.Wsm:
          countryType = DataModel.CountryType.Wsm;
          break;

        // Mixing up the two enum prefixes in a label or an assignment does not compile, because C#
        // has no implicit conversion between different enum types. What the compiler cannot catch
        // is a label mapped to a differently named member of the right enum, so each line should
        // pair a name with its own namesake.
        case BusinessObjects.CountryType.Smr:
          countryType = DataModel.CountryType.Smr;
          break;

        case BusinessObjects.CountryType.Stp:
          countryType = DataModel.CountryType.Stp;
          break;

        case BusinessObjects.CountryType.Sau:
          countryType = DataModel.CountryType.Sau;
          break;

        case BusinessObjects.CountryType.Che:
          countryType = DataModel.CountryType.Che;
          break;

        case BusinessObjects.CountryType.Sen:
          countryType = DataModel.CountryType.Sen;
          break;

        case BusinessObjects.CountryType.Srb:
          countryType = DataModel.CountryType.Srb;
          break;

        case BusinessObjects.CountryType.Syc:
          countryType = DataModel.CountryType.Syc;
          break;

        case BusinessObjects.CountryType.Sle:
          countryType = DataModel.CountryType.Sle;
          break;

        case BusinessObjects.CountryType.Zwe:
          countryType = DataModel.CountryType.Zwe;
          break;

        case BusinessObjects.CountryType.Sgp:
          countryType = DataModel.CountryType.Sgp;
          break;

        case BusinessObjects.CountryType.Svk:
          countryType = DataModel.CountryType.Svk;
          break;

        case BusinessObjects.CountryType.Svn:
          countryType = DataModel.CountryType.Svn;
          break;

        case BusinessObjects.CountryType.Som:
          countryType = DataModel.CountryType.Som;
          break;

        case BusinessObjects.CountryType.Esp:
          countryType = DataModel.CountryType.Esp;
          break;

        case BusinessObjects.CountryType.Lka:
          countryType = DataModel.CountryType.Lka;
          break;

        case BusinessObjects.CountryType.Kna:
          countryType = DataModel.CountryType.Kna;
          break;

        case BusinessObjects.CountryType.Lca:
          countryType = DataModel.CountryType.Lca;
          break;

        case BusinessObjects.CountryType.Vct:
          countryType = DataModel.CountryType.Vct;
          break;

        case BusinessObjects.CountryType.Zaf:
          countryType = DataModel.CountryType.Zaf;
          break;

        case BusinessObjects.CountryType.Sdn:
          countryType = DataModel.CountryType.Sdn;
          break;

        case BusinessObjects.CountryType.Sos:
          countryType = DataModel.CountryType.Sos;
          break;

        case BusinessObjects.CountryType.Ssd:
          countryType = DataModel.CountryType.Ssd;
          break;

        case BusinessObjects.CountryType.Sur:
          countryType = DataModel.CountryType.Sur;
          break;

        case BusinessObjects.CountryType.Swz:
          countryType = DataModel.CountryType.Swz;
          break;

        case BusinessObjects.CountryType.Syr:
          countryType = DataModel.CountryType.Syr;
          break;

        case BusinessObjects.CountryType.Tjk:
          countryType = DataModel.CountryType.Tjk;
          break;

        case BusinessObjects.CountryType.Tza:
          countryType = DataModel.CountryType.Tza;
          break;

        case BusinessObjects.CountryType.Tha:
          countryType = DataModel.CountryType.Tha;
          break;

        case BusinessObjects.CountryType.Tgo:
          countryType = DataModel.CountryType.Tgo;
          break;

        case BusinessObjects.CountryType.Ton:
          countryType = DataModel.CountryType.Ton;
          break;

        case BusinessObjects.CountryType.Tto:
          countryType = DataModel.CountryType.Tto;
          break;

        case BusinessObjects.CountryType.Tcd:
          countryType = DataModel.CountryType.Tcd;
          break;

        case BusinessObjects.CountryType.Cze:
          countryType = DataModel.CountryType.Cze;
          break;

        case BusinessObjects.CountryType.Tun:
          countryType = DataModel.CountryType.Tun;
          break;

        case BusinessObjects.CountryType.Tur:
          countryType = DataModel.CountryType.Tur;
          break;

        case BusinessObjects.CountryType.Tkm:
          countryType = DataModel.CountryType.Tkm;
          break;

        case BusinessObjects.CountryType.Tuv:
          countryType = DataModel.CountryType.Tuv;
          break;

        case BusinessObjects.CountryType.Uga:
          countryType = DataModel.CountryType.Uga;
          break;

        case BusinessObjects.CountryType.Ukr:
          countryType = DataModel.CountryType.Ukr;
          break;

        case BusinessObjects.CountryType.Hun:
          countryType = DataModel.CountryType.Hun;
          break;

        case BusinessObjects.CountryType.Ury:
          countryType = DataModel.CountryType.Ury;
          break;

        case BusinessObjects.CountryType.Uzb:
          countryType = DataModel.CountryType.Uzb;
          break;

        case BusinessObjects.CountryType.Vut:
          countryType = DataModel.CountryType.Vut;
          break;

        case BusinessObjects.CountryType.Vat:
          countryType = DataModel.CountryType.Vat;
          break;

        case BusinessObjects.CountryType.Ven:
          countryType = DataModel.CountryType.Ven;
          break;

        case BusinessObjects.CountryType.Are:
          countryType = DataModel.CountryType.Are;
          break;

        case BusinessObjects.CountryType.Usa:
          countryType = DataModel.CountryType.Usa;
          break;

        case BusinessObjects.CountryType.Gbr:
          countryType = DataModel.CountryType.Gbr;
          break;

        case BusinessObjects.CountryType.Vnm:
          countryType = DataModel.CountryType.Vnm;
          break;

        case BusinessObjects.CountryType.Blr:
          countryType = DataModel.CountryType.Blr;
          break;

        case BusinessObjects.CountryType.Esh:
          countryType = DataModel.CountryType.Esh;
          break;

        case BusinessObjects.CountryType.Caf:
          countryType = DataModel.CountryType.Caf;
          break;

        case BusinessObjects.CountryType.Nga:
          countryType = DataModel.CountryType.Nga;
          break;

        // This is the last label of the reverse list, mirroring Swe at the end of the forward
        // list. Values not matched by this point leave countryType null.
        case BusinessObjects.CountryType.Swe:
          countryType = DataModel.CountryType.Swe;
          break;
      }
      // This is the same single assignment of the out parameter as in the forward overload. When
      // nothing matched, it receives default(DataModel.CountryType), the zero-numbered value, so
      // callers must check the returned bool before using it.
      convertedValue = countryType.GetValueOrDefault();
      // Returns true only when a label matched. Example: BusinessObjects.CountryType.Swe gives
      // true with DataModel.CountryType.Swe, while a business value outside the 203 labels gives
      // false.
      return countryType.HasValue;
    }
    #endregion
  }
}
