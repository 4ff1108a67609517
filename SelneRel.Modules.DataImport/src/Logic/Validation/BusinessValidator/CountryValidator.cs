namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using CantonType = LorroTia.SelneRel.BusinessObjects.CantonType;

    /// <summary>
    /// Lazy singleton without locking, so it is meant for single-threaded use.
    /// </summary>
    public class CountryValidator
    {
        private static CountryValidator instance = null;

        private CountryValidator()
        {
        }

        public static CountryValidator Instance => instance ??= new CountryValidator();

        /// <summary>
        /// Swiss address fields are always cleared. A foreign domicile is valid only if it is not
        /// the main one and repartition exists.
        /// </summary>
        public bool Validate(IncomeDomicile domicile, int taxYear, bool hasRepartition, out ICollection<string> validationErrors)
        {
            validationErrors = new Collection<string>();

            domicile.DomicileData.City = null;
            domicile.DomicileData.Municipality = null;
            domicile.DomicileData.ParishLeading = null;
            domicile.DomicileData.ParishSecond = null;
            domicile.DomicileData.ZipCode = null;

            var importedCanton = domicile.DomicileData.Canton;
            domicile.DomicileData.Canton = null;

            // Valid options? Only those need validation, as rest is invalid anyway
            // Main Tax Domicile can never be a foreign country
            if (domicile.IsMainTaxDomicile)
            {
                validationErrors.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ErrorMessageForeignCountryInMainDomicile));
            }

            // no repartition and no Main Tax Domicile - not both
            else if (!hasRepartition)
            {
                validationErrors.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ErrorMessageEmptyDomicileDetails));
            }

            if (!validationErrors.Any())
            {
                return true;
            }

            // if there is an error at this point, it cannot be resolved by user and is always considered as swiss
            domicile.DomicileData.IsForeignCountry = false;

            // try switzerland, use default if there is no canton
            var canton = importedCanton != null ? (CantonType)importedCanton.Value : CantonType.AG;

            domicile.DomicileData.Canton = CantonTypeConverter.Instance.Convert(canton);

            // The municipality is set from the principal city for that canton and tax year. Zip
            // code and city stay null.
            domicile.DomicileData.Municipality = global::SelneRel.Modules.Utilities.Calculation.DomicileLogic.Instance.GetPrincipalCity(canton, taxYear);
            return false;
        }
    }
