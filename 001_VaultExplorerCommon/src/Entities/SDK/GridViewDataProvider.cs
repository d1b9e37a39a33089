/*
 * Specializes the grid data provider so that data is pulled from an event subscriber.
 * LoadAndProcessData rebuilds Columns from the keys of ColumnsVisibility, then raises OnGetData
 * with those columns and a callback. When the subscriber calls back with rows, OnProcessData
 * exports them through DoExport.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class GridViewDataProvider : EDMS_GridDataProvider
    {
        #region Event Declaration

        /// <summary>
        /// The subscriber receives the column list and OnProcessData. It is expected to invoke that
        /// callback with the data source once the rows are ready.
        /// </summary>
        public event DataSourceEventHandler OnGetData;

        #endregion

        #region Event Handlers

        private void OnProcessData(object sender, DataSourceEventArgs args)
        {
            // Null arguments or an empty data source end the process without an export, so
            // DoExport is not reached and the wait cursor is not reset here.
            if (args == null || args.DataSource == null || args.DataSource.GetCount() == 0)
                return;

            DoExport(args.DataSource);
        }

        #endregion

        [DispId(4527)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool LoadAndProcessData(object argDataProcessor)
        {
            // Without a subscriber the method returns false before touching the cursor or the
            // columns.
            DataProcessor = argDataProcessor as IEDMS_GridDataExporter;
            if (OnGetData == null)
                return false;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Every key becomes a column, whatever visibility value it carries. For example, keys
            // "Name" and "Size" give columns in that order.
            Columns.Clear();
            for (int i = 0; i < ColumnsVisibility.GetCount(); i++)
            {
                Columns.Add(ColumnsVisibility.GetPair(i).GetKey());
            }

            if (OnGetData != null)
                OnGetData(Columns, OnProcessData);

            // Reports success only by whether an exporter was supplied, not by whether the
            // subscriber produced any data.
            return DataProcessor != null;
        }
    }
}
