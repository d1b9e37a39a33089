using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Utils;
using WinForms = System.Windows.Forms;
using WpfControl = System.Windows.UIElement;
namespace VaultExplorer.Common.Wpf
{
    /// <summary>
    /// Represents base WPF-based adapter for <see cref="IExternalForm"/> service.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public abstract class WpfExternalForm : SupportService, IExternalForm, VaultExplorer.Common.Interfaces.IView
    {
        /// <summary>
        /// The ElementHost is created on first ContentHost access, so content taken only through
        /// ViewContent never creates a Windows Forms host.
        /// </summary>
        private readonly Lazy<ElementHost> elementHostProxy;
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WpfExternalForm"/> class.
        /// </summary>
        /// <param name="view"></param>
        public WpfExternalForm(WpfControl view)
        {
            WpfElement = view;
            elementHostProxy = new Lazy<ElementHost>(CreateHost);
        }

        #endregion

        #region protected
        protected ElementHost ContentHost
        {
            // Every access puts WpfElement back as the child if the host has lost it, e.g. after
            // GetViewContent detached it.
            get { return this.InitializeHostChild(this.elementHostProxy.Value); }
        }

        protected WpfControl WpfElement
        {
            get; set;
        }

        /// <summary>
        /// Gets the <see cref="IExternalFormHolder"/> that contains current instance of <see cref="WpfExternalForm"/>.
        /// </summary>
        protected IExternalFormHolder ParentWindow
        {
            get; set;
        }
        #endregion

        #region IExternalForm
        
        [DispId(49)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParentWindow(object argParentWindow)
        {
            this.SetParentWindowImpl(argParentWindow as IExternalFormHolder);
        }

        [DispId(50)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParentWindowCreated()
        {
            this.ParentWindowCreatedImpl();
        }

        [DispId(51)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParentWindowDestroyed()
        {
            this.ParentWindowDestroyedImpl();
        }
        #endregion

        #region IView

        [DispId(52)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetBounds(ref int argLeft, ref int argTop, ref int argWidth, ref int argHeight)
        {
            this.GetBoundsImpl(ref argLeft, ref argTop, ref argWidth, ref argHeight);
        }

        [DispId(53)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetCaption()
        {
            return this.GetCaptionImpl();
        }

        [DispId(54)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint GetHandle()
        {
            return this.GetHandleImpl();
        }

        [DispId(55)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Hide()
        {
            this.HideImpl();
        }

        [DispId(56)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBounds(int argLeft, int argTop, int argWidth, int argHeight)
        {
            this.SetBoundsImpl(argLeft, argTop, argWidth, argHeight);
        }

        [DispId(57)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFocus()
        {
            this.SetFocusImpl();
        }

        [DispId(58)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Show()
        {
            this.ShowImpl();
        }

        [DispId(59)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FocusFirstTabStop()
        {
            this.FocusFirstTabStopImpl();
        }
        #endregion

        #region Impl methods
        /// <summary>
        /// Retrieves the current bounds of the window and returns the results.
        /// </summary>
        /// <param name="argLeft">The argument left.</param>
        /// <param name="argTop">The argument top.</param>
        /// <param name="argWidth">The argument width.</param>
        /// <param name="argHeight">The argument height.</param>
        protected virtual void GetBoundsImpl(ref int argLeft, ref int argTop, ref int argWidth, ref int argHeight)
        {
            // Bounds are in the parent's coordinates, as SetBounds sets them.
            Rectangle rect = this.ContentHost.Bounds;
            argLeft = rect.Left;
            argTop = rect.Top;
            argWidth = rect.Width;
            argHeight = rect.Height;
        }

        /// <summary>
        /// Retrieves the handle of the hosting window.
        /// </summary>
        /// <returns>
        /// The <see cref="IView"/>'s handle.
        /// </returns>
        protected virtual uint GetHandleImpl()
        {
            return (uint)this.ContentHost.Handle;
        }

        /// <summary>
        /// Retrieves the caption of the hosting window.
        /// </summary>
        /// <returns>
        /// The string value of <see cref="IView"/>'s title bar caption.
        /// </returns>
        protected virtual string GetCaptionImpl()
        {
            return this.ContentHost.Text;
        }

        /// <summary>
        /// Sets the bounds of the hosting window.
        /// </summary>
        /// <param name="argLeft">The argument left.</param>
        /// <param name="argTop">The argument top.</param>
        /// <param name="argWidth">The argument width.</param>
        /// <param name="argHeight">The argument height.</param>
        protected virtual void SetBoundsImpl(int argLeft, int argTop, int argWidth, int argHeight)
        {
            this.ContentHost.SetBounds(argLeft, argTop, argWidth, argHeight);
        }

        /// <summary>
        /// Sets the focus to the hosted content.
        /// </summary>
        protected virtual void SetFocusImpl()
        {
            // Focus is set only when the host can take it. The WPF element is preferred, and the
            // host is used only when there is no element.
            if (this.ContentHost.Visible && this.ContentHost.Enabled && this.ContentHost.CanFocus)
            {
                if (this.WpfElement != null)
                {
                    this.WpfElement.Focus();
                }
                else
                {
                    this.ContentHost.Focus();
                }
            }
        }

        /// <summary>
        /// Sets the focus to the first tab stop item of the specified window.
        /// </summary>
        protected virtual void FocusFirstTabStopImpl()
        {
            // Only when the element holds no focus does this try to focus a direct child, and a
            // failure is only logged. Otherwise it falls back to SetFocusImpl.
            if (this.WpfElement != null && !this.WpfElement.IsFocused && !this.WpfElement.IsKeyboardFocusWithin)
            {
                if (this.WpfElement.TryFocusDirectChild())
                    return;


                Logger.Debug($"Cannot focus {this.GetType().Name} content!");
            }
            else
            {
                SetFocusImpl();
            }
        }

        /// <summary>
        /// Called when the parent window's controls have been created and finished layout.
        /// </summary>
        protected virtual void ParentWindowCreatedImpl()
        {
            // With no holder, or no native parent handle, the content is hidden rather than shown
            // without a parent.
            if (this.ParentWindow == null)
            {
                this.HideImpl();
                return;
            }

            IntPtr wndHandle = DXP.Utils.ToIntPtr(IExternalFormHolderHelper.GetParentWindow(this.ParentWindow));
            if (wndHandle == IntPtr.Zero)
            {
                this.HideImpl();
                return;
            }

            // The host's native window is moved under the holder's window before it is shown, so
            // it appears inside that window.
            WindowsAPI.SetParent(this.ContentHost.Handle, wndHandle);
            this.ShowImpl();
        }

        /// <summary>
        /// Called when the parent window is about to destroy its controls.
        /// </summary>
        protected virtual void ParentWindowDestroyedImpl()
        {
            // The host is hidden first, then detached from its native parent, so it is not visible
            // while it has no parent.
            this.HideImpl();
            WindowsAPI.SetParent(this.ContentHost.Handle, IntPtr.Zero);
        }

        protected virtual void SetParentWindowImpl(IExternalFormHolder parentWindow)
        {
            this.ParentWindow = parentWindow;
            if (parentWindow != null)
            {
                // Only a COM holder that is not an IWpfExternalFormHolder gets the element inside
                // the ElementHost. Other holders leave the host child as it is.
                if (!(parentWindow is IWpfExternalFormHolder) && Marshal.IsComObject(parentWindow))
                {
                    if (this.ContentHost.Child == null)
                    {
                        this.ContentHost.Child = this.WpfElement;
                    }
                }
            }
            else
            {
                // A null parent is handled like a destroyed one: the host is hidden and detached.
                this.ParentWindowDestroyedImpl();
            }
        }

        protected virtual void ShowImpl()
        {
            this.ContentHost.Visible = true;
        }

        protected virtual void HideImpl()
        {
            this.ContentHost.Visible = false;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "ExternalForm";
        }
        #endregion

        #region private methods
        private ElementHost CreateHost()
        {
            ElementHost result = new ElementHost();
            // WpfElement may be null here. The host then stays empty until InitializeHostChild
            // fills it.
            result.Child = this.WpfElement?.EnsureNoParent();
            return result;
        }
        #endregion

        #region IView

        /// <summary>
        /// Gets the view's content.
        /// </summary>
        /// <value>
        /// The view content.
        /// </value>
        public virtual object ViewContent
        {
            get
            {
                return GetViewContent();
            }
        }


        private object GetViewContent()
        {
            // Once the host exists, its child is cleared so the element can be handed to a WPF
            // holder; the next ContentHost access puts it back. If the host was never created, the
            // element is returned as it is.
            if (elementHostProxy.IsValueCreated)
            {
                elementHostProxy.Value.Child = null;
                return WpfElement?.EnsureNoParent();
            }

            return WpfElement;
        }

        protected virtual ElementHost InitializeHostChild(ElementHost host)
        {
            // The element is assigned only when the host is empty, so an existing child is never
            // replaced.
            if (host.Child == null && WpfElement != null)
            {
                host.Child = this.WpfElement.EnsureNoParent();
            }

            return host;
        }
        #endregion

    }
}
