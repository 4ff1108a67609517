namespace LorroTia.SelneRel.ViewModel.OpenFile
{
    using System;
    using System.Windows.Media;

    /// <summary>
    /// A simple provider for the menu.
    /// </summary>
    public class SimpleOpenFileProvider : IOpenFileProvider
    {
        #region Private Properties

        /// <summary>
        /// SimpleOpenFileProvider has no view of its own; picking the entry only runs the click
        /// action.
        /// </summary>
        private readonly Action action;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new simple provider.
        /// </summary>
        /// <param name="sequence">The menu position/sequence of the item.</param>
        /// <param name="description">The menu description of the item</param>
        /// <param name="image">The image of the item.</param>
        /// <param name="clickAction">The action which will be started, if the item is selectedo</param>
        public SimpleOpenFileProvider(int sequence, string description, ImageSource image, Action clickAction)
        {
            Sequence = sequence;
            Description = description;
            Image = image;
            action = clickAction;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the menu position/sequence of this item.
        /// </summary>
        public int Sequence { get; private set; }

        /// <summary>
        /// Gets the menu description of this item.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the image of this item.
        /// </summary>
        public ImageSource Image { get; private set; }

        /// <summary>
        /// Gets the user control of this item.
        /// </summary>
        public object View
        {
            get
            {
                // A null view means selecting the entry opens no page, only runs the action.
                return null;
            }
        }

        #endregion

        public void Execute()
        {
            // A null action is allowed and makes the entry do nothing.
            if (null != action)
            {
                this.action();
            }
        }
    }
}
