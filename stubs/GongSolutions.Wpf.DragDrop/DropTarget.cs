// Stand-in for GongSolutions.Wpf.DragDrop's drop target contract (IDropTarget, IDropInfo, IDragInfo,
// IDropHintInfo, DropTargetAdorners); written from the view models that implement it.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>The marker a drop target shows over the hovered item.</summary>
    public enum DropTargetAdorners { None, Highlight, Insert }

    public interface IDragInfo
    {
        object SourceItem { get; }
        IEnumerable SourceCollection { get; }
        int SourceIndex { get; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        IDragInfo DragInfo { get; }
        object TargetItem { get; }
        IEnumerable TargetCollection { get; }
        int InsertIndex { get; }
        DragDropEffects Effects { get; set; }
        DropTargetAdorners DropTargetAdorner { get; set; }
    }

    public interface IDropHintInfo
    {
        object Data { get; }
    }

    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
        void DropHint(IDropHintInfo dropHintInfo);
    }
}
