/*
 * Abstract base for tax calculator modules that makes each subclass write its exchange object once
 * the base deactivation step has run.
 */
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public abstract class BasicTaxCalculatorModule : BasicTaxModule {
        public abstract void WriteExchangeObject();

        protected override void OnAfterDeactivation() {
            base.OnAfterDeactivation();
            WriteExchangeObject();
        }
    }
}
