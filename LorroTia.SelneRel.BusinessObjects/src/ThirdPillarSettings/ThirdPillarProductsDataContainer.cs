/*
 * Wraps a list of third pillar products as one serializable root; Products starts null, and no
 * member carries an export attribute.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
     [Serializable]
     [DataModelClass]
     public class ThirdPillarProductsDataContainer
     {
          public Collection<ThirdPillarProduct> Products { get; set; }
     }
}
