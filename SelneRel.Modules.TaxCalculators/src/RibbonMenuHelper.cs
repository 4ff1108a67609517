/*
 * Extension that returns the ribbon page group with the given key, and otherwise creates one with
 * that key as its Name and the given caption and adds it to the page.
 */
using DevExpress.Xpf.Ribbon;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public static class RibbonMenuHelper {
        public static RibbonPageGroup GetRibbonPageGroup(this RibbonPage ribbonPage, string pageKey, string pageCaption)
        {
            var ribbonPageGroup = ribbonPage.Groups[pageKey];

            if (ribbonPageGroup != null) { return ribbonPageGroup; }

            ribbonPageGroup = new RibbonPageGroup { Caption = pageCaption, Name = pageKey };
            ribbonPage.Groups.Add(ribbonPageGroup);
            return ribbonPageGroup;
        }
    }
}
