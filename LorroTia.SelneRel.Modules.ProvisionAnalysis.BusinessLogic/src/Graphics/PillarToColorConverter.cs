/*
 * Maps a pillar, benefit type, existing flag and person to a color from the given palette. It
 * branches the same way as the three-argument PillarToTitleConverter.GetTitleForPillar, so a
 * caller can take the title and color of one legend entry from the same inputs.
 */
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class PillarToColorConverter
    {
        public static OxyColor GetColorForPillar(
            ColorPalette colorPalette,
            PillarType pillar,
            BenefitType benefitDescription,
            bool isExisting,
            bool isLeading)
        {
            // Only SecondPillar looks at the benefit type and only ThirdPillar looks at
            // isExisting. Every other pillar depends on isLeading alone, and a PillarType value
            // with no case throws NotImplementedException.
            switch (pillar)
            {
                case PillarType.NotSet:
                    return colorPalette.Default; // black

                case PillarType.FirstPillar:
                    return isLeading
                        ? colorPalette.PersonLeadingFirstPillar
                        : colorPalette.PersonSecondFirstPillar;

                case PillarType.SecondPillar:
                    if (benefitDescription == BenefitType.WageContinuation)
                    {
                        return isLeading
                        ? colorPalette.PersonLeadingWageContinuation
                        : colorPalette.PersonSecondWageContinuation;
                    }

                    return isLeading
                        ? colorPalette.PersonLeadingSecondPillar
                        : colorPalette.PersonSecondSecondPillar;

                case PillarType.ThirdPillar:
                    // Example: a planned third-pillar benefit of the second person, with
                    // isExisting false and isLeading false, returns
                    // PersonSecondThirdPillarPlanned.
                    if (!isExisting)
                    {
                        return isLeading
                            ? colorPalette.PersonLeadingThirdPillarPlanned
                            : colorPalette.PersonSecondThirdPillarPlanned;
                    }

                    return isLeading ?
                        colorPalette.PersonLeadingThirdPillarExisting :
                        colorPalette.PersonSecondThirdPillarExisting;

                case PillarType.Finance:
                    return isLeading
                        ? colorPalette.PersonLeadingFinance
                        : colorPalette.PersonSecondFinance;

                case PillarType.Income:
                    return isLeading
                        ? colorPalette.PersonLeadingIncome
                        : colorPalette.PersonSecondIncome;
                default:
                    throw new System.NotImplementedException("Color for pillar is missing");
            }
        }

        /// <summary>
        /// Passes BenefitType.NotSet and isExisting true. A second pillar therefore always gets its
        /// regular color and a third pillar its existing color, never the wage-continuation or
        /// planned ones.
        /// </summary>
        public static OxyColor GetColorForPillar(
            ColorPalette colorPalette,
            PillarType pillar,
            bool isLeading)
        {
            return GetColorForPillar(colorPalette, pillar, BenefitType.NotSet, true, isLeading);
        }
    }
}
