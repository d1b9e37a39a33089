/*
 * Tests how GridViewDataProvider passes plug-in rows to the host's grid exporter.
 * LoadAndProcessData raises OnGetData with the grid's columns and a processData callback. A
 * subscriber can either let an AbstractExportDataProvider build rows from those columns or hand
 * lists of strings to the callback itself. The Exporter flattens each list it receives into
 * comma-joined rows.
 */
using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ExportTests
    {
        /// <summary>The host's exporter: reads every row it is given, as comma-joined text.</summary>
        private sealed class Exporter : IEDMS_GridDataExporter
        {
            public readonly List<string> Rows = new List<string>();
            public void ExportData(object argDataSource)
            {
                var rows = (IEDMS_WideStringsList)argDataSource;
                for (int i = 0; i < rows.GetCount(); i++)
                {
                    var row = rows.GetWideStrings(i);
                    // Each row's strings are read by index and joined with commas, so an empty
                    // cell shows as nothing between two commas.
                    Rows.Add(string.Join(",", Enumerable.Range(0, row.GetCount()).Select(row.GetItem)));
                }
            }
        }

        private sealed class RevisionRows : AbstractExportDataProvider<Revision>
        {
            /// <summary>
            /// Any column other than HRID and Comment gives null, which exports as an empty cell,
            /// as the Owner column shows below.
            /// </summary>
            protected override string GetOptionValueByName(Revision item, string fieldName) =>
                fieldName == "HRID" ? item.HRID : fieldName == "Comment" ? item.Comment : null;

            public void Export(IList<Revision> rows) => ProcessData(rows);
        }

        /// <summary>The columns the host's grid shows (name -> visibility).</summary>
        private static DictionaryWideString Columns(params string[] names)
        {
            var columns = new DictionaryWideString();
            foreach (var name in names) columns.Internal_NewPair(name, "1", out _);
            return columns;
        }

        [Fact]
        public void PlugInRowsReachTheHostsExporterUnderAHeader()
        {
            var host = new TestHost();
            var second = host.Vault.AddRevision(host.Resistor, "2", comment: "tolerance 1%");
            var rows = new RevisionRows();
            var provider = new GridViewDataProvider();
            provider.OnGetData += (columns, processData) =>
            {
                // The rows provider is given the callback and the columns before the rows are sent
                // through it.
                rows.Initialize(processData);
                rows.LoadData(columns);
                rows.Export(new List<Revision> { host.ResistorRevision, second });
            };
            var exporter = new Exporter();

            // The column with an empty name does not reach the header, which keeps HRID, Comment
            // and Owner.
            provider.SetColumns(Columns("HRID", "", "Comment", "Owner"));
            Assert.True(provider.LoadAndProcessData(exporter));

            // The first revision has no comment, so its Comment cell is empty; Owner is empty in
            // both rows.
            Assert.Equal(new[] { "HRID,Comment,Owner", "CMP-0001-1,,", "CMP-0001-2,tolerance 1%," }, exporter.Rows);
        }

        [Fact]
        public void RowsWithoutHeaderGetTheHostsColumnsAndNoSubscriberExportsNothing()
        {
            var exporter = new Exporter();
            var provider = new GridViewDataProvider();
            provider.SetColumns(Columns("HRID"));
            // With no subscriber, nothing is exported and LoadAndProcessData returns false.
            Assert.False(provider.LoadAndProcessData(exporter));

            provider.OnGetData += (columns, processData) =>
            {
                var row = new ADWideStrings();
                row.Add("CMP-0001");
                var list = new EDMS_WideStringsList();
                list.Add(row);
                // Rows sent straight to the callback get the grid's columns as their header; the
                // second, empty list adds neither a header nor rows.
                processData(null, new EventArguments.DataSourceEventArgs { DataSource = list });
                processData(null, new EventArguments.DataSourceEventArgs { DataSource = new EDMS_WideStringsList() });
            };
            Assert.True(provider.LoadAndProcessData(exporter));

            Assert.Equal(new[] { "HRID", "CMP-0001" }, exporter.Rows);
        }
    }
}
