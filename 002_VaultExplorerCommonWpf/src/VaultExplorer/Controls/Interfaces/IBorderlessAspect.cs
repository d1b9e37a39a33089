namespace VaultExplorer.Controls.Interfaces
{
    /// <summary>
    /// Marks an aspect view that is shown without a border.
    /// </summary>
    public interface IBorderlessAspect
    {
    }
}
