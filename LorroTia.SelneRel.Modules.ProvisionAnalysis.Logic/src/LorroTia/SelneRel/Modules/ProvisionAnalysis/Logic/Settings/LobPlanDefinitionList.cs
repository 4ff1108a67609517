namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings
{
    using System.Collections.ObjectModel;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// Data class for LOB plan definition list.
    /// </summary>
    [DataModelClass]
    public class LobPlanDefinitionList
    {
        /// <summary>
        /// This field holds the data for DefinitionItems. The property getter and setter only pass
        /// the value through.
        /// </summary>
        private Collection<LobPlanDefinitionItem> m_LobPlanDefinitionItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="LobPlanDefinitionList"/> class.
        /// </summary>
        public LobPlanDefinitionList()
        {
            // The constructor assigns through the property, so a new list always starts with an
            // empty collection. Callers can add plan definitions to it right away.
            this.DefinitionItems = new Collection<LobPlanDefinitionItem>();
        }

        /// <summary>
        /// Gets or sets the collection of LOB plan definitions.
        /// </summary>
        public Collection<LobPlanDefinitionItem> DefinitionItems
        {
            get { return this.m_LobPlanDefinitionItems; }

            set { this.m_LobPlanDefinitionItems = value; }
        }
    }
}
