/*
 * Picks the edit-mode data template for an item from its runtime view model type. The templates
 * are read from a XAML resource dictionary inside this assembly. The four type checks run in turn,
 * so when an item matched more than one type, the last match would win. Any other item, including
 * null, gets a null template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator
{
    internal class EditModeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Pack URI of the dictionary that must hold all four template keys below.
        /// </summary>
        private const string DATA_TEMPLATE_SOURCE_PATH = "/SelneRel.Modules.IncomeAsset.View;component/TaxCalculator/EditModeDataTemplates.xaml";

        private const string DOMICILE_DATA_TEMPLATE = "EditModeDomicile";
        private const string FAMILY_DATA_TEMPLATE = "EditModeFamily";
        private const string CREDITS_PAYMENTS_TEMPLATE = "EditModeCreditsPayments";
        private const string REPARTITION_TEMPLATE = "EditModeRepartition";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A new dictionary is built and loaded from the resource file on every call, so each
            // selection reads the templates again.
            var dataTemplates = new ResourceDictionary
                                    {
                                        Source = new Uri
                                                 (DATA_TEMPLATE_SOURCE_PATH, UriKind.RelativeOrAbsolute)
                                    };

            // Stays null when no check matches; a missing key or an entry that is not a
            // DataTemplate also gives null through the as cast.
            DataTemplate model = null;

            if (item is EditTaxCalculatorViewModel)
            {
                model = dataTemplates[DOMICILE_DATA_TEMPLATE] as DataTemplate;
            }

            if (item is FamilyManagerViewModel)
            {
                model = dataTemplates[FAMILY_DATA_TEMPLATE] as DataTemplate;
            }

            if (item is EditCreditsPaymentsViewModel)
            {
                model = dataTemplates[CREDITS_PAYMENTS_TEMPLATE] as DataTemplate;
            }

            if (item is RepartitionContainerViewModel)
            {
                model = dataTemplates[REPARTITION_TEMPLATE] as DataTemplate;
            }


            return model;
        }
    }
}
