/*
 * Serves as the base grid data provider for DXP exports. The caller sets a column dictionary
 * (column name to visibility) and a parameter dictionary. A subclass then fills Columns and
 * supplies rows, and DoExport puts a header row built from Columns in front of those rows before
 * passing them to the exporter held in DataProcessor. LoadAndProcessData must be overridden,
 * because the base version throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class EDMS_GridDataProvider : SupportService, IEDMS_GridDataProvider
    {
        /// <summary>
        /// Keys of this dictionary are the column names. The values are whatever the caller stored
        /// as visibility text.
        /// </summary>
        private IEDMS_DictionaryWideString columnsVisibility = new DictionaryWideString();
        /// <summary>
        /// Ordered column names used for the header row in DoExport. Subclasses rebuild it through
        /// the Columns property.
        /// </summary>
        private List<string> columns = new List<string>();
        private IEDMS_DictionaryWideString parameters = new DictionaryWideString();

        protected IEDMS_DictionaryWideString ColumnsVisibility
        {
            get { return columnsVisibility; }
            set { columnsVisibility = value; }
        }

        protected List<string> Columns
        {
            get { return columns; }
        }

        protected IEDMS_DictionaryWideString Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        /// <summary>
        /// The exporter that receives the finished data. DoExport does nothing with the rows while
        /// it is null.
        /// </summary>
        protected IEDMS_GridDataExporter DataProcessor { get; set; }

        [DispId(4524)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetColumns()
        {
            return ColumnsVisibility;
        }

        [DispId(4525)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetColumns(object argValue)
        {
            // An argument that is not a string dictionary leaves ColumnsVisibility null, not
            // unchanged.
            ColumnsVisibility = argValue as IEDMS_DictionaryWideString;
        }

        [DispId(4526)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DoExport(object argDataSource)
        {
            // Inserts the header row at index 0 of the caller's list itself, so the exporter sees
            // headers first and then the data rows. The list passed in is changed. The cursor is
            // reset to Default whether or not any export took place, which ends the wait cursor
            // that LoadAndProcessData sets.
            IEDMS_WideStringsList source = argDataSource as IEDMS_WideStringsList;
            if (source != null && DataProcessor != null)
            {
                ADWideStrings columnsHeader = new ADWideStrings();
                foreach (string Column in columns)
                {
                    columnsHeader.Add(Column);
                }
                source.Insert(0, columnsHeader);
                DataProcessor.ExportData(source);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        [DispId(4527)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool LoadAndProcessData(object argDataProcessor)
        {
            // Throws on every call. Subclasses such as GridViewDataProvider replace it with the
            // real load step.
            throw new Exception("this method must be implemented in inheritors");
        }

        [DispId(4545)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetParameters()
        {
            return parameters;
        }

        [DispId(4546)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParameters(object argValue)
        {
            // As with SetColumns, a value of any other type sets the parameters to null.
            parameters = argValue as IEDMS_DictionaryWideString;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName)
                   || argServiceName == "EDMS_GridDataProvider";
        }
    }
}
