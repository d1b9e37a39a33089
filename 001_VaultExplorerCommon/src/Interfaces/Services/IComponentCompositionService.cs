namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// The MEF container as a service: composes, registers and resolves parts.
    /// </summary>
    public interface IComponentCompositionService
    {
        void ComposeParts(object component);

        void RegisterComponent<T>();

        void RegisterComponent<T>(T instance);

        T[] ResolveAll<T>();

        void SatisfyImportsOnce(object component);

        T TryResolve<T>();

        T TryResolve<T>(string contractName);
    }
}
