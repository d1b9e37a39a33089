/*
 * Holds the shared constants for the navigation commands, workspace parameter and column names,
 * folder-type and content-type GUID strings, and the lookup, ordering and exclusion tables built
 * from them. Three static helpers at the end read those tables: one turns a content-type GUID into
 * a display name, one turns a display name back into a GUID, and one maps a type GUID to an icon
 * key. The const members are fixed at compile time, while the static readonly lists, arrays and
 * dictionaries are built once when the type is first used, in declaration order. Every GUID lookup
 * goes through a Dictionary with the default ordinal, case-sensitive comparer, so GUIDs must be
 * given in the upper-case, hyphenated text form used here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Constants
{
    /// <summary>
    /// Every const here is copied into each consuming assembly when that assembly is compiled, so
    /// changing a const value takes effect only after callers are rebuilt. The static readonly
    /// members are read at run time instead. Their references are read-only, but the lists and
    /// dictionaries they point to can still be changed, and any change is seen by every caller.
    /// </summary>
    public static class Constants
    {
        #region Clients Constants
        public const string ContentVaultGuid = "B7D15EC3-160A-466F-A46C-7801FE6295A7";

        public const string RootNameBreadcrumb = "Top";

        /// <summary>
        /// Root of all the command strings in the wsdl region below. NavigationPrefix is this text
        /// followed by "Navigate?", and NavigationUrlPrefix is this text followed by
        /// "Navigate_URL?", so editing this value also means editing those copies by hand.
        /// </summary>
        public const string NavigationCommandsPrefix = "DXP://VaultExplorer:";
        #endregion       

        #region Urls

        public const string ComponentManagementUrl = @"https://www.altium.com/documentation/altium-designer/altium-365-workspace-component-management";
        #endregion

        #region Enterprise Service Constants

        /// <summary>
        /// A single comma-separated string, not a list. It has no spaces, so splitting on ','
        /// yields exactly two entries. Their text is identical to CContentTypeGUIDPartChoiceList
        /// and CContentTypeGUIDPcbDocument, and the trailing comment names them in that order. A
        /// change to either of those constants is not picked up here automatically.
        /// </summary>
        public static readonly string CContentTypesExcledeGUIDs = "4CA36109-6D59-4C66-8F48-F874769D26CE,0B644BEE-E60C-11DF-B822-12313F0024A2"; // Part Choice List, PCB Document

        #region Friendly Names
        /// <summary>
        /// Display names for content types. Only some of them appear as values in
        /// CFriendlyNameFromContentType. Names with no entry there, such as the Morfik, web item,
        /// class and text document names, can never be returned by
        /// GetFriendlyNameFromContentTypeGUID.
        /// </summary>
        public const string CContentTypeFriendlyNameComponent = "Component";
        public const string CContentTypeFriendlyNameEmbeddedDesign = "Embedded Design";
        public const string CContentTypeFriendlyNameFpgaDesign = "FPGA Design";
        public const string CContentTypeFriendlyNameOpenBus = "Open Bus Document";
        public const string CContentTypeFriendlyNamePartChoiceList = "Part Choice List";
        public const string CContentTypeFriendlyNamePcbComponent = "Footprint";
        public const string CContentTypeFriendlyNamePcbDesign = "PCB Design";
        public const string CContentTypeFriendlyNamePcbDocument = "PCB Document";
        public const string CContentTypeFriendlyNamePcbBlank = "Blank PCB";
        public const string CContentTypeFriendlyNamePcbAssembly = "Assembled PCB";
        public const string CContentTypeFriendlyNamePcb3DModel = "3D Model";
        public const string CContentTypeFriendlyNameSchematicSheet = "Schematic Sheet";
        public const string CContentTypeFriendlyNameSchematicTempalte = "Schematic Template";
        public const string CContentTypeFriendlyNameSimulationModel = "Simulation Model";
        public const string CContentTypeFriendlyNameSiModel = "SI Model";
        public const string CContentTypeFriendlyNameSymbol = "Symbol";
        public const string CContentTypeFriendlyNameMorfikPackage = "Morfik Package";
        /// <summary>
        /// This verbatim string keeps a trailing space, so any exact comparison against this name
        /// must include that space.
        /// </summary>
        public const string CContentTypeFriendlyNameMorfikWebResource = @"Morfik Web Resource ";
        public const string CContentTypeFriendlyNameMorfikXAppDesign = "Morfik XApp Design";
        public const string CContentTypeFriendlyNameMorfikXAppImage = "Morfik XApp Image";
        public const string CContentTypeFriendlyNameMorfikXAppSet = "Morfik XApp Set";
        public const string CContentTypeFriendlyNameWebItem = "Web Item";
        public const string CContentTypeFriendlyNameDeviceClass = "Device-Class";
        public const string CContentTypeFriendlyNameDataClass = "Data-Class";
        public const string CContentTypeFriendlyNameOutputjob = "Outputjob";
        public const string CContentTypeFriendlyNameRichText = "Text Document";
        public const string CContentTypeFriendlyNameUnknownType = "Unknown Type";
        public const string CContentTypeFriendlyNamePreferences = "Altium Designer Preferences";
        public const string CContentTypeFriendlyName3DModel = "Altium 3D Model";
        public const string CContentTypeFriendlyNameBinaryFile = "Altium Binary File";
        public const string CContentTypeFriendlyNameComponentTemplate = "Component Template";
        public const string CContentTypeFriendlyNameReuseBlock = "Reuse Block";
        public const string CContentTypeFriendlyNameScript = "Altium Script File";
        public const string CContentTypeFriendlyNameBomTemplate = "Altium BOM Template";
        public const string CContentTypeFriendlyNameAltiumLayerstack = "Altium Layerstack";
        public const string CContentTypeFriendlyNameDatasheet = "Altium Datasheet File";
        public const string CContentTypeFriendlyNameDraftsmanDocumentTemplate = "Draftsman Document Template";
        public const string CContentTypeFriendlyNameDraftsmanSheetTemplate = "Draftsman Sheet Template";
        public const string CContentTypeFriendlyNameProjectTemplate = "Project Template";
        public const string CContentTypeFriendlyNameProject = "Project";
        #endregion

        #region  Variables names specified in wsdl

        /// <summary>
        /// Equals NavigationCommandsPrefix + NavigateCommandName + "?". A prefix test against it
        /// matches only the plain Navigate command. It does not match Navigate_URL, because the '?'
        /// must follow "Navigate" directly.
        /// </summary>
        public const string NavigationPrefix = @"DXP://VaultExplorer:Navigate?";
        public const string NavigateCommandName = @"Navigate";
        public const string NavigationPluginFolders = @"Plugin=Folders";
        public const string NavigateFolderGuidDxpCommandFormat = @"DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&FolderGUID={1}";
        public const string NavigateFolderPathDxpCommandFormat = @"DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&FolderPath={1}";
        public const string NavigateRevisionIdDxpCommandFormat = @"DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&RevisionGUID={1}";
        /// <summary>
        /// The query key that NavigateFolderPathDxpCommandFormat writes before its {1} value.
        /// Reading a FolderPath back out of a command depends on this text matching that format
        /// string.
        /// </summary>
        public const string NavigateFolderPathKey = "FolderPath";
        public const string NavigateUrlCommandName = @"Navigate_URL";
        /// <summary>
        /// Equals NavigationCommandsPrefix + NavigateUrlCommandName + "?". NavigationSearchPrefix
        /// extends it with NavigationPluginSearch and a trailing '&amp;', so the next query pair
        /// can be appended directly.
        /// </summary>
        public const string NavigationUrlPrefix = @"DXP://VaultExplorer:Navigate_URL?";
        public const string NavigationPluginSearch = @"Plugin=Search";
        public const string NavigationSearchPrefix = @"DXP://VaultExplorer:Navigate_URL?Plugin=Search&";
        /// <summary>
        /// nameof gives the identifier text, so the value is "NavigatorDisplayPath". Renaming the
        /// field through a refactoring tool also changes the string.
        /// </summary>
        public const string NavigatorDisplayPath = nameof(NavigatorDisplayPath);
        public const string OpenInSystemWebBrowserCommandName = @"OpenInSystemWebBrowser_URL";
        public const string SoftDeleteWithConfirmationCommandName = @"SoftDeleteWithConfirmation";
        public const string SoftDeleteProjectWithConfirmationURLCommandName = @"SoftDeleteProjectWithConfirmation_URL";
        public const string AddNewModelCommandName = @"AddNewModel";
        public const string DownloadUrlCommandName = @"Download_URL";
        public const string RestoreProjectCommandName = @"RestoreProjectCommand";
        #endregion

        #region Texts

        public const string CNoResultFound = "No results found";

        #endregion

        public const string ServerModuleName = "VaultExplorer";
        public const string HelpServerName = "VaultExplorer";

        #region Important Vault Config Code General Constants
      
        /// <summary>
        /// Two page sizes for searches. The "unlimited" size is still a fixed count of 2500, and
        /// the default is 150.
        /// </summary>
        public const int SearchPageSizeUnlimited = 2500;
        public const int DefaultSearchPageSize = 150;
        public const int CWidthColIcon = 23;

        #region Parameter Names Known In Workspace
        /// <summary>
        /// Built once at type initialization from the const below, so it holds the single entry
        /// "LIFECYCLE". It can refer to a const declared later because consts are resolved at
        /// compile time. The List itself is shared and can still be changed by callers.
        /// </summary>
        public static readonly List<string> CColumnNamesPredefined = new() { CVaultParameterLifeCycle.ToUpper() };
        public const string PrivateParameterPrefix = "__PRIVATE__";
        public const string CVaultParameterId = "Id";
        public const string CVaultParameterCat  = "Cat";
        public const string CVaultParameterHrid = "HRID";
        public const string CVaultParameterItemGuid = "ItemGUID";
        public const string CVaultParameterItemHrid = "ItemHRID";
        public const string CVaultParameterLifeCycle = "LifeCycle";
        public const string CVaultParameterReleaseDate = "ReleaseDate";
        public const string CVaultParameterReleaseDateNum = "ReleaseDateNum";
        public const string CVaultParameterCreatedBy = "CreatedBy";
        public const string CVaultParameterModifiedBy = "ModifiedBy";
        public const string CVaultParameterFolderFullPath = "FolderFullPath";
        public const string CVaultParameterLifeCycleStateGuid = "LifeCycleStateGUID";
        public const string CVaultParameterText = "Text";
        public const string CVaultParameterContentType = "ContentType";
        public const string CVaultParameterAncestorRevisionGuid = "AncestorRevisionGUID";
        public const string CVaultParameterItemAncestorRevisionGuid = "AncestorItemRevisionGUID";
        public const string CVaultParameterSourceVaultGuid = "SourceVaultGUID";
        public const string CVaultParameterSourceGuid = "SourceGUID";
        public const string CVaultParameterItemDescription = "ItemDescription";
        public const string CVaultParameterContentTypeGuid = "ContentTypeGUID";
        public const string CVaultParameterRevisionID = "RevisionId";
        public const string CVaultParameterDescription = "Description";
        public const string CVaultParameterComment = "Comment";
        public const string CVaultParameterFolderGuid = "FolderGUID";
        public const string CVaultParameterFolder = "Folder";
        public const string CVaultParameterUpdated = "Updated";
        public const string CVaultParameterReleaseNotes = "ReleaseNote";
        public const string CVaultParameterLatestRevision = "LatestRevision";
        public const string CVaultParameterAccessRights = "AccessRights";
        public const string CVaultParameterComponentType = "ComponentType";
        public const string CVaultParameterRevisionNamingSchemeGUID = "RevisionNamingSchemeGUID";
        public const string CVaultParameterCreatedByGuid = "CreatedByGUID";
        public const string CVaultParameterUpdatedByGuid = "UpdatedByGUID";
        public const string CVaultParameterDynamicData = "DynamicData";
        public const string CVaultParameterNamingSchemeGuid = "NamingSchemeGuid";
        public const string CVaultParameterCreatedAt = "CreatedAt";
        public const string CVaultParameterRevisionParameterCount = "RP_COUNT";
        public const string CVaultParameterAcl = "ACL";
        public const string CVaultParameterUrl = "Url";
        public const string CVaultParameterAppType= "AppType";
        public const string CVaultParameterLanguage= "Language";
        public const string CVaultParameterSubmitDate = "SubmitDate";
        public const string CVaultParameterAltiumHash = "altium.hash";
        public const string CVaultParameterAvailablePreviewImages = "Available Preview Images";
        public const string CVaultParameterMainFileName = "MainFilename";

        /// <summary>
        /// Seventeen parameter-type GUIDs, in the same order as the constants in the Default
        /// Parameter Types region. The property type is IReadOnlyList, but the object behind it is
        /// a List built once when the type is first used.
        /// </summary>
        public static IReadOnlyList<string> CAvailableParameterTypeGUIDs { get; } = new List<string>
        {
            CParameterTypeGUIDText,
            CParameterTypeGUIDVoltage,
            CParameterTypeGUIDCurrent,
            CParameterTypeGUIDResistance,
            CParameterTypeGUIDConductance,
            CParameterTypeGUIDCapacitance,
            CParameterTypeGUIDCharge,
            CParameterTypeGUIDInductance,
            CParameterTypeGUIDPower,
            CParameterTypeGUIDImpedance,
            CParameterTypeGUIDFrequency,
            CParameterTypeGUIDTemperature,
            CParameterTypeGUIDDecibels,
            CParameterTypeGUIDPercent,
            CParameterTypeGUIDLength,
            CParameterTypeGUIDMass,
            CParameterTypeGUIDTime
        };

        #endregion

        public const string CColIcon = "Icon";
        public const string CColGUID = "GUID";
        public const string CColFolder = "Folder";
        public const string CColReleaseDate = "Release Date";
        /// <summary>
        /// Five parameter names, all consts declared further down. This works only because each
        /// entry is a const. A static readonly field declared after this one would still be null
        /// here, because static readonly fields are assigned in declaration order.
        /// </summary>
        public static readonly List<string> CParamNamesNotTransmittedToCMPLib = new()
        {
            CParts,
            CAttachmentsForAdd,
            CAttachmentsForDelete,
            CTagGuid,
            CRequiredToDate,
        };

        /// <summary>
        /// This column key has the same text as CVaultParameterHrid. Likewise, CColFolder matches
        /// CVaultParameterFolder and CColDescription matches CVaultParameterDescription, so a
        /// column name and a parameter name compare equal wherever these pairs meet.
        /// </summary>
        public const string CColItem = "HRID";
        public const string CColLifecycleState = "State";
        public const string CColDescription = "Description";
        public const string CColComment = "Comment";
        public const string CColNote = "Note";
        public const string CColLifeCycleStateGUID = "LifeCycleStateGUID";
        public const string CColItemGUID = "ItemGUID";
        public const string CColItemDescription = "ItemDescription";
        public const string CColContentTypeGUID = "ContentTypeGUID";
        public const string CColAncestorItemRevisionGUID = "AncestorItemRevisionGUID";
        public const string CColRevisionState = "StateName";
        public const string CChoose = "Choose...";
        public const string CTagGuid = "TagGuid";
        public const string CObjectHrid = "ObjectHrid";
        public const string CTaskStateHrid = "TaskStateHrid";
        public const string CAssigneeName = "AssigneeUserName";
        public const string CManufacturer = "Manufacturer";
        public const string CManufacturerPartNumbers = "ManufacturerPartNumbers";
        public const string CParts = "Parts";
        public const string CComment = "Comment";
        /// <summary>
        /// A GUID kept as upper-case hyphenated text, like the other GUID constants. Matching it
        /// with ordinal comparison needs the same case.
        /// </summary>
        public const string CTagFamilyCmpTypeGuid = "4D9E8D0B-5C9B-43FD-8668-DD6BDD97C109";
        
        public const string CId = "Id";
        public const string CCreatedAt = "CreatedAt";
        public const string CCreatedByName = "CreatedByName";
        public const string CDescription = "Description";
        public const string CAssignee = "Assignee";
        public const string CState = "TaskState";
        public const string CStateId = "TaskStateId";
        public const string CRequiredToDate = "RequiredToDate";
        public const string СSupplier = "Supplier";
        public const string СSupplierPartNumber = "Supplier Part Number";

        public const string CAttachmentsForAdd = "AttachmentsForAdd";
        public const string CAttachmentsForDelete = "AttachmentsForDelete";

        /// <summary>
        /// These values are strings, not numbers, so they must be compared as text. For example,
        /// "-10" does not equal "-10.0" or a number parsed from it.
        /// </summary>
        public const string CPartRequestStateOpened = "-10";
        public const string CPartRequestStateClosed = "-20";
        public const string CValuesSuffix = "_Values";

        // Properties readed from DataSheet files
        public const string CDxpPlatform = "DXP Platform";
        public const string CDxpsdk = "DXP SDK";
        public const string CDxpPlugin = "DXP Plugin";

        #endregion

        #region Public Settings
        /// <summary>
        /// Setting names for the saved view. CViewVaultExplorer holds the view's display name with
        /// a space, unlike ServerModuleName, which has none.
        /// </summary>
        public const string CViewSettingParamColumnCaptions = "ColumnCaptions";
        public const string CViewSettingParamFilter = "Filter";
        public const string CViewSettingParamMainView = "MainView";
        public const string CViewVaultExplorer = "Vault Explorer";

        #endregion

        public const string DynamicSearchSuffix = "D^n@m1c";

        #region Default Values
        /// <summary>
        /// Declared static readonly rather than const, so callers read it at run time. Changing it
        /// does not require rebuilding them.
        /// </summary>
        public static readonly string CDefaultItemNamingSchemeCmpLib = @"CMP-{00000}";
        #endregion    

        #region GUIDs
        #region Default Parameter Types
        /// <summary>
        /// Each of these seventeen GUIDs also appears once in CAvailableParameterTypeGUIDs. A new
        /// parameter type added here is not offered through that list unless it is added there too.
        /// </summary>
        public const string CParameterTypeGUIDText = "4884412E-AAD1-4E69-922A-23C1C75250B1"; 
        
        public const string CParameterTypeGUIDVoltage = "28379228-D94F-4F3B-8038-3FE85C36E292";

        public const string CParameterTypeGUIDCurrent = "BC2897DA-2143-4E76-8318-50A159276C56";

        public const string CParameterTypeGUIDResistance = "B90F0DAE-B695-41F5-BCB0-0DE5F75C9E50";

        public const string CParameterTypeGUIDConductance = "082973D3-88CB-4C6D-8CC2-0F859D1DFF8C";
        
        public const string CParameterTypeGUIDCapacitance = "0629FA77-BB3E-4045-91F0-CC1164D3D0AA";

        public const string CParameterTypeGUIDCharge = "DE23CE7F-95E4-475E-85A6-1F1B632FCE41";
        
        public const string CParameterTypeGUIDInductance = "DDF49AC0-734C-4C3E-82A9-0D5109AF02FB";

        public const string CParameterTypeGUIDPower = "A40E567D-1324-4823-8379-FB7E896E18B9";

        public const string CParameterTypeGUIDImpedance = "E8BEA88F-C77E-4170-AA20-C18311195A8F";

        public const string CParameterTypeGUIDFrequency = "F4CAEC49-EE33-46C9-AF4A-260721F7AA26";
        
        public const string CParameterTypeGUIDTemperature = "AB1C0C5E-0234-4A88-9ADD-184638343C79";

        public const string CParameterTypeGUIDDecibels = "5A9430B6-0CEE-4421-9B4D-C4D85138E548";

        public const string CParameterTypeGUIDPercent = "935791AE-95D8-4D5E-B810-E9B66A56E5A5";
        
        public const string CParameterTypeGUIDLength = "B0C104C5-1A99-4DE5-A539-D5FC817D4B3E";

        public const string CParameterTypeGUIDMass = "53176ED9-426D-47B6-A321-17B6CBE8A274";
        
        public const string CParameterTypeGUIDTime = "9235072D-7541-4D79-BF65-C15ECBB62700";

        #endregion

        #region FolderType GUID
        /// <summary>
        /// Folder-type GUIDs. Only those that appear as keys in CFolderTypesPositionOrder get the
        /// generic folder icon key from GetGenericOrUnknownIconKey. For example,
        /// FolderTypeGUIDSearchFolder and the Morfik, data-class and device-class catalogs are not
        /// keys, so they resolve to UnknownItemType.
        /// </summary>
        public const string FolderTypeGUIDGenericFolder = "28E8A24F-56A4-4384-93B1-BEC0FB2687AD";
        public const string FolderTypeGUIDComponentLibrary = "89B6B381-D64E-456E-BF2A-E08CBB186A84";
        public const string FolderTypeGUIDOutputjobsCatalog = "2543D354-6DAF-4B5C-9FB9-4641B18D5AD9";
        public const string FolderTypeGUIDPartChoiceList = "95E7C9F8-B229-4C31-8E28-17A1541634FC";
        public const string FolderTypeGUIDPCBComponentLibrary = "CA868FAC-E317-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDSchematicSheetsCatalog = "14F7EA81-A709-46CE-A26B-750842B63CF0";
        public const string FolderTypeGUIDSchematicSymbolLibrary = "CA9FB298-E317-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDSchematicTemplatesCatalog = "53BD8448-E207-438A-9662-5EEB050EBDA9";
        public const string FolderTypeGUIDSimulationModelsLibrary = "6F88FE8D-EA44-4A12-AA14-209931C6EBA9";
        public const string FolderTypeGUIDContentCart = "D401A12E-572D-4E10-B9BA-1032379166F1";
        public const string FolderTypeGUIDSharedFolder = "861DF1C7-58E5-4615-802A-9BAEDDA38FAA";
        /// <summary>
        /// Holds the same text as FolderTypeGUIDSharedFolder, so the two cannot be told apart by
        /// value. Only one of them can be a key in a dictionary, which is why
        /// CFolderTypesPositionOrder lists only FolderTypeGUIDSharedFolder; adding this one as well
        /// would throw during type initialization.
        /// </summary>
        public const string FolderTypeGUIDSharedWithMeFolder = "861DF1C7-58E5-4615-802A-9BAEDDA38FAA";
        public const string FolderTypeGUIDLayerStackCatalog = "FE0B1914-B24C-48AD-B1E4-959F05D93254";
        public const string FolderTypeGUID3dLibrary = "84554CF2-0163-42A3-8BDF-8DEB5A952913";
        public const string FolderTypeGUIDBOMTemplateCatalog = "F4AAB530-FDFE-4327-B7CD-2D8532F81E8D";
        public const string FolderTypeGUIDBinaryCatalog = "EF23E378-FE60-467B-B44C-59B0416A2059";
        public const string FolderTypeGUIDScriptCatalog = "6882944C-14E2-4567-9632-CA496E0F46C6";
        public const string FolderTypeGUIDDatasheetCatalog = "3893BDB4-A89C-477A-B5BB-D4D52E424DF1";
        public const string FolderTypeGUIDComponentTemplatesCatalog = "CB449B31-5EA7-460D-BA8D-03E27DE04F84";
        /// <summary>
        /// Despite its prefix, this constant sits among the folder types and is used as a
        /// folder-type key in CFolderTypesPositionOrder, at position 18.
        /// </summary>
        public const string CContentTypeGUIDPreferencesCatalog = "7617B559-57AF-408F-B3CD-C79971E45EFF";
        public const string FolderTypeGUIDDraftsmanCatalog = "AF814A4D-BFB7-4C2E-ABD5-479EF0A03DDC";
        public const string FolderTypeGUIDProjectTemplateCatalog = "F1BC5252-E4AD-481A-81D8-18F3169E9C4A";
        public const string FolderTypeGUIDProjectCatalog = "7676A6A2-E325-4EA2-A627-200B29ED7DB5";
        public const string FolderTypeGUIDProject = "9A7DAAEA-CA99-43D5-B8B4-FCAB074F82AD";
        public const string FolderTypeGUIDDesignReuseBlocksCatalog = "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5";
        public const string FolderTypeGUIDSchematicSnippetsCatalog = "E9895FFE-4383-4C2F-ABB3-48FAAFB9060F";
        public const string FolderTypeGUIDPCBSnippetsCatalog = "0414662A-77E5-4CF0-972C-28ED4B824AB7";
        public const string FolderTypeGUIDHarnessWiringTemplateCatalog = "1617A8B0-BFB2-47D8-883A-A0C88D038587";
        public const string FolderTypeGUIDHarnessLayoutTemplateCatalog = "CAF47F35-65A6-4183-BDB8-9CA6E5B617FF";
        public const string FolderTypeGUIDSearchFolder = "0367E1B8-7585-4509-A987-2018DA65D9CC";
        public const string FolderTypeGUIDDesignTemplatesCatalog = "8967DFCD-4E77-4B76-A5F7-53E2E13AC782";
        public const string FolderTypeGUIDPCB3dModelLibrary = "D303C308-11E5-4715-99D7-63E35EC6FC7C";
        /// <summary>
        /// Unlike the entries above, these two values are plain words rather than GUID text, so
        /// Guid.Parse fails on them. They are not keys in CFolderTypesPositionOrder, so the icon
        /// lookup maps them to UnknownItemType.
        /// </summary>
        public const string FolderTypeGUIDPartRequestsFolder = "PartRequest";
        public const string FolderTypeGUIDApprovalRequests = "ApprovalRequests";
        #region Platform Zones

        /// <summary>
        /// All eight zone GUIDs in this region are listed in CFolderTypesExcludeGUIDs, and all have
        /// positions of 102 or higher in CFolderTypesPositionOrder.
        /// </summary>
        public const string FolderTypeGUIDComponentManagementZone = "CAEF4CC2-E317-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDDesignContentManagementZone = "CAD5ABFA-E317-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDAltiumDesignerPluginZone = "806AFFB6-E60A-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDMorfikPackageZone = "CAD4933C-E60A-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDProductionReleaseZone = "9CE1FFE6-E60A-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDSignalIntegrityModelsLibrary = "7FFB4DB7-A659-417F-9A9A-C891A66ED2E7";
        public const string FolderTypeGUIDWebContentLibrary = "AE646146-E60A-11DF-B822-12313F0024A2";
        public const string FolderTypeGUIDWebApplicationDeploymentZone = "BA0F5FE6-E60A-11DF-B822-12313F0024A2";

        #endregion

        #region Morfik Folder Types

        public const string FolderTypeGUIDMorfikPackageCatalog = "E2EC3E75-CE98-431B-85AF-2E4DC42C44E3";
        public const string FolderTypeGUIDMorfikAppCatalog = "7637F382-9BAE-4107-AA95-95B6A8DEB9E5";
        public const string FolderTypeGUIDMorfikAppSetCatalog = "61F22501-6F00-4E94-BE7A-936BDD7282F2";

        #endregion

        #region Device Data Class Folder Types

        public const string FolderTypeGUIDDataClassCatalog = "2FF40DA4-E308-4479-BA13-F7FC32A2D1A6";
        public const string FolderTypeGUIDDataClassZone = "414BADB1-9D87-4BA6-B70B-82EFA567A81F";
        public const string FolderTypeGUIDDeviceClassCatalog = "3F62D9CE-2B7D-4DCD-85FA-78D729F6AA57";
        public const string FolderTypeGUIDDeviceClassZone = "008B5951-1990-488B-8934-F3CFC89B365C";

        #endregion
        public const string FolderTypeGUIDTextDocumentLibrary = "7AE2E591-6AED-418D-9804-B05B05AB15EB";

        #endregion

        #region ContentType GUIDs
        /// <summary>
        /// Content-type GUIDs. The reuse block, snippet and harness template constants here are not
        /// keys in CFriendlyNameFromContentType, so GetFriendlyNameFromContentTypeGUID returns
        /// "Unknown Type" for them.
        /// </summary>
        public const string CContentTypeGUIDComponentTemplate = "D26647D6-2546-4945-852E-CDE06B7E55AD";
        public const string CContentTypeGUIDComponent = "CB3C11C4-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDEmbeddedDesign = "0E95E26E-E60C-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDFpgaDesign = "0DFBF762-E60C-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDOpenBus = "45D1BF85-E20B-487C-A46A-4D105BA3EB0B";
        public const string CContentTypeGUIDPartChoiceList = "4CA36109-6D59-4C66-8F48-F874769D26CE";
        public const string CContentTypeGUIDPcbComponent = "CB09A478-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDPcbDesign = "CB6F2064-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDPcbDocument = "0B644BEE-E60C-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDPcbBlank = "0C520D2A-E60C-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDPcbAssembly = "0D12F8DC-E60C-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDPcb3dModel = "CBBE3E6A-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDSchematicSheet = "CB55DA5A-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDSchematicTemplate = "864DA83E-1A67-4025-B131-2693EB12AAC6";
        public const string CContentTypeGUIDSimulationModel = "CB8A2ED6-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDSymbol = "CB22DA24-E317-11DF-B822-12313F0024A2";
        public const string CContentTypeGUIDOutputjob = "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE";
        public const string CContentTypeGUIDPreferences = "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79";
        public const string CContentTypeGUID3dModel = "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628";
        public const string CContentTypeGUIDBinaryFile = "B953ABBB-897D-493B-96D2-85DABE1896C4";
        public const string CContentTypeGUIDScript = "36B32E15-6A40-4361-A520-530F8F88E4D8";
        public const string CContentTypeGUIDBOMTemplate = "0502BBD3-F70C-4433-9350-5399DA61301F";
        public const string CContentTypeGUIDDatasheet = "E7A7EE4E-DBDC-4997-A540-238752C22516";
        public const string CContentTypeGUIDDraftsmanDocumentTemplate = "AF3131C3-D4E7-446B-9AB4-E602454698AC";
        public const string CContentTypeGUIDDraftsmanSheetTemplate = "BE8AD047-6E27-492B-A6D4-89F83F75E362";
        public const string CContentTypeGUIDProjectTemplate = "FC1A77C8-015E-41BE-8C61-DDB93FE93299";
        public const string CContentTypeGUIDProject = "16C6919C-C9B4-49F1-B756-7133C0A6963D";
        public const string CContentTypeGUIDAltiumLayerstack = "CF332978-0B52-4C68-96D3-C08953FA6EEE";
        public const string CContentTypeGUIDReuseBlock = "E9AD78C4-DF30-4278-A945-7C2E422802EA";
        public const string CContentTypeGUIDSchematicSnippet = "CC117CB3-AF0B-42E0-B518-02199C8E4578";
        public const string CContentTypeGUIDPCBSnippet = "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2";
        public const string CContentTypeGUIDHarnessLayoutTemplate = "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A";
        public const string CContentTypeGUIDHarnessWiringTemplate = "33763347-FD5F-4FB1-9020-5DE59F2B6441";
        #endregion
        #endregion
        /// <summary>
        /// Thirty content-type GUIDs, each mapped to its display name. The collection initializer
        /// calls Add, so a duplicate key throws while the type is being initialized and makes every
        /// member of the class unusable. Every display name in this map is distinct, which is what
        /// lets GetContentTypeGUIDFromDFriendlyName reverse the lookup without ambiguity. The last
        /// two keys are literals with no matching named constant.
        /// </summary>
        public static readonly Dictionary<string, string> CFriendlyNameFromContentType = new()
        {
            {CContentTypeGUIDComponent, CContentTypeFriendlyNameComponent },
            {CContentTypeGUIDFpgaDesign, CContentTypeFriendlyNameFpgaDesign },
            {CContentTypeGUIDOpenBus, CContentTypeFriendlyNameOpenBus },
            {CContentTypeGUIDPartChoiceList, CContentTypeFriendlyNamePartChoiceList },
            {CContentTypeGUIDPcbComponent, CContentTypeFriendlyNamePcbComponent },
            {CContentTypeGUIDEmbeddedDesign, CContentTypeFriendlyNameEmbeddedDesign },
            {CContentTypeGUIDPcbDesign, CContentTypeFriendlyNamePcbDesign },
            {CContentTypeGUIDPcbDocument, CContentTypeFriendlyNamePcbDocument },
            {CContentTypeGUIDPcbBlank, CContentTypeFriendlyNamePcbBlank },
            {CContentTypeGUIDPcbAssembly, CContentTypeFriendlyNamePcbAssembly },
            { CContentTypeGUIDPcb3dModel, CContentTypeFriendlyNamePcb3DModel },
            { CContentTypeGUIDSchematicSheet, CContentTypeFriendlyNameSchematicSheet },
            { CContentTypeGUIDSchematicTemplate, CContentTypeFriendlyNameSchematicTempalte },
            { CContentTypeGUIDSimulationModel, CContentTypeFriendlyNameSimulationModel },
            { CContentTypeGUIDSymbol, CContentTypeFriendlyNameSymbol },
            { CContentTypeGUIDOutputjob, CContentTypeFriendlyNameOutputjob },
            { CContentTypeGUIDPreferences, CContentTypeFriendlyNamePreferences },
            { CContentTypeGUID3dModel, CContentTypeFriendlyName3DModel },
            { CContentTypeGUIDBinaryFile, CContentTypeFriendlyNameBinaryFile },
            { CContentTypeGUIDComponentTemplate, CContentTypeFriendlyNameComponentTemplate },
            { CContentTypeGUIDScript, CContentTypeFriendlyNameScript },
            { CContentTypeGUIDBOMTemplate, CContentTypeFriendlyNameBomTemplate },
            { CContentTypeGUIDAltiumLayerstack, CContentTypeFriendlyNameAltiumLayerstack },
            { CContentTypeGUIDDatasheet, CContentTypeFriendlyNameDatasheet },
            { CContentTypeGUIDDraftsmanDocumentTemplate, CContentTypeFriendlyNameDraftsmanDocumentTemplate },
            { CContentTypeGUIDDraftsmanSheetTemplate, CContentTypeFriendlyNameDraftsmanSheetTemplate },
            { CContentTypeGUIDProjectTemplate, CContentTypeFriendlyNameProjectTemplate },
            { CContentTypeGUIDProject, CContentTypeFriendlyNameProject },
            { "152706E5-21EA-42FD-A924-BE2BA9348771", "Harness Wiring" },
            { "CC812175-A0A1-11ED-9735-02434D045006", "Harness Layout" },

        };
        
        /// <summary>
        /// Folder-type GUID to position number: 1 for the generic folder, 2 to 23 for the library
        /// and catalog types, and 100 to 115 for projects, zones and special folders. Besides
        /// giving positions, the key set is what GetGenericOrUnknownIconKey tests for membership. A
        /// key that is listed twice throws when the type is initialized.
        /// </summary>
        public static readonly Dictionary<string, int> CFolderTypesPositionOrder = new()
        {
            { FolderTypeGUIDGenericFolder, 1 },
            
            { FolderTypeGUIDComponentLibrary, 2 },
            { FolderTypeGUIDPCBComponentLibrary, 3 },
            { FolderTypeGUIDSchematicSymbolLibrary, 4 },
            { FolderTypeGUIDDesignReuseBlocksCatalog, 5 },
            { FolderTypeGUIDSchematicSnippetsCatalog, 6 },
            { FolderTypeGUIDPCBSnippetsCatalog, 7 },
            { FolderTypeGUIDBinaryCatalog, 8 },
            { FolderTypeGUID3dLibrary, 9 },
            { FolderTypeGUIDSimulationModelsLibrary, 10 },
            { FolderTypeGUIDSchematicSheetsCatalog, 11 },
            { FolderTypeGUIDLayerStackCatalog, 12 },
            { FolderTypeGUIDSchematicTemplatesCatalog, 13 },
            { FolderTypeGUIDDesignTemplatesCatalog, 14 },
            { FolderTypeGUIDBOMTemplateCatalog, 15 },
            { FolderTypeGUIDOutputjobsCatalog, 16 },
            { FolderTypeGUIDScriptCatalog, 17 },
            { CContentTypeGUIDPreferencesCatalog, 18 },
            { FolderTypeGUIDProjectCatalog, 19 },
            { FolderTypeGUIDDraftsmanCatalog, 20 },
            { FolderTypeGUIDComponentTemplatesCatalog, 21 },
            { FolderTypeGUIDHarnessWiringTemplateCatalog, 22 },
            { FolderTypeGUIDHarnessLayoutTemplateCatalog, 23 },

            { FolderTypeGUIDProject, 100 },
            { FolderTypeGUIDProjectTemplateCatalog, 101 },
            { FolderTypeGUIDComponentManagementZone, 102 },
            { FolderTypeGUIDDesignContentManagementZone, 103 },
            { FolderTypeGUIDProductionReleaseZone, 104 },
            { FolderTypeGUIDContentCart, 105 },
            { FolderTypeGUIDAltiumDesignerPluginZone, 106 },
            { FolderTypeGUIDPartChoiceList, 107 },
            
            // 108 is unused
            { FolderTypeGUIDPCB3dModelLibrary, 109 },
            { FolderTypeGUIDSharedFolder, 110 },
            { FolderTypeGUIDSignalIntegrityModelsLibrary, 111 },
            { FolderTypeGUIDMorfikPackageZone, 112 },
            { FolderTypeGUIDWebContentLibrary, 113 },
            { FolderTypeGUIDWebApplicationDeploymentZone, 114 },
            { FolderTypeGUIDDatasheetCatalog, 115 }
        };

        /// <summary>
        /// Fourteen folder types, each also a key in CFolderTypesPositionOrder with a position of
        /// 100 or more. FolderTypeGUIDProjectTemplateCatalog, at 101, is the only type in that
        /// range that is not excluded. The array reference is read-only, but its elements can still
        /// be overwritten.
        /// </summary>
        public static readonly string[] CFolderTypesExcludeGUIDs = {
            FolderTypeGUIDProject,
            FolderTypeGUIDContentCart,
            FolderTypeGUIDPartChoiceList,
            FolderTypeGUIDPCB3dModelLibrary,
            FolderTypeGUIDSharedFolder,
            FolderTypeGUIDDatasheetCatalog,
            FolderTypeGUIDSignalIntegrityModelsLibrary,
            FolderTypeGUIDMorfikPackageZone,
            FolderTypeGUIDWebContentLibrary,
            FolderTypeGUIDWebApplicationDeploymentZone,
            FolderTypeGUIDComponentManagementZone,
            FolderTypeGUIDDesignContentManagementZone,
            FolderTypeGUIDProductionReleaseZone,
            FolderTypeGUIDAltiumDesignerPluginZone
        };

        /// <summary>
        /// Holds display names ("Component", "Symbol", "Footprint"), not GUIDs. A content-type GUID
        /// must first go through GetFriendlyNameFromContentTypeGUID before it can be checked
        /// against this list.
        /// </summary>
        public static readonly List<string> ImportLibraryPossibilityForFolders = new()
        {
          CContentTypeFriendlyNameComponent,  
          CContentTypeFriendlyNameSymbol,  
          CContentTypeFriendlyNamePcbComponent  
        };

       
        #region Aspects     
        /// <summary>
        /// Aspect GUIDs, kept in the same upper-case text form as the other GUIDs.
        /// </summary>
        public const string CAspectGuidDataSheet = "858E801A-2335-48B0-A082-A1A8D370C31D";
        public const string CAspectGuidPartChoices = "9FFA4DB2-64E7-4B9B-A269-BF245A25EFAD";
        #endregion

        #region Features       
        /// <summary>
        /// Feature names are plain words rather than GUIDs. Checks against them rely on exact text.
        /// </summary>
        public const string CFeatureSupportDataSheets = "DataSheetsSupport";
        public const string CFeatureSupportInvitation = "InvitationSupport";
        public const string CFeatureSupportWhereUsed = "WhereUsedSupport";
        public const string CFeatureHierarchicalDelete = "HierarchicalDeleteSupport";

        #endregion

        public const string TextUnknown = "[Unknown]";

        /// <summary>
        /// nameof makes the value "UnknownItemType". GetGenericOrUnknownIconKey returns it for any
        /// input that is not a folder-type key.
        /// </summary>
        public const string UnknownItemType = nameof(UnknownItemType);
        public const string ManagedFlowsFeatureName = @"Altium_Vault_Managed_Flows";
        public const string LegacyPartRequestActive = @"TASK.PartRequest.LegacyPartRequestActive";

        public const string RcsTreeSubmitRequest = @"MNEDesignDataSubmitRequestVaultExplorer";
        public const string RcsTreeProjectCloneExternal = @"MNManagedProjectCloneExternal";
        /// <summary>
        /// A single TryGetValue on CFriendlyNameFromContentType, falling back to "Unknown Type"
        /// when the key is absent. For example, CContentTypeGUIDSymbol returns "Symbol", while the
        /// same GUID in lower case misses under the ordinal comparer and returns "Unknown Type". A
        /// null argument makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public static string GetFriendlyNameFromContentTypeGUID(string contentTypeGUID)
        {
            return !CFriendlyNameFromContentType.TryGetValue(contentTypeGUID, out string friendlyName)
                ? CContentTypeFriendlyNameUnknownType
                : friendlyName;
        }

        /// <summary>
        /// A linear scan of the map's values with ordinal, case-sensitive Equals. Because the map's
        /// values are distinct, at most one entry can match. Input with no match, including null,
        /// different case or "Unknown Type", returns an empty string. So the result of
        /// GetFriendlyNameFromContentTypeGUID round-trips back to the same GUID only for GUIDs that
        /// are keys of the map.
        /// </summary>
        public static string GetContentTypeGUIDFromDFriendlyName(string friendlyName)
        {
            string guid = string.Empty;

            // The loop stops at the first match with break. Since every value in the map is
            // distinct, scanning the rest could not find a second match.
            foreach (KeyValuePair<string, string> entry in CFriendlyNameFromContentType.Where(entry => entry.Value.Equals(friendlyName)))
            {
                guid = entry.Key;
                break;
            }

            return guid;
        }

        /// <summary>
        /// Returns an icon key, not a value of the input's kind. Any non-blank value that is a key
        /// of CFolderTypesPositionOrder becomes the generic folder GUID. Anything else becomes
        /// "UnknownItemType": null, empty, whitespace, and content type GUIDs that are not folder
        /// keys. The blank check must run first because Dictionary.ContainsKey throws on a null
        /// key.
        /// </summary>
        public static string GetGenericOrUnknownIconKey(string contentTypeGUID)
        {
            // Worked cases: FolderTypeGUIDProject and CContentTypeGUIDPreferencesCatalog are keys,
            // so both return FolderTypeGUIDGenericFolder. CContentTypeGUIDSymbol and "PartRequest"
            // are not keys, so both return UnknownItemType. Folder types added to this file get
            // the generic icon key only once they are also added to CFolderTypesPositionOrder.
            return !string.IsNullOrWhiteSpace(contentTypeGUID) && CFolderTypesPositionOrder.ContainsKey(contentTypeGUID) 
                ? Constants.FolderTypeGUIDGenericFolder : Constants.UnknownItemType;
        }
        #endregion
    }
}
