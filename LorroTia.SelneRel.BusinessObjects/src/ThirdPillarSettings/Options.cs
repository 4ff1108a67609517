/*
 * Bundles the third pillar settings: a product list, housing settings and bank and insurance
 * settings, each exported as a child under its own name. There is no constructor, so Products and
 * both child objects start null.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
     [Serializable]
     [DataModelClass]
     public class Options
     {
          /// <summary>
          /// Exported as the list 'products3a' with the element name 'product'.
          /// </summary>
          [ExportableChildList("products3a","product", ExcelExportName = "products3a")]
          public Collection<ThirdPillarProduct> Products { get; set; }
          
          [ExportableChildObject("residence")]
          public HouseAndLive HouseAndLive { get; set; }
          
          [ExportableChildObject("bankAndInsurance")]
          public BankAndInsurance BankAndInsurance { get; set; }
     }
}
