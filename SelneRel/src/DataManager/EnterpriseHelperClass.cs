/*
 * Creates and clones Enterprise objects, giving each one a fresh id from the shared IdGenerator so
 * a copy never keeps its source's id.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class EnterpriseHelperClass
    {
        #region Constructors

        /// <summary>
        /// Internal, so only code in this assembly can create a helper.
        /// </summary>
        internal EnterpriseHelperClass()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Null input throws ArgumentNullException; the clone is given a new id after cloning.
        /// </summary>
        public Enterprise CloneEnterprise(Enterprise enterprise)
        {
            if (enterprise == null)
            {
                throw new ArgumentNullException(nameof(enterprise));
            }

            var newEnterprise = enterprise.Clone();
            ResetEnterpriseIds(newEnterprise);

            return newEnterprise;
        }

        public Enterprise CreateEnterprise()
        {
            return new Enterprise { Id = IdGenerator.Instance.GetNewId() };
        }

        internal void ResetEnterpriseIds(Enterprise enterprise)
        {
            enterprise.Id = IdGenerator.Instance.GetNewId();
        }

        #endregion
    }
}
