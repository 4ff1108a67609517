/*
 * Reads and edits plan definitions kept in the settings of ProvisionSettingsHandler.Instance,
 * through one lazily created instance. Reading merges three sources: a default plan from
 * MandatoryLobPlanDefinitionManager for the analysis date, the shared definitions and the own
 * definitions. Writing touches only the own list (LobPlanDefinitions) and ends with a call to Save
 * on the settings handler, so each change is persisted at once. Replacement is matched by Id:
 * matching entries are removed and the new ones appended, so a replaced item moves to the end of
 * the list.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;

    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;

 
    public class LobPlanDefinitionManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LobPlanDefinitionManager));

        /// <summary>
        /// ExecutionAndPublication makes the constructor run at most once, even when several
        /// threads read Instance at the same time.
        /// </summary>
        private static readonly Lazy<LobPlanDefinitionManager> LazyInstance =
           new Lazy<LobPlanDefinitionManager>(
               () =>
               {
                   return new LobPlanDefinitionManager();
               },
                 System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Private, so Instance is the only way to obtain the manager.
        /// </summary>
        private LobPlanDefinitionManager()
        {
        }

        public static LobPlanDefinitionManager Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        /// <summary>
        /// onlyOwnPlans has three cases: null gives the default plan, then the shared plans, then
        /// the own plans; false gives the default and shared plans only; true gives the own plans
        /// only. The default plan is always first when it is included.
        /// </summary>
        public IList<LobPlanDefinitionItem> GetPlanDefinitions(DateTime dateOfAnalysis, bool? onlyOwnPlans = null)
        {
            var planDefinitions = new List<LobPlanDefinitionItem>();
            if (onlyOwnPlans == null || !onlyOwnPlans.Value)
            {
                planDefinitions.Add(MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis));
                planDefinitions.AddRange(ProvisionSettingsHandler.Instance.SharedLobPlanDefinitions.DefinitionItems);
            }

            if (!onlyOwnPlans.HasValue || onlyOwnPlans.Value == true)
            {
                // A null or empty own list adds nothing here.
                if (ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems?.Count > 0)
                {
                    planDefinitions.AddRange(ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems);
                }
            }

            return planDefinitions;
        }

        public void SavePlanDefinition(LobPlanDefinitionItem planDefinition, Guid? idToReplace = null)
        {
            // planDefinition must not be null, because its description is read for this log call
            // before anything else.
            Logger.DebugFormat("Add/save lob plan definition {0}", planDefinition.Description.GetText());

            // When idToReplace matches an own item, the new item takes over that Id and the old
            // one is removed. When it matches nothing, or is null, the item is simply added with
            // its own Id.
            if (idToReplace != null)
            {
                var toReplace = ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.FirstOrDefault(item => item.Id == idToReplace.Value);
                if (toReplace != null)
                {
                    planDefinition.Id = toReplace.Id;
                    ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.Remove(toReplace);
                }
            }

            // Appended at the end, so a replaced item changes its position in the list.
            ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.Add(planDefinition);

            ProvisionSettingsHandler.Instance.Save();
        }

        public void SavePlanDefinitions(ICollection<LobPlanDefinitionItem> planDefinitions)
        {
            if (planDefinitions == null)
            {
                throw new ArgumentNullException("planDefinitions");
            }

            // The check avoids building the joined text when debug logging is off; descriptions
            // "A" and "B" would give "A, B, ".
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Add/save lob plan definitions {0}", string.Concat(planDefinitions.Select(p => p.Description.GetText() + ", ")));
            }

            // At most one existing item is removed per incoming Id, because FirstOrDefault is
            // used. Items with new Ids are just added, and two incoming items with the same Id are
            // both appended.
            foreach (var item in planDefinitions)
            {
                var toReplace = ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.FirstOrDefault(lp => lp.Id == item.Id);
                if (toReplace != null)
                {
                    ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.Remove(toReplace);
                }
            }

            ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.AddRange(planDefinitions);

            ProvisionSettingsHandler.Instance.Save();
        }

        /// <summary>
        /// Only the own plans are searched. A removal is persisted in a single Save.
        /// </summary>
        public bool DeletePlanDefinion(Guid planDefinitionId)
        {
            bool isDeleted = false;
            var toDelete = ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.FirstOrDefault(p => p.Id == planDefinitionId);
            if (toDelete != null)
            {
                // Save runs only when a match was found, so an unknown id returns false and writes
                // nothing.
                isDeleted = ProvisionSettingsHandler.Instance.LobPlanDefinitions.DefinitionItems.Remove(toDelete);
                ProvisionSettingsHandler.Instance.Save();
            }

            return isDeleted;
        }
    }
}
