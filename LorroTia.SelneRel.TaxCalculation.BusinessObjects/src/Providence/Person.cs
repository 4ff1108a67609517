/*
 * Describes one adult in the household with personal data, retirement age, employments, financial
 * assets and a Providence object holding the pillar data and needs.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Person
    {
        #region constructor
        public Person()
        {
            // Each new Person gets a fresh Guid, so two instances differ in Id unless it is set;
            // the public setter can overwrite it.
            Id = Guid.NewGuid();
            this.Employments = new Collection<Employment>();
            // Providence creates its three pillar objects in turn, so a new Person already has an
            // empty first, second and third pillar.
            this.Providence = new Providence();
            FinancialAssets = new Collection<FinancialAsset>();
        }
        #endregion

        #region public properties
        public Guid Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public DateTime DateOfBirth { get; set; }

        public GenderType Gender { get; set; }

        public int AgeOfRetirement { get; set; }

        public Collection<Employment> Employments { get; private set; }

        public Providence Providence { get; private set; }

        public Collection<FinancialAsset> FinancialAssets { get; private set; }
        
        #endregion
    }
}
