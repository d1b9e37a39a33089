/*
 * Drives a tabbed set of revision-detail aspects. It stores the current vault, item, revision and
 * parameters, and pushes that state into whichever tab is selected. It rebuilds one tab view model
 * per aspect whenever the aspect set or the content type changes. Work waits until the view has
 * loaded through LoadedCommand, and calls that arrive off the UI thread are marshalled through the
 * dispatcher captured at construction. The tab choice is remembered per content type and by
 * display name, so a rebuild tries to restore the previous tab. Events from the attached details
 * frame either switch tabs or are forwarded to the selected aspect.
 */
using Altium.Controls.Wpf;
using DXP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using IAspectView = DXP.IAspectView;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Classes.Entities;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Classes;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class RevisionAllDetailsViewModel : NotifyPropertyChangedBase, IRevisionDetailsView
    {
        /// <summary>
        /// Prefix added to image resource names that begin with a digit.
        /// </summary>
        private const string ResourceDigitalNamePrefix = "_";

        /// <summary>
        /// Maps a content-type GUID to the aspect name last chosen for it. An empty string is
        /// stored when the chosen tab had no aspect.
        /// </summary>
        private readonly Dictionary<string, string> cachedAspectsForContentType = new Dictionary<string, string>();
        private readonly ReleasedItemForm releasedItemForm = new ReleasedItemForm();

        private readonly List<Object> controlList = new List<object>();
        /// <summary>
        /// Captures the dispatcher of the constructing thread, so the instance must be constructed
        /// on the UI thread for the CheckAccess and Invoke calls below to target it.
        /// </summary>
        private readonly Dispatcher uiDispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
        /// <summary>
        /// Busy while UpdateUI runs. DoSelectAspectItem checks it so that tab changes during a
        /// rebuild are not recorded as user choices.
        /// </summary>
        private readonly BusyMonitor loadingMonitor = new BusyMonitor();

        /// <summary>
        /// Sorted aspect list from the last UpdateUI; it is null before the first one.
        /// </summary>
        private List<AspectViewInfo> aspects;

        private RevisionDetailsFrame revisionDetailsFrame;
        private IEDMS_Vault vault;
        private IULB_Item item;
        private IULB_ItemRevision revision;
        private string parameters;
        private string lastContentType = string.Empty;
        private string lastSelectedDisplayName;
        /// <summary>
        /// Set by LoadedCommand and read from other threads, hence volatile. Until it is true,
        /// SetState only stores state, and UpdateUI and frame notifications return at once.
        /// </summary>
        private volatile bool isHandleCreated;

        public ObservableCollectionEx<RevisionDetailsViewModel> AspectItems { get; } =
            new ObservableCollectionEx<RevisionDetailsViewModel>();

        public RevisionAllDetailsViewModel()
        {
            // The view invokes this once it has loaded; nothing resets the flag to false.
            LoadedCommand = new RelayCommand<object>(_ => { isHandleCreated = true; });
            SelectAspectItemCommand = new RelayCommand<RevisionDetailsViewModel>(DoSelectAspectItem);
        }

        public ICommand LoadedCommand { get; }
        public ICommand SelectAspectItemCommand { get; }

        public RevisionDetailsViewModel SelectedAspectItem
        {
            get => selectedAspectItem;
            set => SetSelectedItem(value);
        }

        public RevisionDetailsFrame DetailsFrame
        {
            get => revisionDetailsFrame;
            set => SetRevisionDetailsFrame(value);
        }

        public string Id { get; set; }

        private bool anyAspects;
        private RevisionDetailsViewModel selectedAspectItem;

        public bool AnyAspects
        {
            get => anyAspects;
            private set => UnconditionalSet(ref anyAspects, value);
        }

        public void SaveCurrentState(IEDM_AsyncContext context)
        {
        }

        /// <summary>
        /// Only the selected tab's aspect is told of deletions; other tabs are not.
        /// </summary>
        public void NotifyItemsDeleted(List<string> itemGuids)
        {
            selectedAspectItem?.NotifyItemsDeleted(itemGuids);
        }

        /// <summary>
        /// State is always stored, but it is pushed into the selected aspect only after the view
        /// has loaded. Before that, the next tab selection applies it.
        /// </summary>
        public void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision, string parameters)
        {
            this.vault = vault;
            this.item = item;
            this.revision = revision;
            this.parameters = parameters;

            if (!isHandleCreated) return;
            SetAspectState(SelectedAspectItem);
        }

        public void SetAspectState(RevisionDetailsViewModel aspect)
        {
            if (aspect == null) return;
            var aspectInfo = aspect.AspectInfo;

            var itemRevision = revision;
            // An aspect is skipped when the item's content type is not in the plugin's list and
            // the list lacks "ALL". With no item the check is bypassed.
            if (item != null && !aspectInfo.PluginDescriptor.ContentTypes.Contains(item.GetContentTypeGUID()) && !aspectInfo.PluginDescriptor.ContentTypes.Contains("ALL")) return;
            if (Helpers.IsDotNetAspect(aspectInfo.PluginDescriptor) && Helpers.IsWhereUsedPlugin(aspectInfo.AspectView.GetAspectName()) && parameters != null)//If Parameters contains 'ISITEMONLYSELECTED', then don't display WhereUsed Aspect anymore...
            {
                // The match ignores case, so "IsItemOnlySelected=1" in the parameters makes this
                // aspect receive a null revision.
                if (parameters.ToLower().Contains("isitemonlyselected")) itemRevision = null;
            }
            aspectInfo.SetState(vault, item, itemRevision);
        }

        public void ShowEmptyMessage(bool showEmpty = true)
        {
            // AnyAspects is true only when the caller does not ask for the empty view and at least
            // one aspect exists. The default argument therefore always yields false.
            AnyAspects = !showEmpty && aspects != null && aspects.Any();
        }

        private void SetSelectedItem(RevisionDetailsViewModel value)
        {
            var previous = selectedAspectItem;
            // Set returns false for an unchanged value, so selecting the current tab again does
            // nothing.
            if (!Set(ref selectedAspectItem, value)) return;

            // Unchecks the old tab so the old and new tabs are not both checked.
            if (previous?.IsChecked == true)
                previous.IsChecked = false;

            if (selectedAspectItem == null) return;
            selectedAspectItem.IsChecked = true;

            // Selecting a tab pushes the stored vault, item and revision into its aspect.
            SetAspectState(selectedAspectItem);
        }

        private void SetRevisionDetailsFrame(RevisionDetailsFrame value)
        {
            // Null is ignored, so the current frame stays subscribed.
            if (value == null) return;

            // Unsubscribes from the old frame first, so assigning the same frame again still
            // leaves a single subscription.
            if (revisionDetailsFrame != null)
            {
                revisionDetailsFrame.OnShowAspect -= OnShowRevisionDetailsAspect;
                revisionDetailsFrame.OnTransmitToSubscribers -= OnTransmitRevisionDetailsToSubscribers;
            }

            revisionDetailsFrame = value;
            revisionDetailsFrame.OnShowAspect += OnShowRevisionDetailsAspect;
            revisionDetailsFrame.OnTransmitToSubscribers += OnTransmitRevisionDetailsToSubscribers;
        }

        private void OnTransmitRevisionDetailsToSubscribers(object sender, TransmitToSubscribersEventArg e)
        {
            var aspect = SelectedAspectItem?.Aspect;
            if (!isHandleCreated || aspect == null) return;

            // On the UI thread the notification is delivered synchronously. Otherwise it is queued
            // with BeginInvoke and the caller does not wait. The aspect is captured before
            // queuing, so a later tab change does not redirect the notification.
            if (uiDispatcher.CheckAccess())
            {
                aspect.ReceiveNotification(e.Notification);
                return;
            }

           uiDispatcher.BeginInvoke(new Action<IAspectView, TransmitToSubscribersEventArg>((aspect, args) =>
                    aspect.ReceiveNotification(args.Notification)),
                   aspect, e);
        }

        private void OnShowRevisionDetailsAspect(object sender, AspectUpdateEventArgs e)
        {
            // Blank names are ignored.
            if (string.IsNullOrWhiteSpace(e.AspectName)) return;

            AspectViewInfo aspect = aspects.FirstOrDefault(i => i.AspectView.GetAspectName() == e.AspectName);
            // Tabs are matched to aspects by reference through Tag. An unknown name falls back to
            // the first tab, or to null when there are no tabs, and the assignment runs
            // SetSelectedItem.
            SelectedAspectItem = aspect != null
                ? AspectItems.FirstOrDefault(mi => mi.Tag == aspect)
                : AspectItems.FirstOrDefault();
        }

        public void UpdateUI(List<AspectViewInfo> aspects, string contentTypeGuid, IVaultNotification vaultData)
        {
            // The key joins the plugin GUIDs of the aspects field, so oldKey is taken before the
            // field is replaced and newKey after it. A null field gives an empty key.
            string GetAspectsKey(IEnumerable<AspectViewInfo> items)
            {
                return String.Join("", this.aspects?.Select(a => a.PluginDescriptor.GUID)?.ToArray() ?? new string[0]);
            }
            if (!isHandleCreated) return;

            // While this block is open, DoSelectAspectItem does not record tab choices.
            using (loadingMonitor.DeclareBusyBlock())
            {
                string oldKey = GetAspectsKey(this.aspects);
                // OrderBy is stable, so aspects with equal order keep their incoming order.
                this.aspects = aspects.OrderBy(GetAspectOrder).ToList();
                string newKey = GetAspectsKey(this.aspects);
                // Tabs are rebuilt when the content type differs from the last build or is null or
                // empty, or when the plugin sequence changed. The same GUID with the same plugins
                // in the same order skips the rebuild.
                if (contentTypeGuid != lastContentType || String.IsNullOrEmpty(contentTypeGuid) || newKey != oldKey)
                {
                    // Invoke blocks until the rebuild finishes on the UI thread, so
                    // UpdateEmptyView runs only after it.
                    if (uiDispatcher.CheckAccess())
                        UpdateUICore(contentTypeGuid);
                    else
                        uiDispatcher.Invoke((Action<string>)UpdateUICore, contentTypeGuid);
                }
            
                // This runs even when no rebuild happened, so AnyAspects follows the new list.
                UpdateEmptyView();
            }
        }

        private void UpdateEmptyView()
        {
            if (uiDispatcher.CheckAccess())
                ShowEmptyMessage(false);
            else
                uiDispatcher.Invoke((Action<bool>)ShowEmptyMessage, false);
        }

        private int GetAspectOrder(AspectViewInfo info)
        {
            // Lower values sort first: preview plugins get 0, the plugin with this fixed GUID gets
            // 1, and all others get int.MaxValue.
            if (info.PluginDescriptor.IsPreview) return 0;
            if (info.PluginDescriptor.GUID == "B7853954-5A76-40A1-A555-A89FFC228889") return 1;
            return int.MaxValue;
        }

        private void UpdateUICore(string contentTypeGuid)
        {
            // Taken before Clear because the rebuild replaces the selected tab instance.
            string previousSelectedAspectName = SelectedAspectItem?.Aspect?.GetAspectName();
            using (AspectItems.DeclareSuppressChangeEventsBlock())
            {
                AspectItems.Clear();
                foreach (var aspectInfo in aspects)
                {
                    RevisionDetailsViewModel aspectItem = new RevisionDetailsViewModel
                    {
                        AspectInfo = aspectInfo,
                    };
                    // Header and DisplayName both come from the plugin's display name.
                    aspectItem.Header = aspectItem.DisplayName = aspectInfo.PluginDescriptor.DisplayName;
                    aspectItem.Command = SelectAspectItemCommand;
                    // Each tab passes itself as the command parameter, so clicking a tab runs
                    // DoSelectAspectItem with that tab.
                    aspectItem.CommandParameter = aspectItem;
                    aspectItem.ImageResourceName = GetResourceNameForAspectImage(aspectInfo.PluginDescriptor.ImageFullPath);
                    // Each aspect gets a new wrapper over the current details frame and the shared
                    // form.
                    aspectItem.Aspect.SetParentWindow(new ExternalRevisionDetailsFrame(revisionDetailsFrame, releasedItemForm));
                    AspectItems.Add(aspectItem);
                }
            }
            lastContentType = contentTypeGuid;
            // The restored tab is the cached aspect for this content type if there is one. If the
            // cache holds an empty string, it is the previously selected aspect when that aspect
            // is still present. Otherwise it is the tab whose display name was last chosen, or
            // else the first tab. A missing cache entry (null) skips the middle case.
            string lastSelectName = GetCachedAspectName(contentTypeGuid);
            if (!String.IsNullOrWhiteSpace(lastSelectName))
            {
                SelectTab(lastSelectName);
            }
            else if (lastSelectName == String.Empty && !String.IsNullOrWhiteSpace(previousSelectedAspectName) && aspects.Any(i => i.AspectView.GetAspectName() == previousSelectedAspectName))
            {
                SelectTab(previousSelectedAspectName);
            }
            else
            {
                AspectViewInfo aspectToShow = null;
                if (!String.IsNullOrWhiteSpace(lastSelectedDisplayName))
                {
                    aspectToShow = aspects.FirstOrDefault(i => i.PluginDescriptor.DisplayName == lastSelectedDisplayName);
                }
                SelectTab(aspectToShow ?? aspects.FirstOrDefault());
            }
        }

        private string GetResourceNameForAspectImage(string aspectImageFullPath)
        {
            // A path ending in "3d.png" gives "3d", which becomes "_3d"; an empty name is returned
            // unchanged.
            string icon = System.IO.Path.GetFileNameWithoutExtension(aspectImageFullPath);
            // According WPF rules, resource name cannot start with digit
            if (icon.Length > 0 && Char.IsDigit(icon[0]))
                return ResourceDigitalNamePrefix + icon;
            return icon;
        }

        private void SelectTab(AspectViewInfo info)
        {
            if (info == null) return;
            SelectTab(info.AspectView.GetAspectName());
        }

        private void SelectTab(string selectedAspectName)
        {
            // Selection goes through the same handler as frame events, so an unknown name selects
            // the first tab.
            OnShowRevisionDetailsAspect(this, new AspectUpdateEventArgs {AspectName = selectedAspectName});
        }

        private string GetCachedAspectName(string contentType)
        {
            string result;
            // Returns null when there is no entry, which UpdateUICore treats differently from a
            // stored empty string.
            return !cachedAspectsForContentType.TryGetValue(contentType, out result) ? null : result;
        }

        private void UpdateCachedAspectName(string contentType, string aspectName)
        {
            // Overwrites any earlier choice for the content type.
            cachedAspectsForContentType[contentType] = aspectName;
        }

        private void DoSelectAspectItem(RevisionDetailsViewModel obj)
        {
            SelectedAspectItem = obj;
            // Choices are recorded only outside a rebuild. A tab without an aspect is recorded as
            // an empty string.
            if (!loadingMonitor.IsBusy)
            {
                string aspectName = SelectedAspectItem?.Aspect?.GetAspectName() ?? string.Empty;
                UpdateCachedAspectName(lastContentType, aspectName);
                lastSelectedDisplayName = SelectedAspectItem?.DisplayName ?? string.Empty;
            }

            // Tabs whose display name contains "Origin" (case-sensitive) get their state applied
            // again. This is queued at Loaded priority, so it runs after pending layout and render
            // work.
            if (SelectedAspectItem?.DisplayName != null && SelectedAspectItem.DisplayName.Contains("Origin"))
            {
                uiDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ApplySetState));
            }
        }
        
     
        public void ApplySetState()
        {
            // Exceptions from the aspect are logged at debug level and not rethrown.
            try
            {
                IAspectView aspect = SelectedAspectItem?.Aspect;
                if(aspect != null)
                    aspect.SetState(vault, item, revision);
            }
            catch (Exception ex)
            {
                Managers.Logger.Debug(ex);
            }
        }


    }
}
