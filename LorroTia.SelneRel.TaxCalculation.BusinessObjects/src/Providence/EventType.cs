using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Events a provision analysis looks at; a scenario or benefit can hold several. Disability
    /// and Death cover both causes, illness and accident.
    /// </summary>
    [Serializable]
    [Flags]
    public enum EventType
    {
        None = 0,
        Retirement = 1,
        DisabilityIllness = 2,
        DisabilityAccident = 4,
        Disability = DisabilityIllness | DisabilityAccident,
        DeathIllness = 8,
        DeathAccident = 16,
        Death = DeathIllness | DeathAccident
    }
}
