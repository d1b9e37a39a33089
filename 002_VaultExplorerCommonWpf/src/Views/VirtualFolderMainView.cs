/*
 * Windows Forms user control that hosts a WPF element through an ElementHost docked to fill it, so
 * a WPF view can sit inside a Forms layout.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace VaultExplorer.Common.Wpf.Views
{
    public partial class VirtualFolderMainView : UserControl
    {
        public VirtualFolderMainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so FormHost exists before the WPF element
        /// becomes its child.
        /// </summary>
        public VirtualFolderMainView(System.Windows.UIElement wpfView) : this()
        {
            FormHost.Child = wpfView;
        }
    }
}

namespace VaultExplorer.Common.Wpf.Views
{
    public partial class VirtualFolderMainView
    {
        private System.ComponentModel.IContainer components = null;
        public ElementHost FormHost;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the host is configured and resumed without forcing an
        /// immediate pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.FormHost = new ElementHost();
            this.SuspendLayout();

            this.FormHost.Dock = DockStyle.Fill;
            this.FormHost.Location = new System.Drawing.Point(0, 0);
            this.FormHost.Name = "FormHost";
            this.FormHost.Size = new System.Drawing.Size(150, 150);
            this.FormHost.TabIndex = 0;
            this.FormHost.Text = "VirtualFolderFormHost";
            this.FormHost.Child = null;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.FormHost);

            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.Name = "VirtualFolderMainView";
            this.ResumeLayout(false);
        }
    }
}
