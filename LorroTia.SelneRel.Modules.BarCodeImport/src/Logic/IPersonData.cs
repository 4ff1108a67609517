/*
 * Read-only view of one person's identity: first and last name, an unsigned Vn number, sex and a
 * birth date that may be only partly known, the last two typed with the eCH 2015_3 structures.
 */
using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    #region Using Directives

    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    #endregion Using Directives

    internal interface IPersonData
    {
        string FirstName { get; }

        string LastName { get; }

        ulong Vn { get; }

        sexType Sex { get; }

        datePartiallyKnownType DateOfBirth { get; }
    }
}
