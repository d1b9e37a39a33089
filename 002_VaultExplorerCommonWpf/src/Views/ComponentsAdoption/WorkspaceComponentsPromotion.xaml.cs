using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Views.ComponentsAdoption
{
    /// <summary>
    /// Interaction logic for WorkspaceComponentsPromotion.xaml
    /// </summary>
    public partial class WorkspaceComponentsPromotion : UserControl
    {
        public WorkspaceComponentsPromotion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This property identify main header of view 
        /// </summary>
        public string HeaderText
        {
            // The CLR wrappers only forward to GetValue and SetValue. Bindings, styles and XAML
            // set the value through the dependency property directly, so logic added to a wrapper
            // would be skipped.
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// This property identify description of view 
        /// </summary>
        public string DescriptionText
        {
            // Every property is registered under a string literal, so renaming a wrapper property
            // also needs the matching Register string changed.
            get { return (string)GetValue(DescriptionTextProperty); }
            set { SetValue(DescriptionTextProperty, value); }
        }
        /// <summary>
        /// This property identify the caption of create component button
        /// </summary>
        public string CreateComponentCaption
        {
            get { return (string)GetValue(CreateComponentCaptionProperty); }
            set { SetValue(CreateComponentCaptionProperty, value); }
        }
        /// <summary>
        /// This command will be bind with create other item button
        /// </summary>
        public ICommand CreateOtherItemCommand
        {
            // Every property here defaults to null. An unset command leaves its button with no
            // action, and an unset text shows nothing.
            get { return (ICommand)GetValue(CreateOtherItemCommandProperty); }
            set { SetValue(CreateOtherItemCommandProperty, value); }
        }
        /// <summary>
        /// This command will be bind with import library button
        /// </summary>
        public ICommand ImportLibraryCommand
        {
            get { return (ICommand)GetValue(ImportLibraryCommandProperty); }
            set { SetValue(ImportLibraryCommandProperty, value); }
        }
        /// <summary>
        /// This command tell what to do after clicked the create component button
        /// </summary>
        public ICommand CreateComponentCommand
        {
            get { return (ICommand)GetValue(CreateComponentCommandProperty); }
            set { SetValue(CreateComponentCommandProperty, value); }
        }
        /// <summary>
        /// This command tell what to do with text button present in the ui
        /// </summary>
        public ICommand LinkButtonUrlCommand
        {
            get { return (ICommand)GetValue(LinkButtonUrlProperty); }
            set { SetValue(LinkButtonUrlProperty, value); }
        }


        // Using a DependencyProperty as the backing store for HeaderText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for DescriptionText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DescriptionTextProperty =
            DependencyProperty.Register("DescriptionText", typeof(string), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for CreateComponentCaption.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CreateComponentCaptionProperty =
            DependencyProperty.Register("CreateComponentCaption", typeof(string), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for CreateOtherItemCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CreateOtherItemCommandProperty =
            DependencyProperty.Register("CreateOtherItemCommand", typeof(ICommand), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ImportLibraryCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ImportLibraryCommandProperty =
            DependencyProperty.Register("ImportLibraryCommand", typeof(ICommand), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for CreateComponentCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CreateComponentCommandProperty =
            DependencyProperty.Register("CreateComponentCommand", typeof(ICommand), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The field name differs from the registered name. XAML and bindings must use
        /// LinkButtonUrlCommand, which is the name passed to Register and also the name of the
        /// wrapper property.
        /// </summary>
        public static readonly DependencyProperty LinkButtonUrlProperty =
            DependencyProperty.Register("LinkButtonUrlCommand", typeof(ICommand), typeof(WorkspaceComponentsPromotion),
                new FrameworkPropertyMetadata(null));
    }
}
