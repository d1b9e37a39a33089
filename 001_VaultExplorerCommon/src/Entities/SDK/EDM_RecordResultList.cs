/*
 * Keeps an ordered list of per-record results together with list-level success, message, error and
 * fault code, for COM late-bound callers. Callers add records through Internal_AddRecord, which
 * creates and returns the new record to fill in, then read them back by index or scan for the
 * first failure. The list operations take a shared lock object, and Internal_Replicate gives the
 * clone its own list and lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using VaultExplorer.Common.Managers;
using DXP;



namespace VaultExplorer.Common.Entities.SDK
{
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class EDM_RecordResultList : SupportService, IEDM_RecordResultList
	{
		/// <summary>
		/// Index order is insertion order, and DeleteRecord shifts later records down by one.
		/// </summary>
		private List<IEDM_RecordResult> container = new List<IEDM_RecordResult>();
		private object lockObject = new object();
        private String error;
		private bool success;
		private String message;
		private String faultCode;

		[DispId(1304)]
		public int GetRecordsCount(){
			return container.Count;
		}
		[DispId(1305)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object Internal_GetRecord(int argIndex){
			lock (lockObject)
			{
				// Out-of-range indices, negative ones included, return null instead of throwing.
				if (argIndex >= 0 && argIndex < container.Count)
				{
					return container[argIndex];
				}
				return null;
			}
		}
		[DispId(1306)]
		public void ClearRecords()
		{
			lock (lockObject)
			{
				container.Clear();
			}
		}
		[DispId(1307)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object Internal_AddRecord()
		{
			// The new record starts with success false and a null message, so it counts as failed
			// until the caller sets it.
			lock (lockObject)
			{
				IEDM_RecordResult infoRecord = new EDM_RecordResult();
				container.Add(infoRecord);
				return infoRecord;
			}
		}
		[DispId(1308)]
		public void DeleteRecord(int argIndex)
		{
			lock (lockObject)
			{
				// Invalid indices are ignored without error.
				if (argIndex >= 0 && argIndex < container.Count)
				{
					container.RemoveAt(argIndex);
				}
			}
		}
		[DispId(1309)]
		public int GetFirstErrorIndex()
		{
			lock (lockObject)
			{
				// Returns -1 when every record succeeded or the list is empty; for successes
				// [true, false, false] it returns 1.
				return container.FindIndex(r => !r.GetSuccess());
			}
		}
		[DispId(1310)]
		public String GetFirstErrorMessage()
		{
			// The first failed record's message, else whatever SetError last stored.
			lock (lockObject)
			{
				return container.FirstOrDefault(r => !r.GetSuccess())?.GetMessage() ?? error;
			}
		}

        #region IEDM_Result implementation


        [DispId(1261)]
		public void SetMessage(string argValue){
			message = argValue;
		}
		[DispId(1262)]
		public void SetSuccess(bool argValue){
			success = argValue;
		}
		[DispId(1263)]
		public string GetMessage(){
			return message;
		}
		[DispId(1264)]
		public bool GetSuccess(){
			return success;
		}
		[DispId(1265)]
		public void SetError(String argMessage){
			// Unlike a single record's SetError, this leaves success and message untouched.
			error = argMessage;	
		}
		[DispId(5705)]
		public void SetFaultCode(string argValue){
			faultCode = argValue;
		}
		[DispId(5706)]
		public string GetFaultCode(){
			return faultCode;
		}
		[DispId(1243)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object Internal_Replicate(){
			lock (lockObject)
			{
				// The clone gets its own container and lock, holding the records present at the time
				// of the call, so later additions or removals through either object stay separate.
				EDM_RecordResultList clone = (EDM_RecordResultList)this.MemberwiseClone();
				clone.container = new List<IEDM_RecordResult>(container);
				clone.lockObject = new object();
				return clone;
			}
		}
		[DispId(1244)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(Object argObject){
            Logger.Debug("Not implemented DXPIEDMObjectSDKCopyToDispId");
		}
        #endregion
        protected override bool SupportsServiceImpl(string argServiceName){
			return base.SupportsServiceImpl(argServiceName) || argServiceName == nameof(EDM_RecordResultList);
		}
	}
}
