/*
 * Tests column preferences stored through IUserPreferencesService, using a fresh folder GUID and a
 * private registry subkey for each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using VaultExplorer.Common.Interfaces.Services;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>The grid columns a user chose, saved per folder and filtered by what the user may see.</summary>
    public class ColumnPreferencesTests : IDisposable
    {
        private readonly TestHost host = new TestHost();
        private readonly string folder = Guid.NewGuid().ToString();
        private static IUserPreferencesService Preferences => TestHost.Services.TryResolve<IUserPreferencesService>();

        /// <summary>
        /// A random subkey is appended before anything is written, which keeps each test's values
        /// apart; Dispose deletes that whole tree, and false means no error if nothing was saved.
        /// </summary>
        public ColumnPreferencesTests() => host.Host.SoftwareKey += @"\" + Path.GetRandomFileName();
        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(host.Host.SoftwareKey, false);

        [Fact]
        public void SavedColumnsComeBackWithoutHiddenOrUnlicensedOnes()
        {
            Preferences.SetVisibleColumns(folder, "Columns", new[] { "HRID", "Value,Unit", "ItemGUID", "State", "Description" });

            // Of the five saved names, ItemGUID and State do not come back, while the combined
            // "Value,Unit" entry survives as one name.
            Assert.Equal(new[] { "HRID", "Value,Unit", "Description" }, Preferences.GetVisibleColumns(folder, "Columns", host.Vault));
            var columns = new Dictionary<string, bool> { ["HRID"] = false, ["Comment"] = true, ["State"] = true };
            Assert.True(Preferences.UpdateColumnsVisibility(folder, "Columns", columns, host.Vault));
            // UpdateColumnsVisibility rewrites the caller's dictionary in place from the saved
            // list: HRID becomes visible, and Comment and State become hidden.
            Assert.Equal(new Dictionary<string, bool> { ["HRID"] = true, ["Comment"] = false, ["State"] = false }, columns);
        }

        [Fact]
        public void NothingSavedGivesTheDefaultsOrTheCallersOwn()
        {
            Assert.Equal(new[] { "HRID", "Comment", "Description", "Name", "Item ID" }, Preferences.GetVisibleColumns(folder, "Columns", host.Vault));
            // When the caller gives its own list, LifeCycle is dropped from it and the remaining
            // names keep their order.
            Assert.Equal(new[] { "Name", "Size" }, Preferences.GetVisibleColumns(folder, "Columns", host.Vault, new[] { "Name", "LifeCycle", "Size" }));
        }
    }
}
