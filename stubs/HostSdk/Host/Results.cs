// Stand-in for the host program's vault call results: the per-record outcome lists, the
// asynchronous call objects (finished before they return, or after the vault's CallbackDelay on
// a worker thread), their context and the list that waits on them.
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;

namespace HostStandIn
{
    public class Result : IEDM_Result
    {
        public bool Success { get; set; } = true;
        public string Message { get; set; } = string.Empty;
        public string FaultCode { get; set; } = string.Empty;
        public object Internal_Replicate() => MemberwiseClone();
        public void CopyTo(object argObject) { if (argObject is IEDM_Result r) { r.SetSuccess(Success); r.SetMessage(Message); r.SetFaultCode(FaultCode); } }
        public void SetMessage(string argValue) => Message = argValue;
        public void SetSuccess(bool argValue) => Success = argValue;
        public string GetMessage() => Message;
        public bool GetSuccess() => Success;
        public void SetError(string argMessage) { Success = false; Message = argMessage; }
        public void SetFaultCode(string argValue) => FaultCode = argValue;
        public string GetFaultCode() => FaultCode;
    }

    public class RecordResult : Result, IEDM_RecordResult
    {
        public string GUID { get; set; } = string.Empty;
        public void SetGUID(string argValue) => GUID = argValue;
        public string GetGUID() => GUID;
    }

    /// <summary>One outcome per record; the list fails when any record failed.</summary>
    public class RecordResultList : Result, IEDM_RecordResultList
    {
        public List<RecordResult> Records { get; } = new List<RecordResult>();

        internal void Add(string guid, string error)
        {
            Records.Add(new RecordResult { GUID = guid, Success = error == null, Message = error ?? string.Empty });
            if (error != null) { Success = false; if (string.IsNullOrEmpty(Message)) Message = error; }
        }

        public int GetRecordsCount() => Records.Count;
        public object Internal_GetRecord(int argIndex) => Records[argIndex];
        public void ClearRecords() => Records.Clear();
        public object Internal_AddRecord() { var r = new RecordResult(); Records.Add(r); return r; }
        public void DeleteRecord(int argIndex) => Records.RemoveAt(argIndex);
        public int GetFirstErrorIndex() => Records.FindIndex(r => !r.Success);
        public string GetFirstErrorMessage() => Records.FirstOrDefault(r => !r.Success)?.Message ?? (Success ? string.Empty : Message);
    }

    /// <summary>Named string parameters that travel with a call and come back on its result.</summary>
    public class AsyncContext : IEDM_AsyncContext
    {
        private readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
        public string GetParameter(string argName, string argDefault)
        {
            int i = values.FindIndex(p => Record.Same(p.Key, argName));
            return i >= 0 ? values[i].Value : argDefault;
        }
        public void SetParameter(string argName, string argValue)
        {
            int i = values.FindIndex(p => Record.Same(p.Key, argName));
            if (i >= 0) values[i] = new KeyValuePair<string, string>(argName, argValue);
            else values.Add(new KeyValuePair<string, string>(argName, argValue));
        }
        public int GetParameterCount() => values.Count;
        public string GetParameterNameAtIndex(int argIndex) => values[argIndex].Key;
    }

    /// <summary>A vault call. With no delay it is done when returned, its callback called on the caller's thread;
    /// with a delay (ms) the callback comes on a worker thread once that time has passed. A cancelled callback is not called.</summary>
    public abstract class AsyncCall : IEDM_AsyncResult
    {
        private IEDM_AsyncContext context;
        private readonly System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
        private bool callbackCancelled;
        public abstract IEDM_Result GetOutput();
        public IEDM_AsyncContext GetContext() => context;
        public bool IsDone() => done.WaitOne(0);
        /// <summary>Waits up to the given seconds (zero or less: no limit).</summary>
        public bool WaitUntilDone(int argTimeout) => argTimeout > 0 ? done.WaitOne(TimeSpan.FromSeconds(argTimeout)) : done.WaitOne();
        public void CancelCallback() => callbackCancelled = true;

        internal T Finish<T>(IEDM_AsyncCallback callback, IEDM_AsyncContext ctx, int delayMs = 0) where T : AsyncCall
        {
            context = ctx ?? new AsyncContext();
            void Complete() { done.Set(); if (!callbackCancelled) callback?.HandleResult(this); }
            if (delayMs <= 0) Complete();
            else System.Threading.ThreadPool.QueueUserWorkItem(_ => { System.Threading.Thread.Sleep(delayMs); Complete(); });
            return (T)this;
        }
    }

    public class BasicResult : AsyncCall, IEDM_AsyncBasicResult
    {
        public RecordResultList Result { get; } = new RecordResultList();
        public override IEDM_Result GetOutput() => Result;
        public IEDM_RecordResultList GetResult() => Result;
    }

    public class FoldersResult : BasicResult, IULB_FoldersResult
    {
        public InterfaceList Folders { get; } = new InterfaceList();
        public IInterfaceList GetFolders() => Folders;
        public IULB_Folder GetFirstFolder() => Folders.First() as IULB_Folder;
    }

    public class ItemsResult : BasicResult, IULB_ItemsResult
    {
        public InterfaceList Items { get; } = new InterfaceList();
        public InterfaceList Revisions { get; } = new InterfaceList();
        public InterfaceList StateChanges { get; } = new InterfaceList();
        public IInterfaceList GetItems() => Items;
        public IInterfaceList GetItemRevisions() => Revisions;
        public IInterfaceList GetLifeCycleStateChanges() => StateChanges;
    }

    public class LifeCycleStatesResult : BasicResult, IULB_LifeCycleStatesResult
    {
        public string Vault { get; set; }
        public InterfaceList States { get; } = new InterfaceList();
        public string VaultGUID() => Vault;
        public IInterfaceList GetLifeCycleStates() => States;
    }

    public class TagsResult : BasicResult, IULB_TagsResult
    {
        public InterfaceList Tags { get; } = new InterfaceList();
        public IInterfaceList GetTags() => Tags;
    }

    public class ItemTagsResult : BasicResult, IULB_ItemTagsResult { }

    public class DataFoldersResult : BasicResult, IULB_DataFoldersResult
    {
        public InterfaceList DataFolders { get; } = new InterfaceList();
        public IInterfaceList GetDataFolders() => DataFolders;
    }

    public class RevisionLinksResult : BasicResult, IULB_ItemRevisionLinksResult
    {
        public InterfaceList Links { get; } = new InterfaceList();
        public IInterfaceList GetItemRevisionLinks() => Links;
    }

    /// <summary>The vault's own list of pending calls; calls are done when returned, so waiting ends at once.</summary>
    public class AsyncResultList : IEDM_AsyncResultList
    {
        private readonly List<object> results = new List<object>();
        public void Add(object result) { if (result != null && !results.Contains(result)) results.Add(result); }
        public bool ContainsResult(object result) => results.Contains(result);
        public object Internal_GetResult(int index) => results[index];
        public void Remove(object result) => results.Remove(result);
        public int GetResultCount() => results.Count;
        /// <summary>Waits up to the given seconds for every call (zero or less: no limit).</summary>
        public bool WaitUntilDone(int seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            return results.OfType<IEDM_AsyncResult>().All(r => seconds <= 0 ? r.WaitUntilDone(0) : r.WaitUntilDone(Math.Max(1, (int)Math.Ceiling((end - DateTime.UtcNow).TotalSeconds))));
        }
        public void CancelAllCallbacks() { foreach (var r in results.OfType<IEDM_AsyncResult>()) r.CancelCallback(); }
        public void CancelAndClearAll() { CancelAllCallbacks(); results.Clear(); }
    }
}
