using System;

namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// Carries the change kind and the affected object to RepositoryChanged listeners; both are
    /// fixed at construction.
    /// </summary>
    public class RepositoryChangedEventArgs<T> : EventArgs
        where T : class
    {
        /// <summary>
        ///     The RepositoryChangedType describes the way the element should be treated by the drivers, that get
        ///     informed about the repository changes.
        /// </summary>
        public RepositoryChangedType ChangeType { get; private set; }

        /// <summary>
        ///     The actually added, removed or replaced element.
        /// </summary>
        public T ChangedObject { get; private set; }

        /// <summary>
        ///     Returns a new instance of the RepositoryChangedEventArgs class with the given parameters.
        /// </summary>
        /// <param name="changeType">The change type for the changed element.</param>
        /// <param name="changedObject">The element to be changed.</param>
        internal RepositoryChangedEventArgs(RepositoryChangedType changeType, T changedObject)
        {
            // Only code inside this assembly creates these arguments; listeners read them and
            // cannot change them.
            ChangeType = changeType;
            ChangedObject = changedObject;
        }
    }
}
