/*
 * Maps an enterprise between business object and entity, in both directions. Contact and address
 * fields are copied directly. The legal form is cast between the LegalFormType enum and the
 * entity's LegalFormValue integer.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class EnterpriseMapper : Mapper<Enterprise, EnterpriseEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(EnterpriseEntity source, Enterprise target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Address = source.Address;
            target.Email = source.Email;
            target.Fax = source.Fax;
            // The integer column is cast to LegalFormType without validation, so an unknown number
            // becomes an unnamed enum value instead of failing.
            target.LegalForm = (LegalFormType)source.LegalFormValue;
            target.Name = source.Name;
            target.Phone = source.Phone;
            target.Town = source.Town;
            target.Website = source.Website;
            target.Zip = source.Zip;
        }

        /// <summary>
        /// Save direction, which mirrors the load method.
        /// </summary>
        protected override void Perform(Enterprise source, EnterpriseEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.Address = source.Address;
            target.Email = source.Email;
            target.Fax = source.Fax;
            // Saves the enum's underlying number, so renumbering LegalFormType members would
            // change the meaning of existing rows.
            target.LegalFormValue = (int)source.LegalForm;
            target.Name = source.Name;
            target.Phone = source.Phone;
            target.Town = source.Town;
            target.Website = source.Website;
            target.Zip = source.Zip;
        }
    }
}
