/*
 * Acts as a built-in tax module with a fixed id, a localized title and description, no view of its
 * own and one settings page for default values. Startup creates the module's DefaultValues and a
 * DataExchangeObject that reads its defaults back through this module. ResetExchangeObject clears
 * both before it may swap the family.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.DataExchange.Properties;
using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    public class DataExchangeModule : BasicTaxModule
    {
        #region Properties

        private readonly Guid modulId = new Guid("{4BDBC654-FAA4-46F9-B9AF-816DD7FC0D61}");

        /// <inheritdoc/>
        public override string Description => Resources.ModuleDescription;

        /// <inheritdoc/>
        public override Guid Id => modulId;

        /// <inheritdoc/>
        public override string Title => Resources.ModuleTitle;

        /// <inheritdoc/>
        public override object View
        {
            get
            {
                return null;
            }
        }

        /// <inheritdoc/>
        public override bool IsBuiltIn => true;
        #endregion

        public override IEnumerable<IOptionsPage> GetSettingsPages()
        {
            return new System.Collections.ObjectModel.Collection<IOptionsPage>()
            {
                new DefaultOptionsValuesPage()
            };
        }

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);
            // This must run before the exchange object is built: its constructor clears values,
            // which reads the default year through this module's DefaultValues and would fail on
            // null.
            DefaultValues = new DefaultValues();
            ExchangeObject = new DataExchangeObject(this);
        }

        public void ResetExchangeObject(Family exchangeFamily, bool setFamilyIfNull)
        {
            DefaultValues.ClearValues();
            ExchangeObject.ClearValues();
            // A null family replaces the current one only when setFamilyIfNull is true; otherwise
            // the previous family survives the reset.
            if (exchangeFamily is not null || setFamilyIfNull)
            {
                ExchangeObject.Family = exchangeFamily;
            }
        }

        #region Public Properties

        public DefaultValues DefaultValues { get; private set; }

        public DataExchangeObject ExchangeObject { get; private set; }
        #endregion Public Properties
    }
}
