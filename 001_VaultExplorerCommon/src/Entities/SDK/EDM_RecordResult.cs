/*
 * Holds the outcome of one record operation for COM late-bound callers: a success flag, message,
 * fault code and GUID, each set and read through paired methods. SetError marks failure and stores
 * its text in one call, CopyTo pushes all four values into another record result, and
 * Internal_Replicate returns a shallow copy.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using VaultExplorer.Common.Managers;
using DXP;



namespace VaultExplorer.Common.Entities.SDK{
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class EDM_RecordResult : SupportService, IEDM_RecordResult{
		
		private String message;
		private bool success;
		private String faultCode;
		/// <summary>
		/// Starts empty rather than null, so GetGUID before any SetGUID returns an empty string;
		/// the other fields start null or false.
		/// </summary>
		private string guid = String.Empty;

		[DispId(1266)]
		public void SetGUID(string argValue){
			this.guid = argValue;
		}
		[DispId(1267)]
		public string GetGUID(){
			return this.guid;
		}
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
			success = false;
			message = argMessage;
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
			return this.MemberwiseClone();
		}
		[DispId(1244)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(Object argObject){
			var recordResult = argObject as IEDM_RecordResult;
			// Targets that do not implement IEDM_RecordResult are ignored without error.
			if(recordResult == null)
				return;
			recordResult.SetGUID(this.GetGUID());
			((IEDM_Result)recordResult).SetMessage(this.GetMessage());
			((IEDM_Result)recordResult).SetSuccess(this.GetSuccess());
			((IEDM_Result)recordResult).SetFaultCode(this.GetFaultCode());
		}

		protected override bool SupportsServiceImpl(string argServiceName){
			// Answers true for the base class's services plus this class's own name.
			return base.SupportsServiceImpl(argServiceName) || argServiceName == nameof(EDM_RecordResult);
		}
	}
}
