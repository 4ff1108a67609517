/*
 * A minimal serializable business object with only an Id and a Description, and no export
 * attributes.
 */
using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
    [Serializable]
    public class AssetBase : IBusinessObject
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
