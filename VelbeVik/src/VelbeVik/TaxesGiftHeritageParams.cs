using System;

namespace VelbeVik
{
    /// <summary>
    /// Parameters for taxes calculation gift heritage
    /// </summary>
    [Serializable]
    public class TaxesGiftHeritageParams
    {
        /// <summary>
        /// Creates empty instance of class
        /// </summary>
        public TaxesGiftHeritageParams()
        {
        }

        /// <summary>
        /// Creates an instance of class
        /// </summary>
        /// <param name="isGift">true if calculation of gift</param>
        /// <param name="year">year of taxation</param>
        /// <param name="shortnameCanton">shortname of canton</param>
        /// <param name="nameMunicipality">name of municipality</param>
        /// <param name="beneficiaryDegree">beneficiary degree of relation</param>
        /// <param name="grossAmount">taxable amount</param>
        /// <param name="netAmount">tax free amount</param>
        /// <param name="ratedefAmount">reduced taxable amount</param>
        /// <param name="inheritanceTotal">total amount of inheritances</param>
        /// <param name="withTentatives">allow unofficial canton factors</param>
        public TaxesGiftHeritageParams(int year, string shortnameCanton, string nameMunicipality,
            EnmDegreeOfRelationship beneficiaryDegree, decimal grossAmount,
            decimal? netAmount, decimal? ratedefAmount,
            bool isGift = false, decimal inheritanceTotal = 0,
            bool withTentatives = false)
        {
            // Only the initial-municipality flag is not taken from a parameter; it always starts
            // false here and a caller has to set it afterwards. The parameterless constructor
            // leaves it at the bool default, also false.
            IsGift = isGift;
            Year = year;
            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            BeneficiaryDegree = beneficiaryDegree;
            GrossAmount = grossAmount;
            // Net and rate-defining amounts stay nullable so that "not given" can be told apart
            // from an explicit zero; a null is stored as is and nothing here fills in a value.
            NetAmount = netAmount;
            RatedefAmount = ratedefAmount;
            // InheritanceTotal defaults to 0 when omitted, so a caller that leaves it out passes a
            // zero total instead of a missing one.
            InheritanceTotal = inheritanceTotal;
            WithTentatives = withTentatives;
            IsInitialMunicipality = false;
        }

        /// <summary>
        /// true if calculation of gift, false if calculation of heritage
        /// </summary>
        public bool IsGift { get; set; }

        /// <summary>
        /// year of taxation
        /// </summary>
        public int Year { get; set; }
        
        /// <summary>
        /// shortname of canton
        /// </summary>
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// name of municipality
        /// </summary>
        public string NameMunicipality { get; set; }

        /// <summary>
        /// beneficiary degree of relation
        /// </summary>
        public EnmDegreeOfRelationship BeneficiaryDegree { get; set; }

        /// <summary>
        /// taxable amount
        /// </summary>
        public decimal GrossAmount { get; set; }

        /// <summary>
        /// tax free amount
        /// </summary>
        public decimal? NetAmount { get; set; }

        /// <summary>
        /// reduced taxable amount
        /// </summary>
        public decimal? RatedefAmount { get; set; }

        /// <summary>
        /// total amount of inheritances
        /// </summary>
        public decimal InheritanceTotal { get; set; }

        /// <summary>
        /// allow unofficial canton factors
        /// </summary>
        public bool WithTentatives { get; set; }

        /// <summary>
        /// true if municipality is initial municipality
        /// </summary>
        public bool IsInitialMunicipality { get; set; }
    }
}
