using System.Windows;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// Parameter of the drag-over and drop commands: the drag event, the effects the source allows
    /// and the dropped file paths (null when no files are dragged).
    /// </summary>
    public abstract class DragCommandParameterBase
    {
        protected DragCommandParameterBase(DragEventArgs e, bool? isDrop)
        {
            Args = e;
            IsDrop = isDrop;
            AllowedEffects = e.AllowedEffects;
            FilePaths = e.Data?.GetDataPresent(DataFormats.FileDrop) == true ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
        }

        public DragEventArgs Args { get; }

        public bool? IsDrop { get; }

        public DragDropEffects AllowedEffects { get; }

        public string[] FilePaths { get; }
    }

    public class DragCommandParameter : DragCommandParameterBase
    {
        public DragCommandParameter(DragEventArgs e, bool? isDrop = false) : base(e, isDrop)
        {
        }
    }
}
