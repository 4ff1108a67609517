// Stand-in for ObroVik.MSO: the ribbon controls of the COM add-in module, as the add-in's designer code
// sets them, and the callbacks the host raises through the module. Nothing is shown.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    public delegate void OBDELIXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void OBDELIXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);

    /// <summary>The ribbon control that raised a callback.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
    }

    public enum OBDELIXRibbons
    {
        msrNone = 0,
        msrExcelWorkbook = 1
    }

    public enum OBDELIXRibbonXControlSize
    {
        Regular = 0,
        Large = 1
    }

    /// <summary>Base of the ribbon components.</summary>
    public abstract class OBDELIXRibbonComponent : Component, IRibbonControl
    {
        protected OBDELIXRibbonComponent() { }
        protected OBDELIXRibbonComponent(IContainer container) { container?.Add(this); }

        public string Id { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public OBDELIXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
    }

    public class OBDELIXRibbonTab : OBDELIXRibbonComponent
    {
        public OBDELIXRibbonTab() { }
        public OBDELIXRibbonTab(IContainer container) : base(container) { }

        public List<OBDELIXRibbonComponent> Controls { get; } = new List<OBDELIXRibbonComponent>();
    }

    public class OBDELIXRibbonGroup : OBDELIXRibbonComponent
    {
        public OBDELIXRibbonGroup() { }
        public OBDELIXRibbonGroup(IContainer container) : base(container) { }

        public List<OBDELIXRibbonComponent> Controls { get; } = new List<OBDELIXRibbonComponent>();
    }

    public class OBDELIXRibbonButton : OBDELIXRibbonComponent
    {
        public OBDELIXRibbonButton() { }
        public OBDELIXRibbonButton(IContainer container) : base(container) { }

        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public OBDELIXRibbonXControlSize Size { get; set; }

        public event OBDELIXRibbonOnAction_EventHandler OnClick;

        internal void Click(object sender) => OnClick?.Invoke(sender, this, false);
    }

    public class OBDELIXRibbonItem : OBDELIXRibbonComponent
    {
        public OBDELIXRibbonItem() { }
        public OBDELIXRibbonItem(IContainer container) : base(container) { }

        /// <summary>A number the add-in keeps with the item.</summary>
        public new int Tag { get; set; }
    }

    public class OBDELIXRibbonDropDown : OBDELIXRibbonComponent
    {
        public OBDELIXRibbonDropDown() { }
        public OBDELIXRibbonDropDown(IContainer container) : base(container) { }

        public List<OBDELIXRibbonItem> Items { get; } = new List<OBDELIXRibbonItem>();
        public int SelectedItemIndex { get; set; }

        public event OBDELIXRibbonOnActionSelected_EventHandler OnAction;

        internal void Select(object sender, int index)
        {
            SelectedItemIndex = index;
            OnAction?.Invoke(sender, this, Items[index].Id, index);
        }
    }
}
