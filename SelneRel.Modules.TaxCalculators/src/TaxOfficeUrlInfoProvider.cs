/*
 * Canton info provider, registered by CantonInfoProviderModule, that offers each canton's tax
 * office link. The title is a formatted resource that includes the canton, and the description is
 * the cached URL. OpenLink starts that URL through the shell and shows a message box with the
 * error if starting fails.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

using DevExpress.Xpf.Core;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.CantonFlag;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    internal class TaxOfficeUrlInfoProvider : ICantonInfoProvider {
        public int Squence => 1;
        public ImageSource Image => Icons.IconTaxOfficeLarge;

        public bool HasInfoForCanton(CantonType canton) {
            // Reports info for every canton even when the cache has no URL; the description is
            // then null and OpenLink does nothing.
            return true;
        }

        public string GetInfoTitle(CantonType canton) {
            return string.Format(CultureInfo.CurrentCulture, Properties.Resources.TaxOfficeUrlInfoProviderTitleText, canton);
        }

        public string GetInfoDescription(CantonType canton) {
            return TaxOfficeUrlHandler.SingleInstance.GetTaxOfficeUrl(canton);
        }

        public void OpenLink(CantonType canton) {
            var taxOfficeUrl = TaxOfficeUrlHandler.SingleInstance.GetTaxOfficeUrl(canton);

            // A missing or blank URL opens nothing and shows no message.
            if (string.IsNullOrWhiteSpace(taxOfficeUrl)) { return; }

            try {
                Process.Start(taxOfficeUrl);
            }
            catch (Exception ex) {
                DXMessageBox.Show(Application.Current.MainWindow, ex.Message, string.Format(CultureInfo.CurrentCulture, Properties.Resources.TaxOfficeUrlInfoProviderNotOpenLinkExceptionText, taxOfficeUrl), 
                    MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Popup);
            }
        }
    }
}
