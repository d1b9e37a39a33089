// Stand-in for the vendor's WPF controls library: the visibility and order of one grid column.
// No WPF type here.
using System;

namespace Altium.Controls.Wpf.ColumnSettings
{
    /// <summary>Ordered by VisibleIndex.</summary>
    public class ColumnVisibilityViewModel : NotifyPropertyChangedBase, IComparable<ColumnVisibilityViewModel>
    {
        private string header;
        private string fieldName;
        private bool visible = true;
        private int visibleIndex;
        private int groupIndex = -1;

        public string Header { get => header; set => Set(ref header, value); }

        public string FieldName { get => fieldName; set => Set(ref fieldName, value); }

        public bool Visible { get => visible; set => Set(ref visible, value); }

        public int VisibleIndex { get => visibleIndex; set => Set(ref visibleIndex, value); }

        /// <summary>-1 when the column is not grouped.</summary>
        public int GroupIndex { get => groupIndex; set => Set(ref groupIndex, value); }

        public ColumnVisibilityViewModel CloneVisibilityModel() => new ColumnVisibilityViewModel
        {
            Header = Header,
            FieldName = FieldName,
            Visible = Visible,
            VisibleIndex = VisibleIndex,
            GroupIndex = GroupIndex
        };

        public int CompareTo(ColumnVisibilityViewModel other) => other == null ? 1 : VisibleIndex.CompareTo(other.VisibleIndex);
    }
}
