namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Project
{
    /// <summary>
    /// Kind of link between a project and a release or package.
    /// </summary>
    public enum ProjectRelationType
    {
        Release,

        Package,
    }
}
