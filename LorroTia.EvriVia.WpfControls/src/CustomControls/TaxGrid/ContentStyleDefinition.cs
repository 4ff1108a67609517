/*
 * Holds the layout settings the TaxGrid uses for one kind of displayed object: the Type it applies
 * to, a list of row definitions, a cell DataTemplate or template selector, a background brush, a
 * fill-column marker and two minimize flags. Every setting is a dependency property, so XAML can
 * set or bind it. The class adds no behavior beyond storing values, and each instance starts with
 * its own empty row list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    /// <summary>
    /// Defines the Rows and Columns of a charge or a service
    /// </summary>
    [DebuggerDisplay("{ContentType.Name}")]
    public class ContentStyleDefinition : DependencyObject
    {

        /// <summary>
        /// The registered type is a plain List, so adding or removing rows in an existing list
        /// raises no property change; only assigning a different list through the setter does.
        /// </summary>
        public static readonly DependencyProperty RowDefinitionsProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.RowDefinitions),
            typeof(List<TaxGridRowDefinition>),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ElementsProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.Elements),
            typeof(DataTemplate),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ElementsTemplateSelectorProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.ElementsTemplateSelector),
            typeof(DataTemplateSelector),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ContentTypeProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.ContentType),
            typeof(Type),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));
        public static readonly DependencyProperty MinimizeVisibleProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.MinimizeVisible),
            typeof(bool),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(false));
        /// <summary>
        /// Both minimize flags default to false, so a definition neither offers nor shows
        /// shortening unless XAML sets them; the bool casts in the getters rely on this non-null
        /// default.
        /// </summary>
        public static readonly DependencyProperty MinimizableProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.Minimizable),
            typeof(bool),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(false));
        /// <summary>
        /// Defaults to null, meaning no fill column is named unless one is set.
        /// </summary>
        public static readonly DependencyProperty FillColumnsAfterColProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.FillColumnsAfterCol),
            typeof(string),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));

        /// <summary>
        /// Defaults to null; the class applies no brush of its own.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
            PropertyHelper<ContentStyleDefinition>.GetPropertyName(p => p.Background),
            typeof(Brush),
            typeof(ContentStyleDefinition),
            new PropertyMetadata(null));

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ContentStyleDefinition()
        {
            // The list is created per instance instead of as the PropertyMetadata default, because
            // a reference default in metadata would be one list shared by every
            // ContentStyleDefinition.
            this.RowDefinitions = new List<TaxGridRowDefinition>();
        }

        /// <summary>
        /// Set the column to fill to the end of the Taxgridwindow
        /// </summary>
        /// Can be used, if only one column is more important then the others
        public string FillColumnsAfterCol
        {
            // Like the other wrappers here, this only forwards to GetValue/SetValue; XAML and
            // bindings set the dependency property directly and skip the wrapper, so logic added
            // to these accessors would not always run.
            get { return (string)GetValue(FillColumnsAfterColProperty); }
            set { SetValue(FillColumnsAfterColProperty, value); }
        }


        /// <summary>
        /// Can be shortened to one row
        /// </summary>
        public bool Minimizable
        {
            get { return (bool)GetValue(MinimizableProperty); }
            set { SetValue(MinimizableProperty, value); }
        }

        /// <summary>
        /// Sets whether the item can already shorten
        /// </summary>
        public bool MinimizeVisible
        {
            get { return (bool)GetValue(MinimizeVisibleProperty); }
            set { SetValue(MinimizeVisibleProperty, value); }
        }

        /// <summary>
        /// Defines the type of object displayed using this Template
        /// </summary>
        public Type ContentType
        {
            // Defaults to null; the DebuggerDisplay attribute on the class reads ContentType.Name,
            // so the debugger view depends on this being set.
            get { return (Type)GetValue(ContentTypeProperty); }
            set { SetValue(ContentTypeProperty, value); }
        }

        /// <summary>
        /// The DataTemplate wich is used to add different Cells
        /// </summary>
        public DataTemplate Elements
        {
            get { return (DataTemplate)GetValue(ElementsProperty); }
            set { SetValue(ElementsProperty, value); }
        }

        /// <summary>
        /// Stored independently of Elements, and both default to null; this class does not choose
        /// between them.
        /// </summary>
        public DataTemplateSelector ElementsTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ElementsTemplateSelectorProperty); }
            set { SetValue(ElementsTemplateSelectorProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }


        /// <summary>
        /// Defines the number and height of the rows
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<TaxGridRowDefinition> RowDefinitions
        {
            // XAML property-element syntax adds rows through this getter into the list created in
            // the constructor; the setter replaces the whole list, and setting null leaves later
            // readers with null.
            get { return (List<TaxGridRowDefinition>)(this.GetValue(RowDefinitionsProperty)); }
            set { this.SetValue(RowDefinitionsProperty, value); }
        }
    }
}
