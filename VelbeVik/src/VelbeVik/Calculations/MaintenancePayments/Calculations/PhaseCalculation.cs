using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.Common;
using VelbeVik.Calculations.MaintenancePayments.Common;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Calculations
{
    /// <summary>
    /// Calculations for a <see cref="FamilyPhase"/>.
    /// </summary>
    public class PhaseCalculation : ICalculator<PhaseCalculationParameter, FamilyPhaseIntermediateResult>
    {
        // Singleton
        private static readonly Lazy<PhaseCalculation> Lazy = new Lazy<PhaseCalculation>(() => new PhaseCalculation());

        private PhaseCalculation()
        {
        }

        /// <summary>
        /// Instance of this singleton class.
        /// </summary>
        public static PhaseCalculation Instance => Lazy.Value;

        /// <summary>
        /// Calculate the result for a phase of a family (or one adult).
        /// </summary>
        /// <param name="parameter">Parameter for the calculation.</param>
        /// <returns>The calculated phase.</returns>
        public FamilyPhaseIntermediateResult Calculate(PhaseCalculationParameter parameter)
        {
            // A null parameter is a caller error. Data errors inside the parameter throw
            // InconsistentDataException instead.
            if (parameter == null)
            {
                // -> nicht erlaubt
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.FamilyPhase == null)
            {
                // -> nicht erlaubt
                throw new InconsistentDataException("FamilyPhase is null");
            }

            // Sind überhaupt KDB vorhanden
            bool hasChildren = parameter.FamilyPhase.Children != null && parameter.FamilyPhase.Children.Any();

            // Ist der "hälftige Kindschaftsvorteil" gültig
            if (hasChildren)
            {
                // * zwischen 0 und 1
                CheckSmallHeadProportion(parameter.FamilyPhase.Children);
            }

            FamilyPhaseIntermediateResult result = new FamilyPhaseIntermediateResult
            {
                StartDate = parameter.FamilyPhase.StartDate.Date,
                EndDate = parameter.FamilyPhase.EndDate.Date
            };

            // Einkommen (Details Erwachsene (FÜP und weitere))
            PhaseIntermediateResultAdult phaseResultLeading = new PhaseIntermediateResultAdult
            {
                // * Phase-ID
                PhaseId = parameter.FamilyPhase.PhaseLeading.PhaseId,

                // * Lebenshaltungskosten
                LivingCostsMonthly = parameter.FamilyPhase.PhaseLeading.LivingCostsMonthly
            };
            PhaseIntermediateResultAdult phaseResultSecond = new PhaseIntermediateResultAdult
            {
                // * Phase-ID
                PhaseId = parameter.FamilyPhase.PhaseSecond.PhaseId,

                // * Lebenshaltungskosten
                LivingCostsMonthly = parameter.FamilyPhase.PhaseSecond.LivingCostsMonthly
            };

            // Gesamt-Einkommen (FÜP + weitere)
            decimal incomeMonthlyLeading = GetTotalIncomeMonthlyOfAdult(parameter.IncomesLeading, parameter.FamilyPhase.PhaseLeading.NetSalaryChangeMonthly, parameter.FamilyPhase.PhaseLeading.OtherIncomeChangeMonthly);
            decimal incomeMonthlySecond = GetTotalIncomeMonthlyOfAdult(parameter.IncomesSecond, parameter.FamilyPhase.PhaseSecond.NetSalaryChangeMonthly, parameter.FamilyPhase.PhaseSecond.OtherIncomeChangeMonthly);

            // * monatliche Veränderung des Einkommens
            phaseResultLeading.NetSalaryChangeMonthly = parameter.FamilyPhase.PhaseLeading.NetSalaryChangeMonthly;
            phaseResultLeading.OtherIncomeChangeMonthly = parameter.FamilyPhase.PhaseLeading.OtherIncomeChangeMonthly;
            // * monatlichen Steueraufwand
            phaseResultLeading.TaxesMonthly = parameter.FamilyPhase.PhaseLeading.TaxesMonthly;

            // * monatliche Veränderung des Einkommens
            phaseResultSecond.NetSalaryChangeMonthly = parameter.FamilyPhase.PhaseSecond.NetSalaryChangeMonthly;
            phaseResultSecond.OtherIncomeChangeMonthly = parameter.FamilyPhase.PhaseSecond.OtherIncomeChangeMonthly;
            // * monatlichen Steueraufwand
            phaseResultSecond.TaxesMonthly = parameter.FamilyPhase.PhaseSecond.TaxesMonthly;

            // * monatliches Gesamt-Einkommen
            phaseResultLeading.TotalIncomeMonthly = incomeMonthlyLeading;
            phaseResultSecond.TotalIncomeMonthly = incomeMonthlySecond;
            //---

            // Gesamt-Einkommen der Person(en)
            decimal totalIncomeOfAllPersonsMonthly = incomeMonthlyLeading + incomeMonthlySecond;

            // * Kinderzulage
            // Die Kinderzulage wird dem Gesamteinkommen der Person(en) hinzugerechnet.
            if (hasChildren)
            {
                // * monatliches Gesamt-Einkommen der Person(en)
                // -> Summe der BAF
                totalIncomeOfAllPersonsMonthly += parameter.FamilyPhase.Children.Sum(c => c.Phase.ChildAllowance);
            }

            result.TotalIncomeOfAllPersonsMonthly = totalIncomeOfAllPersonsMonthly;
            //---

            // Einkommensspitze
            // * zu verteilendes Einkommen
            decimal incomeToBeDistributedMonthly = totalIncomeOfAllPersonsMonthly - (parameter.SavingsRateBeforeSeparationYearly / 12) + (parameter.AdditionalCostsDueToSeparationYearly / 12);
            // * monatliches Einkommen, das an die KDB verteilt werden muss
            result.IncomeToBeDistributedMonthly = incomeToBeDistributedMonthly;
            //---

            // Kindschaftsvorteil
            List<PhaseIntermediateResultChild> childrenPhaseResults = new List<PhaseIntermediateResultChild>();
            // With no children this stays an empty list, so the sums and counts below give 0.
            if (hasChildren)
            {
                // * Details KDB im Einzelnen
                childrenPhaseResults = GetChildrensPhaseResults(parameter.FamilyPhase.Children, parameter.IsAdultLeadingReceiver);
            }
            //---

            // Unterhaltsberechnung
            // * Lebenshaltungskosten FÜP
            decimal livingCostsAdultLeadingMonthly = CommonLogic.CalculateLivingCostsOfAdultMonthly(parameter.FamilyPhase.PhaseLeading.LivingCostsMonthly) + parameter.FamilyPhase.PhaseLeading.TaxesMonthly;
            // * Lebenshaltungskosten FÜB
            decimal livingCostsAdultSecondMonthly = CommonLogic.CalculateLivingCostsOfAdultMonthly(parameter.FamilyPhase.PhaseSecond.LivingCostsMonthly) + parameter.FamilyPhase.PhaseSecond.TaxesMonthly;
            // * Lebenshaltungskosten Erwachsene gesamt
            phaseResultLeading.TotalLivingCostsMonthly = livingCostsAdultLeadingMonthly;
            phaseResultSecond.TotalLivingCostsMonthly = livingCostsAdultSecondMonthly;
            decimal livingCostsOfAdultsMonthly = livingCostsAdultLeadingMonthly + livingCostsAdultSecondMonthly;
            // * Lebenshaltungskosten aller Personen gesamt
            decimal livingCostsOfAllPersonsMonthly = livingCostsOfAdultsMonthly + childrenPhaseResults.Sum(x => x.TotalLivingCostsLeadingAndSecondMonthly);
            // * von der Gesamtsumme abzüglich der Lebenshaltungskosten der Eltern jedem Kind den gleichen Dreikopfanteil zubilligen
            decimal overplusTotalMonthly = incomeToBeDistributedMonthly - livingCostsOfAllPersonsMonthly;

            result.LivingCostsOfAllPersonsMonthly = livingCostsOfAllPersonsMonthly;
            result.OverplusTotalMonthly = overplusTotalMonthly;
            //---
            phaseResultLeading.OverplusMonthly = GetBedarfPerKopf(childrenPhaseResults.Count, false) * overplusTotalMonthly;
            phaseResultLeading.NeedMonthly = livingCostsAdultLeadingMonthly + phaseResultLeading.OverplusMonthly;
            //---
            phaseResultSecond.OverplusMonthly = GetBedarfPerKopf(childrenPhaseResults.Count, false) * overplusTotalMonthly;
            phaseResultSecond.NeedMonthly = livingCostsAdultSecondMonthly + phaseResultSecond.OverplusMonthly;

            // * Kindschaftsvorteil aller KDB
            if (hasChildren)
            {
                SetNeedForChildrenMonthly(childrenPhaseResults, overplusTotalMonthly);
                // Must run after SetNeedForChildrenMonthly, because it reads each child's
                // OverplusMonthly. It also sets DoesTheChildGetTheMaintenancePayment, which the
                // tax-relevant total below depends on, so it has to come before that call.
                GetChildrensAccordingToMaintenancePayment(parameter.FamilyPhase.Children, childrenPhaseResults, parameter.IsAdultLeadingReceiver, parameter.FamilyPhase.StartDate.Date);
            }

            // Berechnung der Unterhaltszahlung auf dieser Phase
            // * für den Empfänger
            PhaseIntermediateResultAdult phaseResultAdult = parameter.IsAdultLeadingReceiver ? phaseResultLeading : phaseResultSecond;
            // * der zu leistende Unterhalt
            decimal maintenancePaymentForReceiverMonthly = Math.Max(0, phaseResultAdult.NeedMonthly - phaseResultAdult.TotalIncomeMonthly);
            result.MaintenancePaymentForReceiverMonthly = maintenancePaymentForReceiverMonthly;

            // Die Unterhaltszahlung im Steuerrecht
            result.MaintenancePaymentTaxRelevantTotalMonthly = GetMaintenancePaymentTaxRelevantTotalMonthly(childrenPhaseResults, maintenancePaymentForReceiverMonthly);

            // * der zu leistende Unterhalt inkl. KDB
            decimal maintenancePaymentTotalMonthly = maintenancePaymentForReceiverMonthly + childrenPhaseResults.Sum(x => x.MaintenancePaymentMonthly);

            result.MaintenancePaymentTotalMonthly = maintenancePaymentTotalMonthly;

            // Einkommen nach Unterhaltszahlung (FÜP + weitere)
            SetIncomeAfterMaintenancePaymentAdults(phaseResultLeading, parameter.IsAdultLeadingReceiver, maintenancePaymentTotalMonthly, maintenancePaymentForReceiverMonthly);
            SetIncomeAfterMaintenancePaymentAdults(phaseResultSecond, !parameter.IsAdultLeadingReceiver, maintenancePaymentTotalMonthly, maintenancePaymentForReceiverMonthly);
            result.PhaseResultLeading = phaseResultLeading;
            result.PhaseResultSecond = phaseResultSecond;

            result.PhaseResultsChildren = childrenPhaseResults;

            return result;
        }

        /// <summary>
        /// Netto-Einkommen nach der Unterhaltszahlung.
        /// </summary>
        /// <param name="phaseResultAdult">Details des Erwachsenen.</param>
        /// <param name="isMaintenanceReceiving">Ist der Erwachsene der Unterhaltsempfänger?</param>
        /// <param name="maintenancePaymentTotalMonthly">Monatliche Unterhaltszahlung gesamt.</param>
        /// <param name="maintenancePaymentForReceiverMonthly">Monatliche Unterhaltszahlung nur für den Empfänger.</param>
        private void SetIncomeAfterMaintenancePaymentAdults(PhaseIntermediateResultAdult phaseResultAdult, bool isMaintenanceReceiving, decimal maintenancePaymentTotalMonthly, decimal maintenancePaymentForReceiverMonthly)
        {
            phaseResultAdult.IncomeAfterMaintenancePaymentMonthly = phaseResultAdult.TotalIncomeMonthly;
            if (isMaintenanceReceiving)
            {
                // * der Empfänger bekommt nur den Unterhalt für sich selbst
                phaseResultAdult.IncomeAfterMaintenancePaymentMonthly += maintenancePaymentForReceiverMonthly;
            }
            else
            {
                // * der Bezahler bezahlt den gesamten Unterhalt (inkl. KDB)
                phaseResultAdult.IncomeAfterMaintenancePaymentMonthly -= maintenancePaymentTotalMonthly;
            }
            // This is the monthly figure times 12 and has no phase-length scaling.
            phaseResultAdult.IncomeAfterMaintenancePaymentYearly = phaseResultAdult.IncomeAfterMaintenancePaymentMonthly * 12;
        }

        /// <summary>
        /// Berechnet die Kindschaftsdetails.
        /// </summary>
        /// <param name="children">Kinderdaten.</param>
        /// <param name="childrenPhaseResults">Ergebnisdaten.</param>
        /// <param name="isMaintenanceReceiving">Bucht der Erwachsene den Bedarfsanteil.</param>
        /// <param name="phaseStart">Phase-Start-Datum.</param>
        private void GetChildrensAccordingToMaintenancePayment(List<Child> children, List<PhaseIntermediateResultChild> childrenPhaseResults, bool isMaintenanceReceiving, DateTime phaseStart)
        {
            // Jedem KDB wird der Kopfanteil des jeweiligen FÜH am Bedarfsanteil zugeordnet
            foreach (Child child in children)
            {
                // Single throws if a child has no result or has two results with the same ChildId.
                // ChildIds must therefore be unique, and every child must have been processed by
                // GetChildrensPhaseResults.
                PhaseIntermediateResultChild childPhaseResult = childrenPhaseResults.Single(x => x.ChildId == child.ChildId);
                decimal livingCostsChild = isMaintenanceReceiving ? childPhaseResult.TotalLivingCostsLeadingMonthly : childPhaseResult.TotalLivingCostsSecondMonthly;
                // The receiver gets its own head proportion of the child's surplus share. When the
                // second adult receives, the complement is used. A proportion of 0.3 gives 0.3 to
                // the leading adult and 0.7 to the second. CheckSmallHeadProportion keeps this
                // between 0 and 1.
                decimal smallHeadProportion = isMaintenanceReceiving ? child.Phase.SmallHeadProportionLeading : 1 - child.Phase.SmallHeadProportionLeading;
                childPhaseResult.NeedReceiverMonthly = livingCostsChild + (childPhaseResult.OverplusMonthly * smallHeadProportion);

                // #28964
                // Neu: Berücksichtigung des "Volljährigkeitstages" bzw. Sonderfall der max. möglichen Ausbildungsdauer.
                if (phaseStart.Date >= HelperMethods.GetTaxRelevantDatesOfChildCausedByMajorityOrEndOfEducation(child.DateOfBirth.Date, child.EducationUntilAge).Item2.Date)
                {
                    childPhaseResult.DoesTheChildGetTheMaintenancePayment = true;
                }

                // The allowance already covers part of the need, so only the rest is paid. For
                // example, a need of 900 and an allowance of 250 give 650. The result is never
                // negative.
                childPhaseResult.MaintenancePaymentMonthly = Math.Max(0, childPhaseResult.NeedReceiverMonthly - child.Phase.ChildAllowance);

                // Nettoeinkommen des Kindes
                childPhaseResult.IncomeAfterMaintenancePaymentMonthly = childPhaseResult.MaintenancePaymentMonthly + child.Phase.ChildAllowance;
                // The child's net income is the payment plus the allowance, which is at least the
                // allowance.
                childPhaseResult.IncomeAfterMaintenancePaymentYearly = childPhaseResult.IncomeAfterMaintenancePaymentMonthly * 12;
            }
        }

        /// <summary>
        /// Berechnet den Kopf-Anteil.
        /// </summary>
        /// <param name="childrenCount">Anzahl der Kinder.</param>
        /// <param name="isChild">Wird der Anteil für ein Kind berechnet.</param>
        /// <returns>Decimal-Wert.</returns>
        private decimal GetBedarfPerKopf(int childrenCount, bool isChild)
        {
            // * Bedarf pro Kopf (Summe Kinder + 2 x 2 [FÜP/FÜB])
            decimal bedarfProKopf = 1 / (childrenCount + 4m);
            if (!isChild)
            {
                // * doppelter Anteil für FÜP/FÜB
                bedarfProKopf *= 2;
            }

            return bedarfProKopf;
        }

        /// <summary>
        /// ChildCheck to see if:
        /// all children:
        /// * SmallHeadProportionLeading >= 0 && SmallHeadProportionLeading <= 1
        /// </summary>
        /// <param name="children">Kinderdaten.</param>
        private void CheckSmallHeadProportion(List<Child> children)
        {
            // der hälftige Kindschaftsvorteil
            foreach (Child child in children)
            {
                decimal smallHeadProportionLeading = child.Phase.SmallHeadProportionLeading;
                // Both 0 and 1 are allowed. A value of 0 gives the whole surplus share to the
                // second adult, and 1 gives it all to the leading adult.
                if (smallHeadProportionLeading < 0 || smallHeadProportionLeading > 1)
                {
                    // -> Fehler werfen
                    throw new InconsistentDataException("SmallHeadProportionLeading should be between 0 and 1");
                }
            }
        }

        /// <summary>
        /// Monatliches Gesamt-Einkommen eines Erwachsenen.
        /// </summary>
        /// <param name="incomes">Weitere Einkommmen.</param>
        /// <param name="netSalaryChangeMonthly">Monatliche Änderung des Nettogehaltes.</param>
        /// <param name="otherIncomeChangeMonthly">Monatliche Änderung der anderen Monatseinkommen.</param>
        /// <returns>Decimal-Wert.</returns>
        private decimal GetTotalIncomeMonthlyOfAdult(List<IncomeItemDto> incomes, decimal netSalaryChangeMonthly, decimal otherIncomeChangeMonthly)
        {
            decimal incomesTotal = incomes == null ? 0 : incomes.Sum(n => n.Amount);
            // Yearly income items are divided by 12. The monthly changes are added unscaled. A
            // null list counts as no other income.
            return incomesTotal / 12 + (netSalaryChangeMonthly + otherIncomeChangeMonthly);
        }

        /// <summary>
        /// Creates and sets all details for all children of a phase.
        /// </summary>
        /// <param name="children">Children of the user.</param>
        /// <param name="isAdultLeading">Is the adult the one receiving the maintenancePayment.</param>
        /// <returns>The result-Object (from given child-data).</returns>
        private List<PhaseIntermediateResultChild> GetChildrensPhaseResults(List<Child> children, bool isAdultLeading)
        {
            List<PhaseIntermediateResultChild> phaseResults = new List<PhaseIntermediateResultChild>();
            foreach (Child child in children)
            {
                decimal livingCostsLeading = CommonLogic.CalculateLivingCostsOfChildMonthly(child.Phase.LivingCostsMonthlyLeading);
                decimal livingCostsSecond = CommonLogic.CalculateLivingCostsOfChildMonthly(child.Phase.LivingCostsMonthlySecond);

                PhaseIntermediateResultChild childPhaseResult = new PhaseIntermediateResultChild
                {
                    // * Phase-ID
                    PhaseId = child.Phase.PhaseId,
                    // * Kind-ID
                    ChildId = child.ChildId,

                    // * Steuern
                    TaxesReceiverMonthly = child.Phase.TaxesReceiverMonthly,

                    // * Lebenshaltungskosten
                    LivingCostsMonthlyLeading = child.Phase.LivingCostsMonthlyLeading,
                    // * Lebenshaltungskosten
                    LivingCostsMonthlySecond = child.Phase.LivingCostsMonthlySecond,
                    // * Kinderzulage
                    ChildAllowance = child.Phase.ChildAllowance
                };

                // The receiver's taxes for the child are added to the living costs on the
                // receiving adult's side only. The raw living-cost fields above keep the values
                // without taxes.
                if (isAdultLeading)
                {
                    // * Lebenshaltungskosten FÜP
                    livingCostsLeading += child.Phase.TaxesReceiverMonthly;
                }
                else
                {
                    // * Lebenshaltungskosten FÜB
                    livingCostsSecond += child.Phase.TaxesReceiverMonthly;
                }

                // * Lebenshaltungskosten gesamt
                childPhaseResult.TotalLivingCostsLeadingMonthly = livingCostsLeading;
                childPhaseResult.TotalLivingCostsLeadingAndSecondMonthly = livingCostsLeading + livingCostsSecond;
                childPhaseResult.TotalLivingCostsSecondMonthly = livingCostsSecond;

                phaseResults.Add(childPhaseResult);
            }

            return phaseResults;
        }

        /// <summary>
        /// Set the head-share additional for the living costs of the children.
        /// </summary>
        /// <param name="childrenPhaseResults">Details der Kinder.</param>
        /// <param name="overplusTotalMonthly">Monatlicher Überschuss gesamt.</param>
        /// <returns>Details der Kinder.</returns>
        private List<PhaseIntermediateResultChild> SetNeedForChildrenMonthly(List<PhaseIntermediateResultChild> childrenPhaseResults, decimal overplusTotalMonthly)
        {
            // #27917
            // Kopf-Anteil für den Bedarf haben ALLE KDB
            decimal bedarfProKopf = GetBedarfPerKopf(childrenPhaseResults.Count, true);

            // * Kindschaftsvorteil der KDB
            foreach (PhaseIntermediateResultChild childPhaseResult in childrenPhaseResults)
            {
                // * Kindschaftsvorteil = Überschuss des Einkommensbetrages auf den festgelegten Teil der LHK im Prozentsatz des Bedarfs pro Kopf
                childPhaseResult.OverplusMonthly = overplusTotalMonthly * bedarfProKopf;
                // * Bedarf eines Kindes = zustehender Anteil an den LHK + Kindschaftsvorteil
                childPhaseResult.NeedMonthly = childPhaseResult.TotalLivingCostsLeadingAndSecondMonthly + childPhaseResult.OverplusMonthly;
            }

            return childrenPhaseResults;
        }

        /// <summary>
        /// Gesamter steuerrelevanter Unterhalt (inkl. KDB).
        /// </summary>
        /// <param name="childrenPhaseResults">Kinderdaten.</param>
        /// <param name="maintenancePaymentForReceiverMonthly">Monatlicher Unterhalt nur für den Empfänger (ohne KDB).</param>
        /// <returns>Decimal-Wert.</returns>
        private decimal GetMaintenancePaymentTaxRelevantTotalMonthly(List<PhaseIntermediateResultChild> childrenPhaseResults, decimal maintenancePaymentForReceiverMonthly)
        {
            decimal maintenancePaymentTaxRelevantTotalMonthly = maintenancePaymentForReceiverMonthly;

            // KDB
            foreach (PhaseIntermediateResultChild childPhaseResult in childrenPhaseResults)
            {
                // Only payments for children who do not get the payment themselves count as
                // tax-relevant for the payer. Children at or past the majority or end-of-education
                // date are left out. With receiver 500 and two children at 300 each, one of them
                // past that date, the total is 800.
                if (!childPhaseResult.DoesTheChildGetTheMaintenancePayment)
                {
                    maintenancePaymentTaxRelevantTotalMonthly += childPhaseResult.MaintenancePaymentMonthly;
                }
            }

            return maintenancePaymentTaxRelevantTotalMonthly;
        }
    }
}
