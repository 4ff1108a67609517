using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// Repository-class for managing the ExcelScenarios of a dossier.
    /// </summary>
    public class ExcelScenarioRepository : RepositoryBase<ExcelScenario>
    {
        /// <summary>
        /// Needs to stay internal. The only way to create a new Repository instance is <see cref="Repository.Instance">Repository.Instance</see>
        /// </summary>
        internal ExcelScenarioRepository()
        { }

        /// <summary>
        /// Returns all ExcelScenarios of the dossier
        /// </summary>
        /// <returns>A list of the ExcelScenarios of the dossier</returns>
        public IList<ExcelScenario> GetExcelScenarios()
        {
            // The returned list is the dossier's own collection, so changes made through it bypass
            // the RepositoryChanged event that AddExcelScenario and RemoveExcelScenario raise.
            return Dossier.ExcelScenarios;
        }

        /// <summary>
        /// Creates a new ExcelScenario instance.
        /// It is possible to add this ExcelScenario into the dossier.
        /// Request <see cref="AddExcelScenario"/>
        /// </summary>
        /// <returns>A new ExcelScenario instance.</returns>
        public ExcelScenario CreateExcelScenario()
        {
            // The instance is not yet part of the dossier; it carries a temporary negative id
            // until it is stored.
            return new ExcelScenario
            {
                Id = IdGenerator.Instance.GetNewId(),
            };
        }

        /// <summary>
        /// Adds the given ExcelScenario to the dossier.
        /// </summary>
        /// <param name="scenario">The ExcelScenario which should be added to the dossier.</param>
        /// <exception cref="System.ArgumentNullException">scenario</exception>
        /// <remarks>
        /// Can only add a new or a cloned ExcelScenario instance into the list.
        /// All child instances (if there are any) needs to be added/cloned too.
        /// Can raise the <see cref="RepositoryBase{T}.RepositoryChanged">RepositoryChanged</see> event
        /// with <see cref="RepositoryChangedEventArgs{T}.RepositoryChangedType"/> set to <see cref="RepositoryChangedType.Added">Added</see>.
        /// </remarks>
        public void AddExcelScenario(ExcelScenario scenario)
        {
            if (scenario == null) throw new ArgumentNullException("scenario");
            // No check for duplicates is made here, so adding the same instance twice puts it in
            // the list twice and raises Added twice.
            Dossier.ExcelScenarios.Add(scenario);

            RepositoryChangedEventArgs<ExcelScenario> oArgs = new RepositoryChangedEventArgs<ExcelScenario>(RepositoryChangedType.Added, scenario);
            // Listeners are notified only after the list has changed, so a handler already sees
            // the new scenario in the dossier.
            OnRepositoryChanged(oArgs);
        }

        /// <summary>
        /// Removes a given ExcelScenario from the dossier.
        /// </summary>
        /// <param name="scenario">The ExcelScenario which should be removed.</param>
        /// <exception cref="System.ArgumentNullException">scenario</exception>
        /// <remarks>
        /// Can raise the <see cref="RepositoryBase{T}.RepositoryChanged">RepositoryChanged</see> event
        /// with <see cref="RepositoryChangedEventArgs{T}.RepositoryChangedType"/> set to <see cref="RepositoryChangedType.Removed">Removed</see>
        /// </remarks>
        public void RemoveExcelScenario(ExcelScenario scenario)
        {
            if (scenario == null) throw new ArgumentNullException("scenario");
            // The event is raised even when the scenario was not in the list and nothing was
            // removed.
            Dossier.ExcelScenarios.Remove(scenario);

            RepositoryChangedEventArgs<ExcelScenario> oArgs = new RepositoryChangedEventArgs<ExcelScenario>(RepositoryChangedType.Removed, scenario);
            OnRepositoryChanged(oArgs);
        }
 
        /// <summary>
        /// Creates a new ExcelValue instance.
        /// </summary>
        /// <returns>A new ExcelValue instance.</returns>
        public ExcelValue CreateExcelValue()
        {
            // The value gets a temporary negative id but is not attached to any scenario here.
            return new ExcelValue
            {
                Id = IdGenerator.Instance.GetNewId(),
            };
        }
    }
}
