/*
 * Mutable record of a child's third-party care costs, birth date and responsibility share.
 */
using System;

namespace VelbeVik.Interface.BusinessObjects
{
    public class ThirdPartyCareChild
    {
        private decimal _thirdPartyCareCosts;

        /// <summary>
        /// Not nullable, so an unset birth date reads as DateTime.MinValue.
        /// </summary>
        private DateTime _dateOfBirth;

        /// <summary>
        /// Decimal, so it can hold a fractional share; the setter accepts any value.
        /// </summary>
        private decimal _responsibilityPart;

        public decimal ThirdPartyCareCosts
        {
            get
            {
                return this._thirdPartyCareCosts;
            }
            set
            {
                this._thirdPartyCareCosts = value;
            }
        }

        public DateTime DateOfBirth
        {
            get
            {
                return this._dateOfBirth;
            }
            set
            {
                this._dateOfBirth = value;
            }
        }

        public decimal ResponsibilityPart
        {
            get
            {
                return this._responsibilityPart;
            }
            set
            {
                this._responsibilityPart = value;
            }
        }
    }
}
