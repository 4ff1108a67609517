/*
 * Records a version number with its update time under an Id; none of its members carries an export
 * attribute.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects
{
     [Serializable]
     public class Version : IBusinessObject
     {
          public int Id { get; set; }

          public int VersionNumber { get; set; }

          public DateTime UpdateDate { get; set; }
     }
}
