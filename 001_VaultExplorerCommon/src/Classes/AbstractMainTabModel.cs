/*
 * Holds the layout and header state that every main tab shares: tree width, details height, view
 * mode and the active flag are stored through the base class's setter helpers. The plugin header's
 * view lives in the PluginHeader sub-model. Each derived tab must build a navigation URL for its
 * current location.
 */
using Altium.Controls.Wpf;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Classes
{
    public abstract class AbstractMainTabModel : NotifyPropertyChangedBase, INavigationUrlGenerator
    {
        private int treeWidth;
        private int detailsHeight;
        private MainTabViewMode viewMode;
        private bool isActive = default;

        /// <summary>
        /// Marks if the plugin supports breadcrumps (can be overriden by usercontrols)
        /// </summary>
        public virtual bool IsBreadcrumpsSupported { get => false; }

        public string DisplayNameTab { get; protected set; }

        public string ID { get; set; }

        public MainHeaderSubViewModel FolderDetailsHeader { get; } = new MainHeaderSubViewModel();

        public MainHeaderSubViewModel PluginHeader { get; } = new MainHeaderSubViewModel();

        /// <summary>
        /// Has no field of its own: reads and writes go straight to PluginHeader.Context.
        /// </summary>
        public IView MainHeaderPluginView { get => PluginHeader.Context; set => PluginHeader.Context = value; }
        
        public IView MainTabView { get; set; }

        public int TreeWidth { get => treeWidth; set => Set(ref treeWidth, value); }

        public int DetailsHeight { get => detailsHeight; set => Set(ref detailsHeight, value); }

        public MainTabViewMode ViewMode { get => viewMode; set => Set(ref viewMode, value); }
        /// <summary>
        /// Unlike its neighbours, this property goes through SetAndNotifyChangedProperties and
        /// passes its own name, rather than using Set.
        /// </summary>
        public bool IsActive { get => isActive; set => SetAndNotifyChangedProperties(ref isActive, value, nameof(IsActive)); }




        public abstract string GenerateNavigationUrl(string visiblePath = "");
    }
} 
