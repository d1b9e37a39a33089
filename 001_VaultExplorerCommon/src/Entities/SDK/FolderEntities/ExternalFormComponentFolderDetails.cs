using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DXP;

namespace VaultExplorer.Common.Entities.SDK.FolderEntities;

/// <summary>
/// Externalform Container for the FolderDetailsFrame
/// </summary>
/// <remarks>Workaround since we can't use directly the ExternalForm because the FolderDetailsFrame class won't get correctly cleaned up.
/// This way the Externalform will hold the FolderDetailsFrame and we can handle the destruction of it</remarks>
[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ExternalFormComponentFolderDetails : ExternalFormComponent, IExternalFolderDetailsFrame
{
    /// <summary>
    /// Holds the frame so this component controls its lifetime instead of the host form.
    /// </summary>
    private FolderDetailsFrame folderFolderDetailsFrame;

    public ExternalFormComponentFolderDetails(Control argControl) : base(argControl)
    {
    }

    public FolderDetailsFrame FolderDetailsFrame
    {
        get => folderFolderDetailsFrame;
        set => folderFolderDetailsFrame = value;
    }

    [DispId(3640)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetFolderDetailsFrame() =>
        GetFolderDetailsFrame();

    /// <summary>
    /// Virtual so subclasses can supply a different frame; the dispatch getter above routes through
    /// it.
    /// </summary>
    public virtual object GetFolderDetailsFrame() =>
        folderFolderDetailsFrame;

    /// <summary>
    /// Also answers as ExternalFormHolder so the host treats it as a form holder.
    /// </summary>
    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "ExternalFolderDetailsFrame"
        || argServiceName == "ExternalFormHolder";
}
