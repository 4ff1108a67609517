/*
 * Per-provision options: needs rates for retirement, disability and death, plus gap calculation
 * type and end age for disability and death. Every field is nullable.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.Settings
{
    public class ProvisionPersonalSettings
    {
        public decimal? RetirementNeedsRate { get; set; }
        public decimal? DisabilityNeedsRate { get; set; }
        public decimal? DeathNeedsRate { get; set; }

        public GapCalculationTypeDisability? GapCalculationTypeDisability { get; set; }
        public int? GapCalculationDisabilityUntilAge { get; set; }
        public GapCalculationTypeDeath? GapCalculationTypeDeath { get; set; }
        public int? GapCalculationDeathUntilAgeSpouse { get; set; }
    }
}
