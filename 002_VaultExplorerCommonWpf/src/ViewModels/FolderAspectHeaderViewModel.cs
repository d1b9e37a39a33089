/*
 * Manages the header of a folder view. Buttons registered through the Add methods go only into a
 * full list; UpdateButtons, given the current state, rebuilds the bound MainButtons collection
 * from those whose IsVisible is true, so a new button appears only after the next UpdateButtons
 * call. Popup buttons open a context menu of their ActionsMenu items, either beside a WPF button
 * or at the screen point below a WinForms control. The settings button does the same with
 * SettingsMenuItems. The state stored by UpdateButtons feeds the CanExecute checks of commands
 * built here. ClearButtons empties both lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Selectors;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Wpf.ViewModels;
using VaultExplorer.Common.Wpf.ViewModels.Buttons;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;
using Button = Altium.Controls.Wpf.Button;
using ContextMenu = Altium.Controls.Wpf.ContextMenu;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class FolderAspectHeaderViewModel : Altium.Controls.Wpf.NotifyPropertyChangedBase, IComponentHeader, IView
    {
        /// <summary>
        /// Holds the last state passed to UpdateButtons and is null until then. Descriptor-built
        /// buttons fall back to their registration state, while popup buttons with a visibility
        /// handler receive null.
        /// </summary>
        private IStateDescriptor currentStateDescriptor;
        public FolderAspectHeaderViewModel()
        {
            // A read-only view over visibleMainButtons, so bindings see the changes made by
            // UpdateButtons and ClearButtons.
            this.MainButtons = new ReadOnlyObservableCollection<HeaderButtonViewModel>(this.visibleMainButtons);
            ShowSettingsMenuCommand = new Altium.Controls.Wpf.RelayCommand<Button>(DoShowSettingsMenu);
            SettingsMenuItems.CollectionChanged += OnSettingsActionsCollectionChanged;
        }

        private readonly IList<HeaderButtonViewModel> allButtons = new List<HeaderButtonViewModel>();
        private readonly Altium.Controls.Wpf.ObservableCollectionEx<HeaderButtonViewModel> visibleMainButtons = new Altium.Controls.Wpf.ObservableCollectionEx<HeaderButtonViewModel>();
        /// <summary>
        /// A single static command shared by every button added through AddPopupButton; it finds
        /// each button's model through that button's DataContext.
        /// </summary>
        private readonly System.Windows.Input.ICommand showButtonActionsMenuCommand = new Altium.Controls.Wpf.RelayCommand<Button>(DoShowButtonActionsMenu);

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<VaultExplorer.Common.Wpf.ViewModels.Buttons.HeaderButtonViewModel> MainButtons { get; }

        public ObservableCollection<MenuItemViewModelBase> SettingsMenuItems { get; }
            = new ObservableCollection<MenuItemViewModelBase>();

        public bool HasSettingsActions => SettingsMenuItems.Any();

        public System.Windows.Input.ICommand ShowSettingsMenuCommand { get; }

        public ImageSource SettingsImage { get; internal set; }

        public ImageSource SettingsHoverImage { get; internal set; }

        public object ViewContent { get; set; }

        public void AddActionButton(HeaderButtonViewModel buttonModel)
        {
            // A default click handler is supplied only when none is set. It runs Command only if
            // CanExecute allows, and it logs any exception instead of rethrowing it.
            if (buttonModel.ClickHandler == null)
            {
                buttonModel.ClickHandler = (s, e) =>
                {
                    try
                    {
                        if (buttonModel.Command != null && buttonModel.Command.CanExecute(s))
                        {
                            buttonModel.Command.Execute(s);
                        }
                    }
                    catch (Exception ex) { Logger.Debug(ex); }
                };
            }
            this.RegisterButton(buttonModel);
        }

        public void AddActionButton(IButtonDescriptor buttonDescriptor, IStateDescriptor stateDescriptor)
        {
            // The "AddComponent" id gets the add-button subtype; every other id gets a plain
            // header button.
            var button = buttonDescriptor.Id == "AddComponent"
                       ? new HeaderAddButtonViewModel()
                       : new HeaderButtonViewModel();

            button.Id = buttonDescriptor.Id;
            button.IsVisibleHandler = buttonDescriptor.IsVisibleHandler;
            button.Caption = buttonDescriptor.Caption;
            // CanExecute uses the latest state from UpdateButtons when there is one, otherwise the
            // state passed here. A descriptor without a visibility handler is always executable.
            button.Command = new Altium.Controls.Wpf.RelayCommand<object>(_ => buttonDescriptor.ClickHandler?.Invoke(button, EventArgs.Empty),
                                              _ => buttonDescriptor.IsVisibleHandler == null || buttonDescriptor.IsVisibleHandler(this.currentStateDescriptor ?? stateDescriptor));
            button.ClickHandler = buttonDescriptor.ClickHandler;
            button.Tag = buttonDescriptor;
            // Keeps the button caption in step whenever the descriptor reports a caption change.
            buttonDescriptor.OnCaptionChanged += (s, e) => button.Caption = buttonDescriptor.Caption;
            this.RegisterButton(button);
        }

        public void AddPopupButton(HeaderPopupButtonViewModel buttonModel)
        {
            buttonModel.Command = this.showButtonActionsMenuCommand;

            if (buttonModel.ClickHandler == null)
                buttonModel.ClickHandler = OnLegacyPopupButtonClick;

            this.RegisterButton(buttonModel);
        }

        public void AddPopupButtonWithComand(HeaderPopupButtonViewModel buttonModel)
        {
            // The existing command is captured before being replaced. The wrapper then opens the
            // actions menu first and runs that command second, and CanExecute is delegated to it.
            // A model without a command is left with none.
            var command = buttonModel.Command;
            if (command != null)
            {
                buttonModel.Command = new Altium.Controls.Wpf.RelayCommand<Button>(
                    (Button button) =>
                    {
                        DoShowButtonActionsMenu(button);
                        command.Execute(button);
                    },
                    (Button obj) => command.CanExecute(obj));
            }

            if (buttonModel.ClickHandler == null)
                buttonModel.ClickHandler = OnLegacyPopupButtonClick;

            this.RegisterButton(buttonModel);
        }

        public void AddPopupButtonWithVisibleHandler(HeaderPopupButtonViewModel buttonModel)
        {
            if (buttonModel.IsVisibleHandler != null)
            {
                // The command is replaced only when a visibility handler exists. CanExecute then
                // asks the handler about the current state, which is null before the first
                // UpdateButtons.
                buttonModel.Command = new Altium.Controls.Wpf.RelayCommand<Button>(DoShowButtonActionsMenu, 
                                                       _ => buttonModel.IsVisibleHandler(this.currentStateDescriptor));
            }

            if (buttonModel.ClickHandler == null)
                buttonModel.ClickHandler = OnLegacyPopupButtonClick;

            this.RegisterButton(buttonModel);
        }

        private static void ShowActionsMenu(System.Windows.Controls.ContextMenu contextMenu,
                                            IEnumerable<MenuItemViewModelBase> actionsSource,
                                            Action<System.Windows.Controls.ContextMenu> placementConfigurator)
        {
            if (contextMenu == null || actionsSource == null)
                return;

            contextMenu.ItemsSource = actionsSource;
            // The menu opens only if the source yields items, so an empty action list shows
            // nothing.
            if (contextMenu.HasItems)
            {
                placementConfigurator(contextMenu);
                contextMenu.IsOpen = true;
            }
        }

        private static void OnLegacyPopupButtonClick(object sender, EventArgs e)
        {
            // Expects a WinForms control whose Tag is the popup view model; any other sender fails
            // the cast.
            var btn = (System.Windows.Forms.Control)sender;
            var model = (HeaderPopupButtonViewModel)btn.Tag;
            var contextMenu = new ContextMenu();
            contextMenu.ApplyDialogsTheme();
            System.Windows.Media.TextOptions.SetTextFormattingMode(contextMenu, System.Windows.Media.TextFormattingMode.Display);
            contextMenu.ItemContainerTemplateSelector = new MenuItemTemplateSelector();
            contextMenu.UsesItemContainerTemplate = true;

            ShowActionsMenu(contextMenu, model.ActionsMenu, menu =>
            {
                // Converts the control's bottom-left corner to screen coordinates, so the menu
                // opens directly beneath the control at that absolute point.
                var point = btn.PointToScreen(new System.Drawing.Point(0, btn.Height));
                menu.HorizontalOffset = point.X;
                menu.VerticalOffset = point.Y;
                menu.Placement = PlacementMode.AbsolutePoint;
            });
        }

        private static void ShowButtonActionsMenu(Altium.Controls.Wpf.Button button, IEnumerable<MenuItemViewModelBase> actionSource)
        {
            ShowActionsMenu(button.ContextMenu, actionSource, menu =>
            {
                menu.PlacementTarget = button;
                menu.Placement = PlacementMode.Right;
            });
        }

        private static void DoShowButtonActionsMenu(Altium.Controls.Wpf.Button button)
        {
            // The popup model comes from the button's DataContext, so this works only for buttons
            // bound to a HeaderPopupButtonViewModel.
            var model = (HeaderPopupButtonViewModel)button.DataContext;
            ShowButtonActionsMenu(button, model.ActionsMenu);
        }

        private void DoShowSettingsMenu(Altium.Controls.Wpf.Button button)
        {
            ShowButtonActionsMenu(button, SettingsMenuItems);
        }

        private void OnSettingsActionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Move and Replace leave the item count unchanged, so only these three actions can
            // change HasSettingsActions and need to refresh it.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                this.OnPropertyChanged(nameof(this.HasSettingsActions));
            }
        }

        void IComponentHeader.AddButton(IButtonDescriptor descriptor)
        {
            // Cases are tried from top to bottom, so a descriptor that matches an earlier type is
            // handled by that case alone. Anything that is not one of these view models is wrapped
            // in a new button with no registration-time state.
            switch (descriptor)
            {
                case HeaderIconPopupButtonViewModel model:
                    this.AddPopupButtonWithVisibleHandler(model); break;

                case HeaderPopupButtonViewModel model:
                    this.AddPopupButton(model);
                    break;

                case HeaderButtonViewModel model: this.AddActionButton(model); break;
                default: this.AddActionButton(descriptor, null); break;
            }
        }

        void IComponentHeader.UpdateButtons(IStateDescriptor state)
        {
            this.currentStateDescriptor = state;

            // With nothing registered, the visible list is left unchanged, although the new state
            // has still been stored.
            if (!allButtons.Any())
                return;

            // Clearing and refilling inside one suppression block rebuilds the visible list in the
            // same order as allButtons.
            using (visibleMainButtons.DeclareSuppressChangeEventsBlock())
            {
                visibleMainButtons.Clear();
                foreach (var b in allButtons.Where(b => b.IsVisible))
                    visibleMainButtons.Add(b);
            }
        }

        void IComponentHeader.ClearButtons()
        {
            allButtons.Clear();
            // The suppression block is skipped when nothing is currently shown.
            if (visibleMainButtons.Any())
            {
                using (visibleMainButtons.DeclareSuppressChangeEventsBlock())
                {
                    visibleMainButtons.Clear();
                }
            }
        }

        private void RegisterButton(HeaderButtonViewModel buttonModel)
        {
            // Duplicates are not checked, so registering the same model twice lists it twice once
            // it is visible.
            this.allButtons.Add(buttonModel);
        }
    }
}
