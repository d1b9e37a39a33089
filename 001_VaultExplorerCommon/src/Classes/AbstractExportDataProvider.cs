/*
 * Turns a list of items into rows for export. A subclass calls ProcessData with its items, which
 * wraps them in an on-demand list and hands it to the handler stored by Initialize.
 * DataSourceItemToWideStrings builds each row when it is requested: row 0 holds the column names
 * saved by LoadData, and each later row holds one item's values, fetched per column through
 * GetOptionValueByName. Initialize and LoadData must both run before any rows are requested.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DXP;
using VaultExplorer.Common.Entities;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Classes
{
    public abstract class AbstractExportDataProvider<T>
    {
        public delegate IWideStrings GetWideStringsFromSourceItem(object sourceItem);

        private EventHandler<DataSourceEventArgs> eventHandlerProcessData;

        private IList<string> columns;

        public virtual void Initialize(EventHandler<DataSourceEventArgs> argEventHandlerProcessData)
        {
            eventHandlerProcessData = argEventHandlerProcessData;
        }

        public virtual Task LoadData(IList<string> argColumns)
        {
            columns = argColumns;
            return Task.FromResult(true);
        }

       

        protected void ProcessData(IList<T> source)
        {
            EDMS_WideStringsListOnDemand wideStringsList =
                new EDMS_WideStringsListOnDemand(source.Count + 1, source, DataSourceItemToWideStrings);
            DataSourceEventArgs args = new DataSourceEventArgs { DataSource = wideStringsList };
            // The handler is called without a null check, so Initialize must have been called
            // first.
            eventHandlerProcessData(this, args);
        }

        #region some helpers
         
        protected abstract string GetOptionValueByName(T item, string fieldName);



        private void AddFieldValueToRow(IWideStrings row, string fieldName, string fieldValue)
        {
            if (!string.IsNullOrEmpty(fieldName))
            {
                row.Add(fieldValue ?? string.Empty);
            }
        }

        private IWideStrings DataSourceItemToWideStrings(object source, int index)
        {
            ADWideStrings row = new ADWideStrings();
            if (source == null)
            {
                return row;
            }

            // Index 0 is the header row. It skips the same null or empty column names as the data
            // rows, so header and values stay aligned.
            if (index <= 0)
            {
                foreach (string fieldName in columns)
                {
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        row.Add(fieldName);
                    }
                }
                return row;
            }

            // source is the list handed to ProcessData, and columns come from LoadData, which
            // must run before rows are requested.
            IList<T> items = source as IList<T>;
            T item = items[index - 1];
            foreach (string fieldName in columns)
            {
                if (!string.IsNullOrEmpty(fieldName))
                {
                    string fieldValue = GetOptionValueByName(item, fieldName);
                    // A null value becomes an empty cell, so every row keeps exactly one cell for
                    // each non-empty column name.
                    row.Add(fieldValue ?? string.Empty);
                }
            }
            return row;
        }
        #endregion

    }
}
