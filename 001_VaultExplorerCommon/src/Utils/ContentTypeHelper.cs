/*
 * Translates vault folder-type GUIDs and content-type GUIDs into each other and into display
 * names, and decides whether a folder type allows new items. Two static tables back it. The first
 * is an ordered list of folder mappings, searched linearly with the first match winning. The
 * second is a dictionary keyed by content-type GUID that covers many more types. The list feeds
 * ContentTypeGuidByFolderTypeGuid, GetFriendlyContentTypeByFolderTypeGuid, GetFriendlyContentType
 * and IsAddItemSupported, while only GetFriendlyContentTypeExtended reads the dictionary. Every
 * lookup compares GUID strings exactly, case included, and returns an empty string rather than
 * null when nothing matches.
 */
using DXP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Utils
{
    public static class ContentTypeHelper
    {
        /// <summary>
        /// Order matters here, because lookups take the first entry whose GUID matches, so an
        /// earlier entry shadows a later one. Content GUIDs are not unique: the Component content
        /// GUID appears under two folder types, and several different content GUIDs all carry the
        /// name "Template". A lookup by content GUID therefore cannot tell which folder type it
        /// came from. Each CanAddNewItem delegate is run at call time against the vault passed in,
        /// not when this list is built.
        /// </summary>
        private static readonly IList<FolderContentMapping> FolderTypeContentTypeMappings = new List<FolderContentMapping>
        {
            new FolderContentMapping
            {
                FolderTypeGuid = "CA9FB298-E317-11DF-B822-12313F0024A2",
                ContentTypeGuid = "CB22DA24-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Symbol",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "CA868FAC-E317-11DF-B822-12313F0024A2",
                ContentTypeGuid = "CB09A478-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Footprint",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "6F88FE8D-EA44-4A12-AA14-209931C6EBA9",
                ContentTypeGuid = "CB8A2ED6-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Model",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "53BD8448-E207-438A-9662-5EEB050EBDA9",
                ContentTypeGuid = "864DA83E-1A67-4025-B131-2693EB12AAC6",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "14F7EA81-A709-46CE-A26B-750842B63CF0",
                ContentTypeGuid = "CB55DA5A-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Sheet",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "2543D354-6DAF-4B5C-9FB9-4641B18D5AD9",
                ContentTypeGuid = "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE",
                FriendlyContentType = "Outputjob",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "89B6B381-D64E-456E-BF2A-E08CBB186A84",
                ContentTypeGuid = "CB3C11C4-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Component",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "CBD6C510-B4E4-4BEB-8825-A135A0494234",
                ContentTypeGuid = "CB3C11C4-E317-11DF-B822-12313F0024A2",
                FriendlyContentType = "Component",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "FE0B1914-B24C-48AD-B1E4-959F05D93254",
                ContentTypeGuid = "CF332978-0B52-4C68-96D3-C08953FA6EEE",
                FriendlyContentType = "Stackup",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "AF814A4D-BFB7-4C2E-ABD5-479EF0A03DDC",
                ContentTypeGuid = "AF3131C3-D4E7-446B-9AB4-E602454698AC",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "F1BC5252-E4AD-481A-81D8-18F3169E9C4A",
                ContentTypeGuid = "FC1A77C8-015E-41BE-8C61-DDB93FE93299",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "CB449B31-5EA7-460D-BA8D-03E27DE04F84",
                ContentTypeGuid = "D26647D6-2546-4945-852E-CDE06B7E55AD",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "84554CF2-0163-42A3-8BDF-8DEB5A952913",
                ContentTypeGuid = "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628",
                FriendlyContentType = "Altium 3D Model",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5",
                ContentTypeGuid = "E9AD78C4-DF30-4278-A945-7C2E422802EA",
                FriendlyContentType = "Reuse Block",
                CanAddNewItem = vault => EDMS.ReuseBlocksIsAllowed(vault)
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "7676A6A2-E325-4EA2-A627-200B29ED7DB5",
                ContentTypeGuid = "16C6919C-C9B4-49F1-B756-7133C0A6963D",
                FriendlyContentType = "Projects Catalog",
                CanAddNewItem = vault => false
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "1617A8B0-BFB2-47D8-883A-A0C88D038587",
                ContentTypeGuid = "33763347-FD5F-4FB1-9020-5DE59F2B6441",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            },
            new FolderContentMapping
            {
                FolderTypeGuid = "CAF47F35-65A6-4183-BDB8-9CA6E5B617FF",
                ContentTypeGuid = "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A",
                FriendlyContentType = "Template",
                CanAddNewItem = vault => true
            }
        };

        /// <summary>
        /// This wider name table is read only by GetFriendlyContentTypeExtended, and its names can
        /// differ from the folder list for the same GUID. The content GUID the list calls "Sheet"
        /// is "SchematicSheet" here, and the list's "Model" is "SimulationModel", so callers get
        /// different text depending on which lookup they use.
        /// </summary>
        private static readonly Dictionary<string, string> ContentTypeFriendlyNameMappings = new Dictionary<string, string>
        {
            { "CB3C11C4-E317-11DF-B822-12313F0024A2", "Component" },
            { "0E95E26E-E60C-11DF-B822-12313F0024A2", "Embedded Design" },
            { "0DFBF762-E60C-11DF-B822-12313F0024A2", "FPGA Design" },
            { "45D1BF85-E20B-487C-A46A-4D105BA3EB0B", "Open Bus" },
            { "4CA36109-6D59-4C66-8F48-F874769D26CE", "Part Choice List" },
            { "CB09A478-E317-11DF-B822-12313F0024A2", "Footprint" },
            { "CB6F2064-E317-11DF-B822-12313F0024A2", "Pcb Design" },
            { "0B644BEE-E60C-11DF-B822-12313F0024A2", "PcbDocument" },
            { "0C520D2A-E60C-11DF-B822-12313F0024A2", "PcbBlank" },
            { "0D12F8DC-E60C-11DF-B822-12313F0024A2", "PcbAssembly" },
            { "CBBE3E6A-E317-11DF-B822-12313F0024A2", "Pcb3dModel" },
            { "CB55DA5A-E317-11DF-B822-12313F0024A2", "SchematicSheet" },
            { "864DA83E-1A67-4025-B131-2693EB12AAC6", "SchematicTemplate" },
            { "CB8A2ED6-E317-11DF-B822-12313F0024A2", "SimulationModel" },
            { "CBA51F0C-E317-11DF-B822-12313F0024A2", "SiModel" },
            { "CB22DA24-E317-11DF-B822-12313F0024A2", "Symbol" },
            { "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE", "Outputjob" },
            { "9D84AC36-08E8-4843-B7B4-6310C7EBF89D", "Morfik Package" },
            { "D3B40692-9050-40D3-9ACB-2CE57FC33AA7", "Morfik Web Resource" },
            { "CB4092B0-430C-42D1-8AE7-6544B8CFF64F", "Morfik X App Design" },
            { "ED564C8E-9A8C-4858-9444-5227B9710136", "Morfik X App Image" },
            { "5376AD9C-CB10-4527-8C96-5BE5A4AABA86", "Morfik X App Set" },
            { "4E66C702-9C20-4E17-AB2F-52AEE0CA561A", "Web Item" },
            { "BB0D7CB8-985E-46F4-A23E-3532D0FC84D6", "Dxp Addon" },
            { "22AFAE5D-12E4-405D-961A-3DA3FF583CE5", "Data Class" },
            { "8E7A549E-ADFD-4E7C-A840-22A95816A5CC", "Device Class" },
            { "46B561A4-9160-458C-8F45-248EF2B37C65", "Rich Text" },
            { "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79", "Preferences" },
            { "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", "3D Model" },
            { "D26647D6-2546-4945-852E-CDE06B7E55AD", "Component Template" },
            { "CF332978-0B52-4C68-96D3-C08953FA6EEE", "Stackup" },
            { "0502BBD3-F70C-4433-9350-5399DA61301F", "Bom Template" },
            { "36B32E15-6A40-4361-A520-530F8F88E4D8", "Script" },
            { "16C6919C-C9B4-49F1-B756-7133C0A6963D", "Project" },
            { "FC1A77C8-015E-41BE-8C61-DDB93FE93299", "Project Template" },
            { "E7A7EE4E-DBDC-4997-A540-238752C22516", "Data Sheet" },
            { "AF3131C3-D4E7-446B-9AB4-E602454698AC", "Draftsman Document Template" },
            { "BE8AD047-6E27-492B-A6D4-89F83F75E362", "Draftsman Sheet Template" },
            { "5DBCBABD-C8B7-4158-850A-F7E10F815E3C", "Project Review Package" },
            { "19E39963-FD10-4768-ACBD-9D56DCD17ECC", "PLM Instance" },
            { "563CF1D7-BC13-4252-B278-28F6135636BC", "PLM Publish Template" },
            { "E9AD78C4-DF30-4278-A945-7C2E422802EA", "Reuse Block" },
            { "B953ABBB-897D-493B-96D2-85DABE1896C4", "Binary File" },
            { "1AFDCE34-5370-42BD-9B0A-E6CBD4991FC7", "Dxp Platform" },
            { "96F318B3-A31E-4A3C-B4B6-B4CCD3715E03", "Dxp Sdk" },
            { "AD75DD65-069C-47F2-9848-971879EFD47E", "Dxp Plugin" },
            { "1300F335-F648-49AB-A7E4-299CDABE6B98", "BMS Auto Generated Components" },
            { "152706E5-21EA-42FD-A924-BE2BA9348771", "Harness Wiring" },
            { "CC812175-A0A1-11ED-9735-02434D045006", "Harness Layout" },
            { "33763347-FD5F-4FB1-9020-5DE59F2B6441", "Harness Wiring Template" },
            { "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A", "Harness Layout Template" }
        };

        /// <summary>
        /// Same value as the FolderTypeGuid of the second Component entry in the mapping list, so
        /// passing this constant to the folder-based lookups yields the Component content GUID and
        /// name.
        /// </summary>
        public const string FolderGUIDSearchResults = "CBD6C510-B4E4-4BEB-8825-A135A0494234";

        /// <summary>
        /// Linear scan of the mapping list by folder type. A null or unknown GUID matches nothing,
        /// because string.Equals with null is false, and the method returns an empty string. The
        /// comparison is ordinal and case-sensitive, so a lower-case form of a listed GUID also
        /// returns empty.
        /// </summary>
        public static string ContentTypeGuidByFolderTypeGuid(string folderTypeGuid)
        {
            var mapping = FolderTypeContentTypeMappings.FirstOrDefault(m => m.FolderTypeGuid.Equals(folderTypeGuid));
            return mapping == null ? string.Empty : mapping.ContentTypeGuid;
        }

        /// <summary>
        /// Same scan as ContentTypeGuidByFolderTypeGuid but returns the display name; either of the
        /// two Component folder-type GUIDs yields "Component".
        /// </summary>
        public static string GetFriendlyContentTypeByFolderTypeGuid(string folderTypeGuid)
        {
            var mapping = FolderTypeContentTypeMappings.FirstOrDefault(m => m.FolderTypeGuid.Equals(folderTypeGuid));
            return mapping == null ? string.Empty : mapping.FriendlyContentType;
        }

        /// <summary>
        /// Searches by content GUID instead, and for a GUID listed under several folder types the
        /// first entry decides the name. A GUID that exists only in the dictionary, such as the one
        /// named "Pcb Design" there, returns empty here.
        /// </summary>
        public static string GetFriendlyContentType(string contentTypeGuid)
        {
            var mapping = FolderTypeContentTypeMappings.FirstOrDefault(m => m.ContentTypeGuid.Equals(contentTypeGuid));
            return mapping == null ? string.Empty : mapping.FriendlyContentType;
        }

        /// <summary>
        /// Single lookup with the dictionary's default string comparer, so it is case-sensitive
        /// like the list scans. A null key makes Dictionary.TryGetValue throw ArgumentNullException
        /// instead of returning empty.
        /// </summary>
        public static string GetFriendlyContentTypeExtended(string contentTypeGuid)
        {
            return ContentTypeFriendlyNameMappings.TryGetValue(contentTypeGuid, out var mapping) ? mapping : string.Empty;
        }

        /// <summary>
        /// True when any entry for this folder type allows adding. The &amp;&amp; short-circuits,
        /// so only the delegates of matching entries run, and each gets the vault as given. An
        /// unknown folder type gives false, and the Projects Catalog folder type always gives
        /// false. The Reuse Block folder type defers to EDMS.ReuseBlocksIsAllowed.
        /// </summary>
        public static bool IsAddItemSupported(IEDMS_Vault vault, string folderTypeGuid)
            => FolderTypeContentTypeMappings.Any(m => m.FolderTypeGuid.Equals(folderTypeGuid) && m.CanAddNewItem.Invoke(vault));

        /// <summary>
        /// One row of the folder list: a folder-type GUID, the content GUID and display name it
        /// maps to, and a per-vault predicate for whether new items may be added there.
        /// </summary>
        private class FolderContentMapping
        {
            public string FolderTypeGuid { get; set; }
            public string ContentTypeGuid { get; set; }
            public string FriendlyContentType { get; set; }
            public Func<IEDMS_Vault, bool> CanAddNewItem { get; set; }
        }
    }
}
