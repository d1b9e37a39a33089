/*
 * Wraps a MEF composition container behind a service interface for registering, composing and
 * resolving components. MEF creates the single shared instance and fills its container import,
 * after which the static Instance gives code outside composition access to it.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace VaultExplorer.Common.Interfaces.Services
{
	[Export(typeof(IComponentCompositionService))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class ComponentCompositionService : IComponentCompositionService
	{
		/// <summary>
		/// Filled by MEF after construction, so it is not yet available inside the constructor.
		/// </summary>
		[Import]
		private CompositionContainer compositionContainer;

		public static IComponentCompositionService Instance { get; private set; }

		/// <summary>
		/// Private constructor: only MEF creates the instance, and creating it publishes itself
		/// through Instance.
		/// </summary>
		private ComponentCompositionService()
		{
			Instance = this;
		}

		void IComponentCompositionService.ComposeParts(object component)
		{
			AttributedModelServices.ComposeParts(compositionContainer, component);
		}

		void IComponentCompositionService.RegisterComponent<T>()
		{
			Type type = typeof(T);
			var batch = new CompositionBatch();
			// A part definition is built from T's attributes and composed, so T's exports and
			// imports join the container.
			batch.AddPart(AttributedModelServices.CreatePartDefinition(type, null).CreatePart());
			compositionContainer.Compose(batch);
		}

		/// <summary>
		/// Exports the given object under T's contract.
		/// </summary>
		void IComponentCompositionService.RegisterComponent<T>(T instance)
		{
			AttributedModelServices.ComposeExportedValue(compositionContainer, instance);
		}

		/// <summary>
		/// Returns every export for T, or an empty array when there is none.
		/// </summary>
		T[] IComponentCompositionService.ResolveAll<T>()
		{
			return compositionContainer.GetExportedValues<T>().ToArray();
		}

		/// <summary>
		/// Imports are filled once with no later recomposition; components implementing the target
		/// interface then get OnSatisfyImports.
		/// </summary>
		void IComponentCompositionService.SatisfyImportsOnce(object component)
		{
			AttributedModelServices.SatisfyImportsOnce(compositionContainer, component);

			//Call OnSatisfyImports method if implemented
			var compositionComponent = component as IComponentCompositionTarget;
			compositionComponent?.OnSatisfyImports();
		}

		/// <summary>
		/// Returns the default value when no export exists; MEF throws when several exports match.
		/// </summary>
		T IComponentCompositionService.TryResolve<T>()
		{
			return compositionContainer.GetExportedValueOrDefault<T>();
		}

		T IComponentCompositionService.TryResolve<T>(string contractName)
		{
			return compositionContainer.GetExportedValueOrDefault<T>(contractName);
		}
	}
}
