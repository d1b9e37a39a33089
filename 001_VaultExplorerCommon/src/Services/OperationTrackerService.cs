/*
 * Records named operations and the named steps reported under them, through the single Current
 * instance, since the constructor is private. A caller starts an operation, sets or overwrites its
 * steps, reads them back, and then stops it, which throws away the step list. Step calls that name
 * an operation that is not running return false or null instead of failing.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Services
{
    public class OperationStep
    {
        /// <summary>
        /// Result is settable so that reporting an existing step name again updates the stored step
        /// in place.
        /// </summary>
        public OperationStep(string stepName, object result)
        {
            StepName = stepName;
            Result = result;
        }

        public string StepName { get; }

        public object Result { get; set; }
    }

    /// <summary>
    /// A process-wide registry of running operations, keyed by name, each holding a list of steps.
    /// CurrentOperation only holds the most recently started operation, until that one stops, so
    /// overlapping operations overwrite it.
    /// </summary>
    public class OperationTrackerService
    {
        public const string VaultInitializationOperation = nameof(VaultInitializationOperation);
        public const string RefreshVaultOperation = nameof(RefreshVaultOperation);

        /// <summary>
        /// Operation names are keys compared with the default ordinal, case-sensitive comparer;
        /// each value is the step list of a running operation.
        /// </summary>
        private readonly ConcurrentDictionary<string, SynchronizedCollection<OperationStep>> executingList =
            new ConcurrentDictionary<string, SynchronizedCollection<OperationStep>>();

        private OperationTrackerService() { }

        public string CurrentOperation { get; private set; }

        public bool TrackOperationStart(string operationName)
        {
            // CurrentOperation is assigned before the add, so starting a name that is already
            // running returns false but still makes it current, and its existing steps are kept.
            CurrentOperation = operationName;
            return executingList.TryAdd(operationName, new SynchronizedCollection<OperationStep>());
        }

        public bool SetOperationStep(string operationName, OperationStep step)
        {
            if (string.IsNullOrEmpty(operationName))
            {
                return false;
            }

            if (!executingList.ContainsKey(operationName))
            {
                return false;
            }

            if (executingList.TryGetValue(operationName, out SynchronizedCollection<OperationStep> steps))
            {
                // Step names match with ==, which is ordinal and case-sensitive; on a match only
                // Result is copied, so the first step object stays in the list.
                OperationStep existedStep = steps.FirstOrDefault(x => x.StepName == step.StepName);
                if (existedStep != null)
                {
                    existedStep.Result = step.Result;
                }
                else
                {
                    steps.Add(step);
                }

                return true;
            }

            return false;
        }

        public OperationStep GetOperationStep(string operationName, string operationStepName)
        {
            if (!executingList.ContainsKey(operationName))
            {
                return null;
            }

            if (executingList.TryGetValue(operationName, out SynchronizedCollection<OperationStep> steps))
            {
                return steps.FirstOrDefault(x => x.StepName == operationStepName);
            }

            return null;
        }

        /// <summary>
        /// Clears CurrentOperation only when it names the stopped operation.
        /// </summary>
        public void TrackOperationStop(string operationName)
        {
            if (CurrentOperation == operationName)
            {
                CurrentOperation = null;
            }

            // Removing the entry discards every step of the operation; stopping a name that is not
            // running does nothing.
            executingList.TryRemove(operationName, out var _);
        }

        public bool IsOperationExecuting(string operationName)
        {
            return executingList.ContainsKey(operationName);
        }

        public static readonly OperationTrackerService Current = new OperationTrackerService();
    }
}
