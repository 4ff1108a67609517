using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects
{
    /// <summary>
    /// Language of the texts the tax engine returns; the numbers follow the engine's language codes.
    /// </summary>
    [Serializable]
    public enum Language
    {
        NotSet = 0,
        German = 1,
        French = 2,
        Italian = 3,
        English = 4
    }
}
