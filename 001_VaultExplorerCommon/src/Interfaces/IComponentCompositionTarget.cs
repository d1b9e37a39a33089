/*
 * Exposes a single callback, OnSatisfyImports, for types that take part in composition.
 */
using System.ComponentModel.Composition;

namespace VaultExplorer.Common.Interfaces
{
    public interface IComponentCompositionTarget
    {
        void OnSatisfyImports();
    }
}
