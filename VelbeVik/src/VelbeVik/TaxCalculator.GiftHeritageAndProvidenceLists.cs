/*
 * Computes gift and inheritance tax for one municipality, and builds comparison lists that rerun a
 * calculation for every municipality of a canton and report each row's difference from an initial
 * municipality's total. The income/asset and gift/real-estate lists work in two passes. The first
 * pass computes the initial total from the parameters as the caller passed them. The second pass
 * then overwrites the municipality name on those same parameter objects for each row, so the
 * caller sees the last name afterwards. The providence-capital lists run the taxpayer and a
 * spouse-swapped clone separately, then merge the two results per municipality. Geneva rebate
 * helpers and two per-canton flag lookups close the file.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using VelbeVik.Interface;

namespace VelbeVik
{
   public partial class TaxCalculator
   {
      /// <summary>
      /// Changes the caller's taxParams: NetAmount and RatedefAmount are filled in here when they
      /// are null, and those values then stay on the object for later calls.
      /// </summary>
      public TaxesGiftHeritageResults TaxesGiftHeritage ( TaxesGiftHeritageParams taxParams )
      {
         CantonTaxBase canton       = null;
         MunicipalityData municipality = null;
         decimal years             = 0m;
         TaxesGiftHeritageResults results     = new TaxesGiftHeritageResults();
            
         results.ShortnameCanton = taxParams.ShortnameCanton;
         results.NameMunicipality  = taxParams.NameMunicipality;                       
         results.FsoNumber       = FsoNumber( taxParams.Year , taxParams.ShortnameCanton , taxParams.NameMunicipality );
         canton            = GetCantonData( taxParams.Year , taxParams.ShortnameCanton );
                        
         // The comparison is ordinal and ignores case. The list methods below compare against
         // MainLocation with invariant culture instead.
         if ( String.Equals( taxParams.NameMunicipality , canton.MainLocation , StringComparison.OrdinalIgnoreCase ) )
         {
            results.IsCapital = true;
         }                        
                        
         // A supplied NetAmount is used as it is, and the relationship exemption is only computed
         // when NetAmount is absent.
         if ( taxParams.NetAmount == null )
         {
            // With no net amount and a negative gross, the method returns early, so only the
            // canton, municipality, FSO number and capital flag are set.
            if ( taxParams.GrossAmount < 0 )
            {
               return results;
            }           
            results.Exemption = canton.CalculateRelationshipDeduction( taxParams.BeneficiaryDegree , taxParams.IsGift );
            // A positive exemption is subtracted, for example gross 100000 minus exemption 30000
            // gives net 70000. Nothing here clamps the result, so a gross of 20000 with that
            // exemption yields a net of -10000.
            if ( results.Exemption > 0.00M ) 
            {
               taxParams.NetAmount = taxParams.GrossAmount - results.Exemption;
            }
            else
            {
               // A zero or negative exemption is used only as a threshold. With exemption -5000, a
               // gross of 4000 gives net 0, while a gross of 6000 stays at 6000 with nothing
               // subtracted.
               if ( taxParams.GrossAmount <= Math.Abs( results.Exemption ) )
               {
                  taxParams.NetAmount = 0.00M;
               }
               else
               {
                  taxParams.NetAmount = taxParams.GrossAmount;
               }
            }
         }                        
         // NetAmount is non-null here, either supplied by the caller or derived above.
         results.NetAmount = taxParams.NetAmount.Value;            
         // The rounded net amount is the base that the tax rate is applied to. Despite its name,
         // years holds an amount, not a count of years.
         years = canton.ApplyScaleRounding( taxParams.NetAmount.Value , EnmScaleType.Inheritance );
                        
         // Without a separate rate-determining amount, the rate comes from the net amount itself.
         if ( taxParams.RatedefAmount == null )
         {
            taxParams.RatedefAmount = taxParams.NetAmount;
         }
                        
         decimal tarif = canton.ApplyScaleRounding( taxParams.RatedefAmount.Value , EnmScaleType.Inheritance );
         // The guard keeps the division by tarif below from dividing by zero. The tax is computed
         // on tarif, rounded to one decimal, turned into a rate and applied to years. For example,
         // 10000 tax on a tarif of 200000 is a rate of 0.05, which on 100000 gives 5000.
         if ( tarif > 0 )
         {
            if ( taxParams.IsGift )
            {
               // Gifts and inheritances differ only in the tax kind passed to CalculatePayeeTax,
               // and the formula is the same.
               results.CantonTax = Math.Round( canton.CalculatePayeeTax( ( EnmTaxKind.Gift ) , ( EnmTaxPayee.Canton ) , taxParams.NameMunicipality , tarif , taxParams.BeneficiaryDegree , taxParams.InheritanceTotal ) , 1 , MidpointRounding.AwayFromZero ) / tarif * years;
            }
            else
            {
               results.CantonTax = Math.Round( canton.CalculatePayeeTax( EnmTaxKind.Heritage , EnmTaxPayee.Canton , taxParams.NameMunicipality , tarif , taxParams.BeneficiaryDegree , taxParams.InheritanceTotal ) , 1 , MidpointRounding.AwayFromZero ) / tarif * years;
            }
         }
         else
         {
            results.CantonTax = 0.00M;
         }            
         // Rates are measured against the gross amount, not the net. For example, 5000 tax on a
         // gross of 100000 gives 0.05, and a gross of zero gives a rate of 0.
         results.CantonRate = taxParams.GrossAmount != 0.00M ? results.CantonTax / taxParams.GrossAmount : 0.00m;
                        
         // For inheritances the canton's estate tax on the whole estate, beside the heir's tax in
         // CantonTax; gifts leave it at zero.
         if ( ( tarif <= 0 ) || ( taxParams.IsGift ) )
         { results.CantonInheritanceTax = 0.00M; }
            else
         { results.CantonInheritanceTax = Math.Round( canton.CalculatePayeeTax( EnmTaxKind.EstateOfInheritance , EnmTaxPayee.Canton , taxParams.NameMunicipality , tarif , taxParams.BeneficiaryDegree , taxParams.InheritanceTotal ) , 1 , MidpointRounding.AwayFromZero ) / tarif * years; }
         // Same gross-based rate as CantonRate, here for the estate tax.
         results.CantonInheritanceTaxRate = taxParams.GrossAmount != 0.00M ? results.CantonInheritanceTax / taxParams.GrossAmount : 0.00m;
                        
                        
         // The municipality share repeats the canton calculation with the Municipality payee and
         // the same tarif and years.
         if ( tarif > 0 )
         {
            if ( taxParams.IsGift )
            {
               results.MunicipalityTax = Math.Round( canton.CalculatePayeeTax( ( EnmTaxKind.Gift ) , ( EnmTaxPayee.Municipality ) , taxParams.NameMunicipality , tarif , taxParams.BeneficiaryDegree , taxParams.InheritanceTotal ) , 1 , MidpointRounding.AwayFromZero ) / tarif * years;
            }
            else
            {
               results.MunicipalityTax = Math.Round( canton.CalculatePayeeTax( EnmTaxKind.Heritage , EnmTaxPayee.Municipality , taxParams.NameMunicipality , tarif , taxParams.BeneficiaryDegree , taxParams.InheritanceTotal ) , 1 , MidpointRounding.AwayFromZero ) / tarif * years;
            }
         }
         else
         {
            results.MunicipalityTax = 0.00M;
         }            
         results.MunicipalityRate = taxParams.GrossAmount != 0.00M ? results.MunicipalityTax / taxParams.GrossAmount : 0.00m;
                        
         // This is only a flag. For "GR" it is true only when the municipality is found in the
         // canton data with a positive EstateTax. The taxes already computed are not zeroed, and
         // the "GR" comparison is case-sensitive.
         results.MunicipalityTaxImplemented = true;
         if ( taxParams.ShortnameCanton == "GR" )
         {
            municipality = canton.CantonData.FindByName( taxParams.NameMunicipality );
            results.MunicipalityTaxImplemented = municipality != null && municipality.TaxRates.EstateTax > 0.00M;
         }
                        
         // The inheritance totals exclude CantonInheritanceTax, while TotalTax and TotalTaxRate
         // include it.
         results.TotalInheritanceTax     = results.CantonTax + results.MunicipalityTax;
         results.TotalTax                = results.CantonTax + results.CantonInheritanceTax + results.MunicipalityTax;
         results.TotalTaxRate            = results.CantonRate + results.CantonInheritanceTaxRate + results.MunicipalityRate;
         results.TotalInheritanceTaxRate = results.CantonRate + results.MunicipalityRate;                       
         return results;
      }

      /// <summary>
      /// If several entries are flagged IsInitialMunicipality, the last one wins. If none is
      /// flagged, DiffTaxes is measured against a freshly constructed result. The initial pass must
      /// come first because the second loop overwrites NameMunicipality on the same parameter
      /// objects.
      /// </summary>
      public List<TaxesIncomeAssetsResults> TaxesIncomeAssetsList ( List<TaxesIncomeAssetsParams> taxesParamsList )
      {
         List<TaxesIncomeAssetsResults> tempList = new List<TaxesIncomeAssetsResults>();
         TaxesIncomeAssetsResults initialResults = new TaxesIncomeAssetsResults();
         foreach ( TaxesIncomeAssetsParams taxParams in taxesParamsList )
         {
            if ( taxParams.IsInitialMunicipality )
            {
               initialResults.TaxesIncome                        = TaxesIncome( taxParams.TaxesIncome );
               initialResults.TaxesAssets                        = TaxesAssets( taxParams.TaxesAssets );
               // The canton, municipality and parish shares of income and assets are summed. The
               // federal tax comes only from income and is added on the next line.
               initialResults.TotalTaxesCantonMunicipalityParish = initialResults.TaxesIncome.CantonTax + initialResults.TaxesIncome.MunicipalityTax + initialResults.TaxesIncome.ParishTaxTotal +
                                                                   initialResults.TaxesAssets.CantonTax + initialResults.TaxesAssets.MunicipalityTax + initialResults.TaxesAssets.ParishTaxTotal;
               initialResults.TotalTaxes                         = initialResults.TotalTaxesCantonMunicipalityParish + initialResults.TaxesIncome.FederalTax;
            }
         }

         foreach ( TaxesIncomeAssetsParams taxParams in taxesParamsList )
         {
            CantonTaxBase canton = GetCantonData( taxParams.TaxesIncome.Year , taxParams.TaxesIncome.ShortnameCanton );
            // Each parameter entry yields one row for every municipality of its canton, so two
            // entries for the same canton produce duplicate municipality rows.
            foreach ( MunicipalityData municipality in canton.CantonData )
            {
               TaxesIncomeAssetsResults taxesIncomeAssetsResults = new TaxesIncomeAssetsResults()
               {
                  ShortnameCanton = canton.CantonName,
                  NameMunicipality  = municipality.Name,
                  FsoNumber       = municipality.StatisticalId,
               };
               if ( String.Equals( municipality.Name , canton.MainLocation , StringComparison.InvariantCultureIgnoreCase ) )
               {
                  taxesIncomeAssetsResults.IsCapital = true;
               }
               // The name is written into the caller's income parameters before TaxesIncome runs,
               // so the calculation uses this municipality.
               taxParams.TaxesIncome.NameMunicipality                  = municipality.Name;
               taxesIncomeAssetsResults.TaxesIncome                      = TaxesIncome( taxParams.TaxesIncome );
               taxesIncomeAssetsResults.TotalTaxesFederal                = taxesIncomeAssetsResults.TaxesIncome.FederalTax;

               // The same overwrite is applied to the asset parameters, for the same reason.
               taxParams.TaxesAssets.NameMunicipality                    = municipality.Name;
               taxesIncomeAssetsResults.TaxesAssets                      = TaxesAssets( taxParams.TaxesAssets );
               taxesIncomeAssetsResults.TotalTaxesCanton                 = taxesIncomeAssetsResults.TaxesIncome.CantonTax + taxesIncomeAssetsResults.TaxesAssets.CantonTax;
               taxesIncomeAssetsResults.TotalTaxesParish                 = taxesIncomeAssetsResults.TaxesIncome.ParishTaxTotal + taxesIncomeAssetsResults.TaxesAssets.ParishTaxTotal;
               taxesIncomeAssetsResults.TotalTaxesMunicipality           = taxesIncomeAssetsResults.TaxesIncome.MunicipalityTax + taxesIncomeAssetsResults.TaxesAssets.MunicipalityTax;
               taxesIncomeAssetsResults.TotalTaxesCantonMunicipalityParish = taxesIncomeAssetsResults.TotalTaxesCanton + taxesIncomeAssetsResults.TotalTaxesMunicipality +
                                                                             taxesIncomeAssetsResults.TotalTaxesParish;
               taxesIncomeAssetsResults.TotalTaxes                       = taxesIncomeAssetsResults.TotalTaxesCantonMunicipalityParish + taxesIncomeAssetsResults.TotalTaxesFederal;
               // A positive difference means this municipality costs more in total than the
               // initial one.
               taxesIncomeAssetsResults.DiffTaxes                        = taxesIncomeAssetsResults.TotalTaxes - initialResults.TotalTaxes;
               tempList.Add( taxesIncomeAssetsResults );
            }
         }

         return tempList;
      }
      
      /// <summary>
      /// Follows the same two-pass pattern as TaxesIncomeAssetsList. Because TaxesGiftHeritage
      /// fills NetAmount and RatedefAmount in place, the values derived in the initial pass are
      /// reused for every municipality row.
      /// </summary>
      public List<TaxesGiftHeritageRealEstateResults> TaxesGiftHeritageRealEstateList ( List<TaxesGiftHeritageRealEstateParams> taxesParamsList )
      {
         List<TaxesGiftHeritageRealEstateResults> tempList = new List<TaxesGiftHeritageRealEstateResults>();
         TaxesGiftHeritageRealEstateResults initResults = new TaxesGiftHeritageRealEstateResults();
         foreach ( TaxesGiftHeritageRealEstateParams taxesParams in taxesParamsList )
         {
            if ( taxesParams.IsInitialMunicipality )
            {
               initResults = BuildRealEstateResults( taxesParams );
            }
         }
         
         foreach ( TaxesGiftHeritageRealEstateParams taxesParams in taxesParamsList )
         {
            CantonTaxBase canton = GetCantonData( taxesParams.TaxesGiftHeritage.Year , taxesParams.TaxesGiftHeritage.ShortnameCanton );
            foreach ( MunicipalityData municipality in canton.CantonData )
            {
               taxesParams.TaxesGiftHeritage.NameMunicipality = municipality.Name;
               // Real-estate transfer parameters are optional, and the name is only propagated
               // when they exist.
               if ( taxesParams.TaxesRealEstateTransfer != null )
               {
                  taxesParams.TaxesRealEstateTransfer.NameMunicipality = municipality.Name;
               }
               // Identification is set after the build, because the nested gift/heritage result
               // also sets its own canton and municipality fields.
               TaxesGiftHeritageRealEstateResults result = BuildRealEstateResults( taxesParams );
               result.NameMunicipality                  = municipality.Name;
               result.FsoNumber                         = municipality.StatisticalId;
               result.ShortnameCanton                   = canton.CantonName;
               // Same sign convention as the income list: a positive value means more tax than the
               // initial municipality.
               result.DiffTaxes                         = result.TotalTaxes - initResults.TotalTaxes;
               if ( String.Equals( municipality.Name , canton.MainLocation , StringComparison.InvariantCultureIgnoreCase ) )
               {
                  result.IsCapital = true;
               }
               tempList.Add( result );
            }
         }

         return tempList;
      }

      /// <summary>
      /// A missing transfer is replaced by an empty result object, so the sums below can read its
      /// CantonTax and MunicipalityTax. The canton total includes the estate tax, the heir's tax
      /// and the transfer tax.
      /// </summary>
      private TaxesGiftHeritageRealEstateResults BuildRealEstateResults ( TaxesGiftHeritageRealEstateParams taxesParams )
      {
         TaxesGiftHeritageRealEstateResults result = new TaxesGiftHeritageRealEstateResults()
         {
            TaxesGiftHeritage = TaxesGiftHeritage( taxesParams.TaxesGiftHeritage ),
         };
         if ( taxesParams.TaxesRealEstateTransfer != null)
         {
            result.TaxesRealEstateTransfer            = TaxesRealEstateTransfer( taxesParams.TaxesRealEstateTransfer );
         }
         else
         {
            result.TaxesRealEstateTransfer = new TaxesRealEstateTransferResults();
         }
         result.TotalTaxesCanton                      = result.TaxesGiftHeritage.CantonInheritanceTax + result.TaxesGiftHeritage.CantonTax + result.TaxesRealEstateTransfer.CantonTax;
         result.TotalTaxesMunicipality                = result.TaxesGiftHeritage.MunicipalityTax + result.TaxesRealEstateTransfer.MunicipalityTax;
         result.TotalTaxes                            = result.TotalTaxesCanton + result.TotalTaxesMunicipality;

         return result;
      }

      /// <summary>
      /// Non-Tas variant: rows carry IsGenderAndAgeRelevant, taken from the canton's HasWealthTax.
      /// </summary>
      public List<TaxesProvidenceCapitalListResults> TaxesProvidenceList ( TaxesProvidenceCapitalListParams taxesParams )
      {
         return BuildProvidenceCapitalList( taxesParams , false );
      }

      /// <summary>
      /// A null canton list returns an empty list. The baseline total is the sum of the taxpayer
      /// run and the spouse run at the location given in taxesParams.
      /// </summary>
      private List<TaxesProvidenceCapitalListResults> BuildProvidenceCapitalList ( TaxesProvidenceCapitalListParams taxesParams , bool isTas )
      {
         List<TaxesProvidenceCapitalListResults>     tempList                  = new List<TaxesProvidenceCapitalListResults>();
         if ( taxesParams.ShortnameCantonList == null )
         {
            return tempList;
         }

         TaxesProvidenceCapitalParams taxParamsClone           = Cloneable.Clone( taxesParams );
         // The taxpayer clone counts the spouse's canton capital as other spouse capital, and
         // SwapSpouseParams mirrors this for the spouse.
         taxParamsClone.OtherCapitalSpouse                     += taxesParams.CapitalCantonSpouse;
         TaxesProvidenceCapitalListParams taxParamsSpouseClone = SwapSpouseParams( taxesParams );
         // The flag chooses TaxesProvidenceCapitalTas or TaxesProvidenceCapital, and both runs of
         // a pair always use the same variant.
         decimal taxTotalInitial                               = isTas ? TaxesProvidenceCapitalTas( taxParamsClone ).TaxTotal : TaxesProvidenceCapital( taxParamsClone ).TaxTotal;
         taxTotalInitial                                       += isTas ? TaxesProvidenceCapitalTas( (TaxesProvidenceCapitalParams) taxParamsSpouseClone ).TaxTotal : TaxesProvidenceCapital( taxParamsSpouseClone ).TaxTotal;
         foreach ( string shortnameCanton in taxesParams.ShortnameCantonList )
         {
            CantonTaxBase canton                 = GetCantonData( taxesParams.Year , shortnameCanton );
            bool isGenderAndAgeRelevant          = !isTas ? canton.HasWealthTax : false;
            // Both clones are made afresh from the untouched original for each canton, so the +=
            // on the next lines is applied once and does not pile up across cantons.
            taxParamsClone                       = Cloneable.Clone( taxesParams );
            taxParamsClone.ShortnameCanton       = shortnameCanton;
            taxParamsClone.OtherCapitalSpouse    += taxesParams.CapitalCantonSpouse;
            taxParamsSpouseClone                 = SwapSpouseParams( taxesParams );
            taxParamsSpouseClone.ShortnameCanton = shortnameCanton;
            TaxesProvidenceCapitalResults spouseResult;
            // Inside a canton the clones are reused, and only NameMunicipality changes between
            // municipalities.
            foreach ( MunicipalityData municipality in canton.CantonData )
            {
               taxParamsClone.NameMunicipality       = municipality.Name;
               TaxesProvidenceCapitalListResults providenceResult = new TaxesProvidenceCapitalListResults()
               {
                  ShortnameCanton = taxParamsClone.ShortnameCanton,
                  NameMunicipality  = municipality.Name,
                  FsoNumber       = municipality.StatisticalId,
               };
               if ( !isTas )
               {
                  providenceResult.IsGenderAndAgeRelevant = isGenderAndAgeRelevant;
               }
               taxParamsSpouseClone.NameMunicipality = municipality.Name;
               if ( String.Equals( municipality.Name , canton.MainLocation , StringComparison.InvariantCultureIgnoreCase ) )
               {
                  providenceResult.IsCapital = true;
               }
               providenceResult.TaxesResults = isTas ? TaxesProvidenceCapitalTas( taxParamsClone ) : TaxesProvidenceCapital( taxParamsClone );
               spouseResult = isTas ?  TaxesProvidenceCapitalTas( (TaxesProvidenceCapitalParams) taxParamsSpouseClone ) : TaxesProvidenceCapital( taxParamsSpouseClone );
               // Capital, tax and total amounts add the spouse run to the taxpayer run.
               // CantonUnitaryTax and every rate or rate-determining value are set to 0 rather
               // than combined, because adding two runs' rates would not give the rate of the
               // combined amount.
               providenceResult.TaxesResults.NetCapital += spouseResult.NetCapital;

               providenceResult.TaxesResults.CapitalCanton +=  spouseResult.CapitalCanton;
               providenceResult.TaxesResults.CapitalFederation += spouseResult.CapitalFederation;
               
               
               providenceResult.TaxesResults.CantonUnitaryTax = 0;
               providenceResult.TaxesResults.CantonUnitaryTaxRate = 0;
               providenceResult.TaxesResults.CantonTax           += spouseResult.CantonTax;
               providenceResult.TaxesResults.CantonRate          = 0;
               providenceResult.TaxesResults.CantonMarginalRate  = 0;
               providenceResult.TaxesResults.CantonRatedefIncome = 0;
               providenceResult.TaxesResults.CantonRatedefCapital = 0;
               providenceResult.TaxesResults.ParishTaxTotal      += spouseResult.ParishTaxTotal;
               providenceResult.TaxesResults.ParishMarginalRate  = 0;
               providenceResult.TaxesResults.ParishRate          = 0;
               providenceResult.TaxesResults.MunicipalityTax     += spouseResult.MunicipalityTax;
               providenceResult.TaxesResults.MunicipalityMarginalRate = 0;
               providenceResult.TaxesResults.MunicipalityRate    = 0;
               
               
               providenceResult.TaxesResults.CantonMunicipalityParishTaxTotal += spouseResult.CantonMunicipalityParishTaxTotal;
               providenceResult.TaxesResults.FederalTax          += spouseResult.FederalTax;
               providenceResult.TaxesResults.FederalRatedefIncome = 0;
               providenceResult.TaxesResults.FederalRatedefCapital = 0;
               providenceResult.TaxesResults.FederalMarginalRate = 0;
               providenceResult.TaxesResults.FederalRate         = 0;
               providenceResult.TaxesResults.MarginalTaxRate           = 0;
               providenceResult.TaxesResults.TotalTaxRate        = 0;
               providenceResult.TaxesResults.TaxTotal            += spouseResult.TaxTotal;
               // The difference is taken against the combined baseline computed before the loop.
               providenceResult.DiffTaxes                        = providenceResult.TaxesResults.TaxTotal - taxTotalInitial;
               tempList.Add( providenceResult );
            }
         }

         return tempList;
      }

      /// <summary>
      /// Builds the spouse's view by swapping denomination and age and making the spouse's capitals
      /// the primary ones. The taxpayer's other capital plus canton capital become the spouse's
      /// OtherCapitalSpouse. Fields not reassigned keep the values copied from the original.
      /// </summary>
      private static TaxesProvidenceCapitalListParams SwapSpouseParams ( TaxesProvidenceCapitalListParams taxesParams )
      {
         TaxesProvidenceCapitalListParams taxesParamsSpouseClone = Cloneable.Clone( taxesParams );
         taxesParamsSpouseClone.Denomination                     = taxesParams.DenominationSpouse;
         taxesParamsSpouseClone.DenominationSpouse             = taxesParams.Denomination;
         taxesParamsSpouseClone.Age                        = taxesParams.AgeSpouse;
         taxesParamsSpouseClone.AgeSpouse                         = taxesParams.Age;
         taxesParamsSpouseClone.CapitalCanton                    = taxesParams.CapitalCantonSpouse;
         taxesParamsSpouseClone.CapitalFederation                = taxesParams.CapitalFederationSpouse;
         taxesParamsSpouseClone.OtherCapital                     = taxesParams.OtherCapitalSpouse;
         taxesParamsSpouseClone.OtherCapitalSpouse              = taxesParams.OtherCapital + taxesParams.CapitalCanton;
         return taxesParamsSpouseClone;
      }
      
      /// <summary>
      /// Tas variant: IsGenderAndAgeRelevant is not set on its rows.
      /// </summary>
      public List<TaxesProvidenceCapitalListResults> TaxesProvidenceTasList ( TaxesProvidenceCapitalListParams taxesParams )
      {
         return BuildProvidenceCapitalList( taxesParams , true );
      }

      /// <summary>
      /// calculate Cantonal most relevant Tax-Rebate
      /// </summary>
      public decimal TaxRebateGe ( int year , int numPersons , decimal secondIncome , short numChildren , short halfCharge = 0 , bool hasCareCosts = true , decimal oasiREntalFactor = 0, decimal otherIncomes = 0 )
      {
         // The second income is classified against the canton's SecondEarnerLimit. Zero or
         // negative gives No, a positive value up to the limit gives YesUnder50K, and anything
         // above gives YesOver50K. When no canton data is returned the limit is 0, so any positive
         // income counts as over.
         CantonTaxBase canton = GetCantonData( year , "GE" );
         decimal investmentWorthLimit = canton == null ? 0 : canton.CantonParams.SecondEarnerLimit;
         EnmSecondEarner secondEarner = EnmSecondEarner.No;
         if ( secondIncome > 0 )
         {
            secondEarner = EnmSecondEarner.YesUnder50K;
         }
         if ( secondIncome > investmentWorthLimit )
         {
            secondEarner = EnmSecondEarner.YesOver50K;
         }

         // A single person never counts as having a second earner, whatever secondIncome holds.
         if ( numPersons == 1 )
         {
            secondEarner = EnmSecondEarner.No;
         }

         // numChildren is passed on as the charge argument of the enum overload.
         return TaxRebateGe( year , numPersons , secondEarner , numChildren , halfCharge , hasCareCosts , oasiREntalFactor , otherIncomes );
      }
      
      public decimal TaxRebateGe ( int year , int numPersons , EnmSecondEarner secondEarner , short charge , short halfCharge = 0 ,  bool hasCareCosts = true, decimal oasiREntalFactor = 0, decimal otherIncomes = 0 )
      {
         // The cast requires the "GE" canton object to be a GenevaTaxCalculator. Any other type
         // throws InvalidCastException.
         GenevaTaxCalculator GE     = (GenevaTaxCalculator) GetCantonData( year , "GE" );
         return GE.ComputeChildrenAllowance( year, numPersons, secondEarner, charge, halfCharge, hasCareCosts, oasiREntalFactor, otherIncomes);
      }     

      public bool CumulationProvidenceCapitalSpouses(int year, string shortnameCanton)
      {
         // The result is the canton's HasSocialTax flag for that year.
         CantonTaxBase canton = GetCantonData(year, shortnameCanton);
         return canton.HasSocialTax;
      }
      public int CumulationProvidenceCapitalYears(int year, string shortnameCanton)
      {
         // The result is the canton's RoundingDigits for that year.
         CantonTaxBase canton = GetCantonData(year, shortnameCanton);
         return canton.RoundingDigits;
      }
   }
}
