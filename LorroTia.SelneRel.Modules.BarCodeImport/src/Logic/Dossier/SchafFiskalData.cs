using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Dossier
{
    /// <summary>
    /// The barcode data of a SchafFiskal return, as RetrieverSchafFiskal reads it. Written from its reader:
    /// only the parts it reads.
    /// </summary>
    internal class SchafFiskalData
    {
        public SchafFiskalPerson Person { get; set; }

        public Collection<SchafFiskalChild> Children { get; } = new Collection<SchafFiskalChild>();
    }

    /// <summary>
    /// The taxpayer of a SchafFiskal return.
    /// </summary>
    internal class SchafFiskalPerson
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string City { get; set; }

        public int? Zip { get; set; }
    }

    /// <summary>
    /// A child on a SchafFiskal return.
    /// </summary>
    internal class SchafFiskalChild
    {
    }
}
