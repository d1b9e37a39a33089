/*
 * Holds one named parameter together with record metadata: creation and last-modification dates,
 * user names and GUIDs, plus the parameter's own GUID and HRID. Every field is exposed to
 * automation clients through getter and setter pairs. Only the name and value come in through the
 * constructor, and everything else is set afterwards through the setters. Internal_Replicate and
 * CopyTo work as a pair: the replica is created from name and value, then CopyTo pushes all
 * thirteen fields through the target's setters, so the copy ends up equal field for field.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class EDM_Parameter : SupportService, IEDM_Parameter
    {
        //
        // IEDM_Record
        //

        private double lastModifiedDate;

        private string lastModifiedByName;

        private string lastModifiedByGuid;

        private double createdDate;

        private string createdByName;

        private string createdByGuid;

        /// <summary>
        /// Record identity fields, stored exactly as passed to SetGUID and SetHRID, with no format
        /// check.
        /// </summary>
        private string guid;

        private string hrid;

        //
        // IEDM_Parameter
        //

        private string parameterName = string.Empty;

        /// <summary>
        /// The constructor always overwrites these initial values, so a null passed in as
        /// paramValue stays null rather than becoming empty.
        /// </summary>
        private string parameterValue = string.Empty;

        /// <summary>
        /// NaN marks "no numeric value". It is never derived from parameterValue, so it changes
        /// only through SetParameterRealValue or CopyTo.
        /// </summary>
        private double parameterRealValue = double.NaN;

        /// <summary>
        /// Default type identifier. The constructor assigns the same string again, and
        /// SetParameterType or CopyTo can replace it.
        /// </summary>
        private string parameterType = "4884412E-AAD1-4E69-922A-23C1C75250B1";

        private bool isSystemParameter;

        public EDM_Parameter(string paramName, string paramValue)
        {
            parameterName = paramName;
            parameterValue = paramValue;
            parameterType = "4884412E-AAD1-4E69-922A-23C1C75250B1";
            // New instances always start as non-system parameters.
            isSystemParameter = false;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "EDM_Parameter";
        }

        #region "IEDM_Parameter"

        [DispId(1243)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_Replicate()
        {
            // The name and value passed here are written a second time by CopyTo, which also
            // carries over the metadata, real value, type and system flag.
            EDM_Parameter eDM_Parameter = new EDM_Parameter(parameterName, parameterValue);
            CopyTo(eDM_Parameter);
            return eDM_Parameter;
        }

        [DispId(1244)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(object argObject)
        {
            // The pattern test is false for null and for any object not implementing
            // IEDM_Parameter; in that case nothing is copied and no error is raised. Going through
            // the interface setters rather than fields lets the target be any IEDM_Parameter
            // implementation.
            if (argObject is IEDM_Parameter iEDM_Parameter)
            {
                iEDM_Parameter.SetLastModifiedDate(lastModifiedDate);
                iEDM_Parameter.SetLastModifiedByName(lastModifiedByName);
                iEDM_Parameter.SetLastModifiedByGUID(lastModifiedByGuid);
                iEDM_Parameter.SetCreatedDate(createdDate);
                iEDM_Parameter.SetCreatedByName(createdByName);
                iEDM_Parameter.SetCreatedByGUID(createdByGuid);
                iEDM_Parameter.SetGUID(guid);
                iEDM_Parameter.SetHRID(hrid);
                iEDM_Parameter.SetParameterName(parameterName);
                iEDM_Parameter.SetParameterValue(parameterValue);
                iEDM_Parameter.SetParameterRealValue(parameterRealValue);
                iEDM_Parameter.SetParameterType(parameterType);
                iEDM_Parameter.SetIsSystemParameter(isSystemParameter);
            }
        }
        #endregion "IEDM_Parameter"

        #region "IEDM_Record"

        [DispId(1245)]
        public void SetLastModifiedDate(double argValue)
        {
            lastModifiedDate = argValue;
        }

        [DispId(1246)]
        public void SetLastModifiedByName(string argValue)
        {
            lastModifiedByName = argValue;
        }

        [DispId(1247)]
        public void SetLastModifiedByGUID(string argValue)
        {
            lastModifiedByGuid = argValue;
        }

        [DispId(1248)]
        public void SetCreatedDate(double argValue)
        {
            createdDate = argValue;
        }

        [DispId(1249)]
        public void SetCreatedByName(string argValue)
        {
            createdByName = argValue;
        }

        [DispId(1250)]
        public void SetCreatedByGUID(string argValue)
        {
            createdByGuid = argValue;
        }

        [DispId(1251)]
        public void SetGUID(string argValue)
        {
            guid = argValue;
        }

        [DispId(1252)]
        public void SetHRID(string argValue)
        {
            hrid = argValue;
        }

        [DispId(1253)]
        public double GetLastModifiedDate()
        {
            return lastModifiedDate;
        }

        [DispId(1254)]
        public string GetLastModifiedByName()
        {
            return lastModifiedByName;
        }

        [DispId(1255)]
        public string GetLastModifiedByGUID()
        {
            return lastModifiedByGuid;
        }

        [DispId(1256)]
        public double GetCreatedDate()
        {
            return createdDate;
        }

        [DispId(1257)]
        public string GetCreatedByName()
        {
            return createdByName;
        }

        [DispId(1258)]
        public string GetCreatedByGUID()
        {
            return createdByGuid;
        }

        [DispId(1259)]
        public string GetGUID()
        {
            return guid;
        }

        [DispId(1260)]
        public string GetHRID()
        {
            return hrid;
        }
        #endregion "IEDM_Record"

        #region "IEDM_Parameter"

        [DispId(1300)]
        public void SetParameterName(string argValue)
        {
            parameterName = argValue;
        }

        [DispId(1301)]
        public void SetParameterValue(string argValue)
        {
            parameterValue = argValue;
        }

        [DispId(1302)]
        public string GetParameterName()
        {
            return parameterName;
        }

        [DispId(1303)]
        public string GetParameterValue()
        {
            return parameterValue;
        }

        /// <summary>
        /// Independent of the string value: setting one does not update the other.
        /// </summary>
        [DispId(3927)]
        public void SetParameterRealValue(double argValue)
        {
            parameterRealValue = argValue;
        }

        [DispId(3928)]
        public double GetParameterRealValue()
        {
            return parameterRealValue;
        }

        [DispId(3941)]
        public void SetParameterType(string argValue)
        {
            parameterType = argValue;
        }

        [DispId(3942)]
        public string GetParameterType()
        {
            return parameterType;
        }

        [DispId(4878)]
        public void SetIsSystemParameter(bool argValue)
        {
            isSystemParameter = argValue;
        }

        [DispId(4879)]
        public bool GetIsSystemParameter()
        {
            return isSystemParameter;
        }

        #endregion

    }

}
