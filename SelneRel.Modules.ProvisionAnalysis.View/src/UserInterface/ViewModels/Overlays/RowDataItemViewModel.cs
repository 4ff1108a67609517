/*
 * Presents one benefit result as a row in an overlay, turning its benefit, provider and pillar
 * types into localized text and its pillar into colours. SetData stores the result, works out
 * whether the row belongs to the person the overlay is drawn for, picks the matching owner
 * description and then raises change notifications for the whole Data group at once. All displayed
 * properties are computed from the stored result on read, so SetData must run before any binding
 * reads them. Amounts are split into pension or capital columns by the result's IsCapital flag.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays
{
    using System.Windows.Media;

    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects.Helper;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

    public class RowDataItemViewModel : ViewModelBasePropertyChangedGroup
    {
        /// <summary>
        /// Tags every displayed property, so one RaisePropertyChangedForGroup call refreshes them
        /// together.
        /// </summary>
        private const string DATA_GROUP = "Data";

        private readonly BenefitTypeLocalizer benefitTypeLocalizer = new BenefitTypeLocalizer();

        private readonly ProviderTypeLocalizer providerTypeLocalizer = new ProviderTypeLocalizer();

        private readonly PillarTypeLocalizer pillarTypeLocalizer = new PillarTypeLocalizer();

        private BenefitDefinitionResult benefitDefinitionResult;

        private bool isLeading;

        public void SetData(BenefitDefinitionResult data, BusinessObjects.Family family, bool leading)
        {
            this.benefitDefinitionResult = data;

            // True when the owner is the person the overlay is for. For example, leading false
            // with the owner being the second person gives true, while the same owner with leading
            // true gives false. The result feeds the colour choice.
            this.isLeading = (leading && this.benefitDefinitionResult.OwnerId == family.PersonLeading.Id) || 
                             (!leading && this.benefitDefinitionResult.OwnerId == family.PersonSecond.Id);
            // If the owner is neither person, OwnerDescription keeps the value from any earlier
            // SetData call. family.PersonSecond must not be null, since its Id is read below in
            // every case.
            if (this.benefitDefinitionResult.OwnerId == family.PersonLeading.Id)
            {
                this.OwnerDescription = PersonDescriptionGenerator.GenerateShortPersonDescription(family.PersonLeading, family.Name, true);
            }

            if (this.benefitDefinitionResult.OwnerId == family.PersonSecond.Id)
            {
                this.OwnerDescription = PersonDescriptionGenerator.GenerateShortPersonDescription(family.PersonSecond, family.Name, false);
            }

            // Raised last, so bindings read the result and owner description already set above.
            this.RaisePropertyChangedForGroup(DATA_GROUP);
        }

        [PropertyChangedGroup(DATA_GROUP)]
        public string BenefitDescriptionType => this.benefitTypeLocalizer.GetLocalizedString(this.benefitDefinitionResult.BenefitType);

        [PropertyChangedGroup(DATA_GROUP)]
        public string BenefitType => this.providerTypeLocalizer.GetLocalizedString(this.benefitDefinitionResult.ProviderType, this.benefitDefinitionResult.PillarType);

        [PropertyChangedGroup(DATA_GROUP)]
        public PillarType PillarType => this.benefitDefinitionResult.PillarType;

        [PropertyChangedGroup(DATA_GROUP)]
        public string PillarTypeDescription => this.pillarTypeLocalizer.GetLocalizedString(this.PillarType);

        [PropertyChangedGroup(DATA_GROUP)]
        public string OwnerDescription { get; set; }

        [PropertyChangedGroup(DATA_GROUP)]
        public string BenefitDesription => this.benefitDefinitionResult.Description;

        [PropertyChangedGroup(DATA_GROUP)]
        public Brush PillarColor
        {
            get
            {
                // The palette colour depends on pillar, benefit type, whether the benefit is
                // existing and isLeading, so the same pillar can differ between the two persons.
                var color = PillarToColorConverter.GetColorForPillar(ColorPalette.DefaultColorPalette, this.PillarType, this.benefitDefinitionResult.BenefitType, this.benefitDefinitionResult.IsExisting, this.isLeading);

                return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }
        }

        [PropertyChangedGroup(DATA_GROUP)]
        public Brush ForeGroundColor
        {
            get
            {
                var color = PillarToColorConverter.GetColorForPillar(ColorPalette.DefaultColorPalette, this.PillarType, this.benefitDefinitionResult.BenefitType, this.benefitDefinitionResult.IsExisting, this.isLeading);

                // Picks readable text from the average of R, G and B: for example 200, 40, 40
                // averages 93, so white; 200, 200, 100 averages 166, so black.
                return (color.R + color.B + color.G) / 3 <= 128 ? Brushes.White : Brushes.Black;
            }
        }

        [PropertyChangedGroup(DATA_GROUP)]
        public string StartDate => this.benefitDefinitionResult.StartDate.ToShortDateString();

        /// <summary>
        /// Null when the benefit has no end date, leaving the cell empty.
        /// </summary>
        [PropertyChangedGroup(DATA_GROUP)]
        public string EndDate => this.benefitDefinitionResult.EndDate?.ToShortDateString();

        /// <summary>
        /// The yearly and monthly pension columns are null for a capital benefit, and Capital is
        /// null otherwise. For example, a capital BaseAmount of 50000 appears only under Capital.
        /// </summary>
        [PropertyChangedGroup(DATA_GROUP)]
        public decimal? PensionYearly => this.benefitDefinitionResult.IsCapital ? null : this.benefitDefinitionResult?.BaseAmount;

        [PropertyChangedGroup(DATA_GROUP)]
        public decimal? PensionMonthly => this.benefitDefinitionResult.IsCapital ? null : this.benefitDefinitionResult?.BaseAmountMonthly;

        [PropertyChangedGroup(DATA_GROUP)]
        public decimal? Capital => this.benefitDefinitionResult.IsCapital ? this.benefitDefinitionResult?.BaseAmount : null;

        [PropertyChangedGroup(DATA_GROUP)]
        public decimal Index => this.benefitDefinitionResult.IndexRate;
    }
}
