/*
 * Tab view model for one aspect. The aspect info lives in the inherited Tag, and the aspect and
 * view accessors derive from it. They return null when Tag holds anything else.
 */
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Interfaces;
using IAspectView = DXP.IAspectView;
using VaultExplorer.Common.Wpf.Classes;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;
using System.Collections.Generic;
using System;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class RevisionDetailsViewModel : MenuItemViewModel
    {
        public AspectViewInfo AspectInfo
        {
            get => Tag as AspectViewInfo;
            set => Tag = value;
        }

        public virtual string ImageFullPath { get; set; }
        public virtual string DisplayName { get; set; }
        public IAspectView Aspect => AspectInfo?.AspectView;
        public IView AspectView => AspectInfo?.AspectView as IView;
        public string ImageResourceName { get; set; }

        /// <summary>
        /// Requires an attached aspect, since Aspect is null otherwise.
        /// </summary>
        public virtual string Name => Aspect.GetAspectName();

        public void NotifyItemsDeleted(List<String> itemGuids)
        {
            // Only aspects that implement INotificationListener are told of deletions; the others
            // are skipped.
            if (AspectInfo.AspectView is INotificationListener listener)
            {
                listener.NotifyItemsDeleted(itemGuids);
            }
        }
    }
}
