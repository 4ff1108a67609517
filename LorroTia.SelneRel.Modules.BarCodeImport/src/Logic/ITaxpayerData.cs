/*
 * Read-only view of a taxpayer: an IPersonData for identity, an eCH 2015_3 address, and employer,
 * place of work, private and business phone numbers and religion as plain strings.
 */
using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    #region Using Directives

    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    #endregion Using Directives

    internal interface ITaxpayerData
    {
        IPersonData Person { get; }

        addressType AddressInformation { get; }

        string Employer { get; }

        string PlaceOfWork { get; }

        string PrivatePhoneNumber { get; }

        string BusinessPhoneNumber { get; }

        string Religion { get; }
    }
}
