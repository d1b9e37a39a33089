using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Views
{
    /// <summary>
    /// A user control that displays a panel with a message and optional hyperlink.
    /// </summary>
    public partial class MessagePanelView : UserControl
    {
        /// <summary>
        /// Identifies the <see cref="HyperlinkCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HyperlinkCommandProperty =
            DependencyProperty.Register("HyperlinkCommand", typeof(ICommand), typeof(MessagePanelView));

        /// <summary>
        /// Identifies the <see cref="DisplayText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(nameof(DisplayText), typeof(string), typeof(MessagePanelView), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="ActionText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty =
            DependencyProperty.Register(nameof(ActionText), typeof(string), typeof(MessagePanelView), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="ShowHyperlink"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHyperlinkProperty =
            DependencyProperty.Register(nameof(ShowHyperlink), typeof(bool), typeof(MessagePanelView), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="DrawBorder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DrawBorderProperty =
            DependencyProperty.Register(nameof(DrawBorder), typeof(bool), typeof(MessagePanelView), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="DisplayTextFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayTextFontSizeProperty =
            DependencyProperty.Register(nameof(DisplayTextFontSize), typeof(double), typeof(MessagePanelView), new PropertyMetadata(12.0));

        /// <summary>
        /// Registered under a literal rather than nameof, so this string must stay equal to the
        /// FooterHyperlinkCommand property name that the XAML binds to.
        /// </summary>
        public static readonly DependencyProperty FooterHyperlinkCommandProperty =
            DependencyProperty.Register("FooterHyperlinkCommand", typeof(ICommand), typeof(MessagePanelView));

        public static readonly DependencyProperty FooterDisplayTextProperty =
            DependencyProperty.Register(nameof(FooterDisplayText), typeof(string), typeof(MessagePanelView), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FooterActionTextProperty =
            DependencyProperty.Register(nameof(FooterActionText), typeof(string), typeof(MessagePanelView), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FooterShowHyperlinkProperty =
            DependencyProperty.Register(nameof(FooterShowHyperlink), typeof(bool), typeof(MessagePanelView), new PropertyMetadata(false));

        /// <summary>
        /// False by default, so the whole footer row is collapsed until a caller turns it on,
        /// whatever the other footer values hold.
        /// </summary>
        public static readonly DependencyProperty FooterShowProperty =
            DependencyProperty.Register(nameof(FooterShow), typeof(bool), typeof(MessagePanelView), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a command to be fired when the hyperlink is clicked.
        /// </summary>
        /// <value>
        /// The hyperlink command.
        /// </value>
        public ICommand HyperlinkCommand
        {
            // The registered name "HyperlinkCommand" must match this property's name for the XAML
            // binding to find it.
            get
            {
                return (ICommand)GetValue(HyperlinkCommandProperty);
            }
            set
            {
                SetValue(HyperlinkCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the display text.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return (string)GetValue(DisplayTextProperty);
            }
            set
            {
                SetValue(DisplayTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the hyperlink text displayed after the main display text.
        /// </summary>
        public string ActionText
        {
            get
            {
                return (string)GetValue(ActionTextProperty);
            }
            set
            {
                SetValue(ActionTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the hyperlink display.
        /// </summary>
        public bool ShowHyperlink
        {
            get
            {
                return (bool)GetValue(ShowHyperlinkProperty);
            }
            set
            {
                SetValue(ShowHyperlinkProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw a border around the panel.
        /// </summary>
        public bool DrawBorder
        {
            get
            {
                return (bool)GetValue(DrawBorderProperty);
            }
            set
            {
                SetValue(DrawBorderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the font size of the display text.
        /// </summary>
        public double DisplayTextFontSize
        {
            get
            {
                return (double)GetValue(DisplayTextFontSizeProperty);
            }
            set
            {
                SetValue(DisplayTextFontSizeProperty, value);
            }
        }

        /// <summary>
        /// Command run by the footer link. It fires only when both FooterShow and
        /// FooterShowHyperlink are true, since otherwise the link is collapsed.
        /// </summary>
        public ICommand FooterHyperlinkCommand
        {
            get => (ICommand)GetValue(FooterHyperlinkCommandProperty);
            set => SetValue(FooterHyperlinkCommandProperty, value);
        }

        public string FooterDisplayText
        {
            get => (string)GetValue(FooterDisplayTextProperty);
            set => SetValue(FooterDisplayTextProperty, value);
        }

        public string FooterActionText
        {
            get => (string)GetValue(FooterActionTextProperty);
            set => SetValue(FooterActionTextProperty, value);
        }

        /// <summary>
        /// Hides only the footer link and its text. FooterDisplayText still shows while FooterShow
        /// is true.
        /// </summary>
        public bool FooterShowHyperlink
        {
            get => (bool)GetValue(FooterShowHyperlinkProperty);
            set => SetValue(FooterShowHyperlinkProperty, value);
        }
        public bool FooterShow
        {
            get => (bool)GetValue(FooterShowProperty);
            set => SetValue(FooterShowProperty, value);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MessagePanelView"/> class.
        /// </summary>
        public MessagePanelView()
        {
            // These are local values set before InitializeComponent, so they replace the metadata
            // defaults. ShowHyperlink, for example, registers false but starts out true.
            // Attributes set on an instance in XAML still override them.
            DisplayText = "No items to display";
            ActionText = "Add new...";
            DrawBorder = false;
            ShowHyperlink = true;
            // This sets the inherited UserControl FontSize, which the footer text picks up. The
            // main message and link use DisplayTextFontSize instead, so changing this alone does
            // not resize them.
            FontSize = 12;

            InitializeComponent();
        }
    }
}
