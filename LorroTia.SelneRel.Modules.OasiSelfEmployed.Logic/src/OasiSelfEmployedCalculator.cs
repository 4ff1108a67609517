/*
 * Checks that an OasiSelfEmployed record's year is 2015 or later and, only then, passes it to the
 * Providence calculation; an earlier year makes Calculate throw InvalidOperationException instead.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using Providence.Calculation.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic
{
	public static class OasiSelfEmployedCalculator
	{ 
		public static OasiSelfEmployedResult Calculate(LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed oasiSelfEmployed)
		{
			if (!IsObjectValid(oasiSelfEmployed))
			{
				throw new InvalidOperationException();
			}

			return ProvidenceLogic.CalculateOasiSelfEmployed(oasiSelfEmployed);
		}

		public static bool IsObjectValid(LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed oasiNonGainful)
		{
			// Only the year is checked, so any record from 2015 on counts as valid.
			if (oasiNonGainful.Year < 2015)
			{
				return false;
			}

			return true;
		}
	}
}
