/*
 * Pairs a ProjectRelationType with a display header; both properties stay publicly settable after
 * construction.
 */
namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Project
{
    public class ProjectRelationViewModel
    {
        public ProjectRelationViewModel(ProjectRelationType type, string header)
        {
            Type = type;
            Header = header;
        }

        public ProjectRelationType Type { get; set; }
        public string Header { get; set; }
    }
}
