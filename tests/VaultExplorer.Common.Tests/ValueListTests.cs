/*
 * Exercises the library's collection value types: the pair dictionary, the named interface list,
 * the string-row lists (stored or built on demand), and Remove on string and integer lists. Each
 * test fills a collection, sometimes with an entry of the wrong kind. It then checks that lookups
 * skip that entry or give null for it, rather than failing.
 */
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ValueListTests
    {
        [Fact]
        public void DictionaryLookupsScanThePairsInOrder()
        {
            var dict = new DictionaryWideString();
            dict.Internal_NewPair("Name", "R1", out _);
            // A non-pair entry at index 1. Lookups pass over it, and Internal_GetPair(1) returns
            // null.
            dict.Add(new InterfaceContainer());
            dict.Internal_NewPair("Value", "10k", out var valueIndex);
            // A second "Name" key. TryGetValue is expected to give the first match, R1, because
            // pairs are scanned from the front.
            dict.Internal_NewPair("Name", "R2", out _);

            // The non-short-circuit & makes both lookups run, so both out values are set.
            // TryGetKey searches by value and gives "Value" for "10k".
            Assert.True(dict.TryGetValue("Name", out var name) & dict.TryGetKey("10k", out var key));
            Assert.Equal(new[] { "R1", "Value" }, new[] { name, key });
            // Keys are compared case-sensitively, so "name" finds nothing.
            Assert.False(dict.TryGetValue("name", out _));
            Assert.Null(dict.Internal_GetPair(1));
            Assert.Equal("10k", ((IEDMS_DictionaryWideString)dict).GetPair(valueIndex).GetValue());
        }

        [Fact]
        public void NamedListKeepsOnlyInterfaceContainers()
        {
            var list = new NamedInterfaceList();
            var container = new InterfaceContainer();
            list.Internal_NewPair("Options", container, out _);
            // The pair accepts a string value, but TryGetValue still reports the key as found,
            // with a null value, because only interface containers are returned.
            var pair = (PairNamedInterface)list.Internal_NewPair("Other", "not a container", out var index);

            Assert.True(list.TryGetValue("Options", out var found));
            Assert.Same(container, found);
            Assert.True(list.TryGetValue("Other", out found));
            Assert.Null(found);
            // Replacing the value through the pair changes what the list returns at the same
            // index.
            pair.SetValue(container);
            Assert.Same(container, ((IEDMS_PairNamedInterface)list.Internal_GetPair(index)).GetValue());
        }

        [Fact]
        public void RowListsGiveStringRowsStoredOrBuiltOnDemand()
        {
            var row = new ADWideStrings();
            row.Add("R1");
            var stored = new EDMS_WideStringsList();
            stored.Add(row);
            stored.Add(new IntegersDXP());
            var source = new List<string> { "a", "b" };
            // Count 2 over the source list. Row i is built by the delegate, which upper-cases
            // source[i], so row 1 holds "B".
            var onDemand = new EDMS_WideStringsListOnDemand(2, source, (s, i) =>
            {
                var built = new ADWideStrings();
                built.Add(((List<string>)s)[i].ToUpper());
                return built;
            });
            // A row added directly changes neither the count nor index 0. GetCount stays 2, and
            // Get(0) gives null.
            onDemand.Add(row);

            Assert.Same(row, stored.Internal_GetWideStrings(0));
            Assert.Null(stored.Internal_GetWideStrings(1));
            Assert.Equal(2, onDemand.GetCount());
            Assert.Equal("B", ((IWideStrings)onDemand.Internal_GetWideStrings(1)).GetItem(0));
            Assert.Null(onDemand.Get(0));
        }

        [Fact]
        public void RemoveTakesOnlyTheFirstOccurrence()
        {
            var strings = new ADWideStrings();
            var integers = new IntegersDXP();
            foreach (var v in new[] { 5, 7, 5 })
            {
                strings.Add(v.ToString());
                integers.Add(v);
            }

            // Each Remove returns the index of the first match, here 0 for the first "5" and the
            // first 5, or -1 when nothing matches. Only one occurrence goes, which leaves 7 then
            // 5.
            Assert.Equal(new[] { 0, -1, 0, -1 }, new[] { strings.Remove("5"), strings.Remove("9"), integers.Remove(5), integers.Remove(9) });
            Assert.Equal(new[] { "7", "5" }, new[] { strings.GetItem(0), strings.GetItem(1) });
            Assert.Equal(new[] { 7, 5 }, new[] { integers.GetItem(0), integers.GetItem(1) });
        }
    }
}
