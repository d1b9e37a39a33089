/*
 * Holds fixed image index numbers, one public static readonly int per name, with no methods. Other
 * code picks a picture by one of these numbers. Many names share a number: 15 is given to the
 * schematic sheet and most document-processor entries, and 205 to shared folder, user and group.
 * Only CImageIndexFreeDocumentsProject is defined from another field; every other value is its own
 * literal. Editing one number therefore changes only that name and leaves every look-alike with
 * the same value as it was.
 */
namespace VaultExplorer.Common.Utils;

/// <summary>
/// The fields are static readonly rather than const, so their values are read at run time and
/// cannot serve as switch case labels or attribute arguments. They cannot be reassigned once the
/// static initializer has run.
/// </summary>
public static class Images
{
    /// <summary>
    /// The only negative value here. Every other field lies between 1 and 284, so -1 can never
    /// collide with a real index.
    /// </summary>
    public static readonly int CNoImageIndex = -1;

    public static readonly int CImageIndexProject = 60;
    public static readonly int CImageIndexProjectCompile = 210;
    /// <summary>
    /// CImageFolder is 6, the same number that is given separately to CImageIndexConnectiveList,
    /// CImageIndexErrorList and CImageIndexFolderNoError as plain literals.
    /// </summary>
    public static readonly int CImageFolder = 6;
    public static readonly int CImageOpenDocument = 68;
    public static readonly int CImageCloseDocument = 69;
    public static readonly int CImageNewFromExistingDocument = 70;
    public static readonly int CImageParts = 40;
    public static readonly int CImageGenericParts = 59;
    public static readonly int CImageIndexVhdl = 44;
    public static readonly int CImageIndexWorkspace = 54;
    public static readonly int CImageIndexWorkspace2 = 55;
    public static readonly int CImageIndexPcbLayer = 51;
    public static readonly int CImageIndexEmptySection = 9;
    public static readonly int CImageIndexCamJob = 67;
    public static readonly int CImageIndexPcbLayerSet = 264;
    public static readonly int CImageIndexIteratedPcbLayer = 265;
    public static readonly int CImageIndexPrintoutSet = 266;
    public static readonly int CImageIndexDrillPrintoutSet = 267;
    /// <summary>
    /// Static field initializers run in textual order, so this reads 6 only because CImageFolder is
    /// declared above. If it were declared below this line, this field would get the default 0.
    /// </summary>
    public static readonly int CImageIndexFreeDocumentsProject = CImageFolder;
    /// <summary>
    /// CImageIndexPcbProject and CImageIndexCspcbProject both hold 56, as independent literals.
    /// </summary>
    public static readonly int CImageIndexPcbProject = 56;
    public static readonly int CImageIndexCspcbProject = 56;
    public static readonly int CImageIndexEmbeddedProject = 58;
    public static readonly int CImageSearch = 38;
    public static readonly int CImageSearchSelected = 39;
    public static readonly int CImageIndexPcb = 52;
    public static readonly int CImageIndexSitus = 75;

    public static readonly int CImageIndexPcbVariant = 53;
    public static readonly int CImageIndexPcbConfiguration = 208;

    public static readonly int CImageIndexParameter = 24;
    public static readonly int CImageIndexDocumentList = 26;
    /// <summary>
    /// GenericDocument and TextFile share 62, which CVcsImageNotInVersionControl also uses further
    /// down.
    /// </summary>
    public static readonly int CImageIndexGenericDocument = 62;
    public static readonly int CImageIndexTextFile = 62;
    public static readonly int CImageIndexGenericDocuments = 215;

    public static readonly int CImageIndexSheetSymbolList = 30;
    public static readonly int CImageIndexPartList = 32;
    public static readonly int CImageIndexPinList = 5;
    public static readonly int CImageIndexTextFrameList = 28;
    public static readonly int CImageIndexWave = 25;
    /// <summary>
    /// 3 is shared by Tick and Room. 4 is shared by Cross, Connective, Violation, Modification and
    /// Difference.
    /// </summary>
    public static readonly int CImageIndexTick = 3;
    public static readonly int CImageIndexCross = 4;
    public static readonly int CImageIndexConnective = 4;
    public static readonly int CImageIndexConnectiveList = 6;
    /// <summary>
    /// 115 here matches CImageIndexViewsControlPanels, declared further down.
    /// </summary>
    public static readonly int CImageIndexFlattenedHierarchy = 115;

    public static readonly int CImageIndexCrossSheetGroup = 8;
    public static readonly int CImageIndexNet = 1;
    public static readonly int CImageIndexBus = 21;
    public static readonly int CImageIndexPart = 2;
    public static readonly int CImageIndexDatabasePart = 145;
    public static readonly int CImageIndexComponent = 20;
    public static readonly int CImageIndexPcbFootprint = 253;
    public static readonly int CImageIndexFootprint = 36;
    public static readonly int CImageIndexPcb3D = 106;

    /// <summary>
    /// DeletedFootprint repeats Footprint's 36. CImageIndexPcbFootprint is a separate name with
    /// 253.
    /// </summary>
    public static readonly int CImageIndexDeletedFootprint = 36;
    /// <summary>
    /// 2 is shared by Part, SubPart, ComponentMapping and Rule.
    /// </summary>
    public static readonly int CImageIndexSubPart = 2;
    /// <summary>
    /// 8 is used by Implementation, CrossSheetGroup, ComponentMapManager, VariantManager,
    /// VhdlEntity, DifferenceList and FolderError.
    /// </summary>
    public static readonly int CImageIndexImplementation = 8;
    public static readonly int CImageIndexSheetSymbol = 13;
    public static readonly int CImageIndexOffSheetSheetSymbol = 88;

    public static readonly int CImageIndexTextFrame = 18;
    public static readonly int CImageIndexNote = 136;
    public static readonly int CImageIndexPin = 19;
    public static readonly int CImageIndexPad = 41;
    /// <summary>
    /// HiddenName reuses Pin's 19.
    /// </summary>
    public static readonly int CImageIndexHiddenName = 19;
    public static readonly int CImageIndexNetLabel = 22;
    public static readonly int CImageIndexHyperlink = 260;
    public static readonly int CImageIndexPowerObject = 16;
    public static readonly int CImageIndexPort = 17;
    public static readonly int CImageIndexCrossSheetConnector = 91;
    public static readonly int CImageIndexSheetEntry = 14;

    public static readonly int CImageIndexViolation = 4;
    public static readonly int CImageIndexComponentMapping = 2;
    public static readonly int CImageIndexComponentMapManager = 8;
    public static readonly int CImageIndexVariantManager = 8;
    public static readonly int CImageIndexVhdlEntity = 8;

    public static readonly int CImageIndexModification = 4;
    /// <summary>
    /// ModificationList takes 9, shared with EmptySection and FolderFatal, while DifferenceList
    /// below takes 8.
    /// </summary>
    public static readonly int CImageIndexModificationList = 9;

    public static readonly int CImageIndexDifference = 4;
    public static readonly int CImageIndexDifferenceList = 8;


    /// <summary>
    /// 24 is shared by Parameter, NetParameter and Constraint.
    /// </summary>
    public static readonly int CImageIndexNetParameter = 24;

    /// <summary>
    /// The processor entries use 15, except Cupl (63) and Script (65). SimModel, listed among them,
    /// has 217.
    /// </summary>
    public static readonly int CImageIndexSchematicSheetProcessor = 15;
    public static readonly int CImageIndexSchematicLibraryProcessor = 15;
    public static readonly int CImageIndexEdifDocumentProcessor = 15;
    public static readonly int CImageIndexEdifLibraryProcessor = 15;
    public static readonly int CImageIndexCuplDocumentProcessor = 63;
    public static readonly int CImageIndexSimModel = 217;
    public static readonly int CImageIndexScriptDocumentProcessor = 65;
    public static readonly int CImageIndexVhdlDocumentProcessor = 15;
    public static readonly int CImageIndexVhdlModelLibraryProcessor = 15;
    public static readonly int CImageIndexNetlistFileProcessor = 15;
    public static readonly int CImageIndexBoardProcessor = 15;
    public static readonly int CImageIndexAdvSimDocumentProcessor = 15;
    public static readonly int CImageIndexSpatialAnalyser = 15;

    public static readonly int CImageIndexBusSection = 92;
    public static readonly int CImageIndexBusElement = 34;

    public static readonly int CImageIndexErrorList = 6;
    public static readonly int CImageIndexSpatialLine = 1;

    /// <summary>
    /// ComponentClass, NetClass and DifferentialPair share 7 with FolderWarning.
    /// </summary>
    public static readonly int CImageIndexComponentClass = 7;
    public static readonly int CImageIndexNetClass = 7;
    public static readonly int CImageIndexDifferentialPair = 7;
    public static readonly int CImageIndexRule = 2;
    public static readonly int CImageIndexRoom = 3;

    public static readonly int CImageIndexHarnessConnector = 148;
    public static readonly int CImageIndexHarnessEntry = 149;

    /// <summary>
    /// NoError through Fatal run 6 to 9 here and 71 to 74 for markers. Each Suppressed value stands
    /// apart, at 258 and 259.
    /// </summary>
    public static readonly int CImageIndexFolderNoError = 6;
    public static readonly int CImageIndexFolderWarning = 7;
    public static readonly int CImageIndexFolderError = 8;
    public static readonly int CImageIndexFolderFatal = 9;
    public static readonly int CImageIndexFolderSuppressed = 258;

    public static readonly int CImageIndexMarkerNoError = 71;
    public static readonly int CImageIndexMarkerWarning = 72;
    public static readonly int CImageIndexMarkerError = 73;
    public static readonly int CImageIndexMarkerFatal = 74;
    public static readonly int CImageIndexMarkerSuppressed = 259;

    public static readonly int CImageIndexGeneratedPage = 33;

    /// <summary>
    /// PrintView and Output share 61, and PrinterJob shares 67 with CamJob.
    /// </summary>
    public static readonly int CImageIndexPrintView = 61;
    public static readonly int CImageIndexPrintViewDisabled = 261;
    public static readonly int CImageIndexPrinterJob = 67;
    public static readonly int CImageIndexPrinter = 49;

    public static readonly int CImageIndexOutput = 61;
    public static readonly int CImageIndexOutputJobsCatalog = 262;
    public static readonly int CImageIndexManagedOutputJob = 263;

    /// <summary>
    /// The off-sheet entries from Part to PowerObject run 77 to 84. BusSection (93), CrossSheet
    /// (101) and OffSheetSheetSymbol (88) break that run.
    /// </summary>
    public static readonly int CImageIndexOffSheetPart = 77;
    public static readonly int CImageIndexOffSheetBus = 78;
    public static readonly int CImageIndexOffSheetNet = 79;
    public static readonly int CImageIndexOffsheetPin = 80;
    public static readonly int CImageIndexOffsheetPort = 81;
    public static readonly int CImageIndexOffSheetSheetEntry = 82;
    public static readonly int CImageIndexOffSheetNetLabel = 83;
    public static readonly int CImageIndexOffSheetPowerObject = 84;
    public static readonly int CImageIndexOffSheetBusSection = 93;
    public static readonly int CImageIndexOffSheetCrossSheet = 101;

    public static readonly int CImageIndexDownArrow = 89;
    public static readonly int CImageIndexDownArrowHighlight = 90;
    public static readonly int CImageIndexDatabase = 94;
    public static readonly int CImageIndexTableLink = 96;
    public static readonly int CImageIndexTableLinkSelected = 97;
    public static readonly int CImageIndexRedMinus = 98;
    public static readonly int CImageIndexGreenPlus = 99;
    public static readonly int CImageIndexCompiledIntegratedLibrary = 100;

    public static readonly int CImageIndexBlueTriangle = 102;
    public static readonly int CImageIndexGrayTriangle = 103;
    public static readonly int CImageIndexGrayMinus = 104;
    public static readonly int CImageIndexGrayPlus = 105;

    public static readonly int CImageIndexHardDevice = 107;
    public static readonly int CImageIndexSearchError = 110;

    public static readonly int CImageIndexFindInFiles = 111;
    public static readonly int CImageIndexReplaceInFiles = 112;

    /// <summary>
    /// 114 and 115 are reused by CImageIndexUnifiedLibrary and CImageIndexFlattenedHierarchy.
    /// </summary>
    public static readonly int CImageIndexViewsDocuments = 113;
    public static readonly int CImageIndexViewsPanels = 114;
    public static readonly int CImageIndexViewsControlPanels = 115;

    public static readonly int CImageIndexFadedCross = 116;
    public static readonly int CImageIndexBlueTick = 117;
    public static readonly int CImageIndexConstraint = 24;
    public static readonly int CImageIndexConstraintFile = 119;
    public static readonly int CImageIndexConfiguration = 121;
    public static readonly int CImageIndexHarnessDefinition = 147;

    public static readonly int CImageIndexSheetEntryPortLink = 120;
    /// <summary>
    /// CImageIndexSchematicSheet (15) differs from CImageIndexSchSheet (230). NoErc and
    /// RemoveSchParameter share 23.
    /// </summary>
    public static readonly int CImageIndexSchematicSheet = 15;
    public static readonly int CImageIndexOpenBusDocument = 15;
    public static readonly int CImageIndexNoErc = 23;
    public static readonly int CImageIndexRemoveSchParameter = 23;

    public static readonly int CImageIndexOrangeExclamation = 122;
    public static readonly int CImageIndexConnectedCopperAmber = 123;
    public static readonly int CImageIndexConnectedCopperGreen = 124;
    public static readonly int CImageIndexConnectedCopperRed = 125;
    public static readonly int CImageIndexConnectedCopperYellow = 126;
    public static readonly int CImageIndexPcbArc = 127;
    public static readonly int CImageIndexPcbComp = 128;
    public static readonly int CImageIndexPcbFill = 129;
    public static readonly int CImageIndexPcbFreePrimitives = 130;
    public static readonly int CImageIndexPcbPad = 131;
    public static readonly int CImageIndexPCBRegion = 132;
    public static readonly int CImageIndexPCBPoly = 133;
    public static readonly int CImageIndexPCBTrack = 134;
    public static readonly int CImageIndexPCBVia = 135;
    public static readonly int CImageIndexPCBComponentMask = 137;
    public static readonly int CImageIndexPCBPadMask = 138;
    public static readonly int CImageIndexPCBTrackMask = 139;
    public static readonly int CImageIndexPCBFillMask = 140;
    public static readonly int CImageIndexPCBPolygonMask = 141;
    public static readonly int CImageIndexPCBViaMask = 142;
    public static readonly int CImageIndexPCBArcMask = 143;
    public static readonly int CImageIndexPCBTextMask = 144;
    public static readonly int CImageIndexPCBFloorShadow = 207;

    public static readonly int CImageIndexGreenRecycle = 146;
    public static readonly int CImageIndexOrangeQuestion = 150;
    public static readonly int CImageIndexDeviceSheet = 151;
    public static readonly int CImageIndexDeviceSheetFolder = 152;

    public static readonly int CImageIndexHighLevelCodeEntry = 153;
    /// <summary>
    /// Symbol, Routine and Memory all take 155. Entry has 153, and the 154 between them belongs to
    /// CImageIndexPDF.
    /// </summary>
    public static readonly int CImageIndexHighLevelCodeSymbol = 155;
    public static readonly int CImageIndexHighLevelCodeRoutine = 155;
    public static readonly int CImageIndexHighLevelCodeMemory = 155;

    public static readonly int CImageIndexRelease = 11;
    public static readonly int CImageIndexPDF = 154;
    public static readonly int CImageIndexFiles = 42;
    public static readonly int CImageIndexPublishToWeb = 156;

    public static readonly int CImageIndexMultimedia = 209;
    public static readonly int CImageIndexRevision = 157;
    public static readonly int CImageIndexHistory = 158;
    public static readonly int CImageIndexMorfikConnector = 268;
    public static readonly int CImageIndexMorfikUrl = 269;
    public static readonly int CImageIndexDeployUrl = 270;
    public static readonly int CImageIndexRichText = 271;
    public static readonly int CImageIndexTextDocumentLibrary = 272;
    public static readonly int CImageIndexContentCart = 276;
    /// <summary>
    /// 205 is shared by SharedFolder, User and Group, while CImageIndexGenericSharedFolder has 233.
    /// </summary>
    public static readonly int CImageIndexSharedFolder = 205;

    public static readonly int CImageIndexUnifiedLibrary = 114;
    public static readonly int CImgaeIndexComponentCategory = 118;
    public static readonly int CImageIndexSupplierPart = 182;
    public static readonly int CImageIndexFactory = 183;
    public static readonly int CImageIndexWarehouse = 184;

    public static readonly int CImageIndexCoin = 185;
    public static readonly int CImageIndexCoins = 186;
    /// <summary>
    /// The twelve two-letter entries take 187 to 198 in the order they are declared.
    /// </summary>
    public static readonly int CImageIndexUS = 187;
    public static readonly int CImageIndexAU = 188;
    public static readonly int CImageIndexCH = 189;
    public static readonly int CImageIndexCN = 190;
    public static readonly int CImageIndexDK = 191;
    public static readonly int CImageIndexEU = 192;
    public static readonly int CImageIndexUK = 193;
    public static readonly int CImageIndexHK = 194;
    public static readonly int CImageIndexJP = 195;
    public static readonly int CImageIndexKR = 196;
    public static readonly int CImageIndexSE = 197;
    public static readonly int CImageIndexTW = 198;

    /// <summary>
    /// The four entries from InDesign to EndOfLife run 199 to 202.
    /// </summary>
    public static readonly int CImageIndexInDesign = 199;
    public static readonly int CImageIndexInPrototype = 200;
    public static readonly int CImageIndexProduction = 201;
    public static readonly int CImageIndexEndOfLife = 202;
    public static readonly int CImageIndexFPGAProject = 57;

    public static readonly int CImageIndexHarnessDefinitionProblem = 159;

    public static readonly int CVcsImageNoModification = 160;
    public static readonly int CVcsImageModified = 161;
    public static readonly int CVcsImageOutOfDate = 162;
    /// <summary>
    /// 163 is shared by Conflict, Inconsistent and ModifiedAndLockedBySomeoneElse.
    /// ScheduledForDeletion and Missing share 175.
    /// </summary>
    public static readonly int CVcsImageConflict = 163;
    public static readonly int CVcsImageInconsistent = 163;
    public static readonly int CVcsImageCheckedOutByMe = 164;
    public static readonly int CVcsImageLockedBySomeoneElse = 167;
    public static readonly int CVcsImageLockedByMe = 168;
    public static readonly int CVcsImageModifiedAndLockedByMe = 169;
    public static readonly int CVcsImageModifiedAndLockedBySomeoneElse = 163;
    public static readonly int CVcsImageScheduledForDeletion = 175;
    public static readonly int CVcsImageMissing = 175;
    public static readonly int CVcsImageScheduledForAddition = 176;
    public static readonly int CVcsImageRefreshing = 177;
    public static readonly int CVcsImageNotInVersionControl = 62;
    public static readonly int CVcsImageImport = 211;
    public static readonly int CVcsImageTag = 212;

    public static readonly int CImageIndexOpenFileModified = 178;
    public static readonly int CImageIndexOpenFile = 179;
    public static readonly int CImageIndexSoftwareUpdate = 204;
    public static readonly int CImageIndexUser = 205;
    public static readonly int CImageIndexGroup = 205;
    public static readonly int CImageIndexLabFeature = 206;

    public static readonly int CImageIndexReleasedItem = 213;
    public static readonly int CImageIndexReleasedItemRevision = 214;
    public static readonly int CImageIndexReleaseVault = 216;
    public static readonly int CImageIndexReleaseVaultCategory = 218;
    public static readonly int CImageIndexReleaseVaultFolder = 218;

    public static readonly int CImageIndexPreferences = 10;

    public static readonly int CImageIndexAltiumComponent = 247;
    public static readonly int CImageIndexPcbComponent = 246;
    public static readonly int CImageIndexSymbol = 245;
    public static readonly int CImageIndexSimulationModel = 232;
    public static readonly int CImageIndexSIModel = 242;
    public static readonly int CImageIndexPCBDocument = 228;
    /// <summary>
    /// SchSheet and SchTemplate share 230, just as MorfikXAppImage and MorfikXAppSet share 251
    /// below.
    /// </summary>
    public static readonly int CImageIndexSchSheet = 230;
    public static readonly int CImageIndexSchTemplate = 230;
    public static readonly int CImageIndexOpenBus = 223;
    public static readonly int CImageIndexPartChoiceList = 257;
    public static readonly int CImageIndexMorfikPackage = 248;
    public static readonly int CImageIndexWebResource = 249;
    public static readonly int CImageIndexWebItem = 252;

    public static readonly int CImageIndexPCBDesign = 227;
    public static readonly int CImageIndexFpgaDesign = 222;
    public static readonly int CImageIndexEmbeddedDesign = 221;
    public static readonly int CImageIndexMorfikXAppDesign = 250;
    public static readonly int CImageIndexPCBBlank = 225;
    public static readonly int CImageIndexPCBAssembly = 224;
    public static readonly int CImageIndexMorfikXAppImage = 251;
    public static readonly int CImageIndexMorfikXAppSet = 251;

    public static readonly int CImageIndexUnknownContentType = 273;
    public static readonly int CImageIndexPreferencesContentType = 275;

    public static readonly int CImageIndexSchematicSheetsCatalog = 239;
    public static readonly int CImageIndexDesignTemplatesCatalog = 240;
    public static readonly int CImageIndexSchTemplatesCatalog = 255;
    public static readonly int CImageIndexComponentLibrary = 219;
    public static readonly int CImageIndexPCBComponentLibrary = 226;
    public static readonly int CImageIndexSymbolLibrary = 234;
    public static readonly int CImageIndexSimulationLibrary = 231;
    public static readonly int CImageIndexSignalIntegrityModelsLibrary = 256;
    public static readonly int CImageIndexWebContentLibrary = 235;
    public static readonly int CImageIndexPreferencesCatalog = 274;

    public static readonly int CImageIndexDesignContentZone = 220;
    public static readonly int CImageIndexComponentManagementZone = 238;
    /// <summary>
    /// 241 is shared by PluginZone, DeviceClassZone and DataClassZone.
    /// </summary>
    public static readonly int CImageIndexPluginZone = 241;
    public static readonly int CImageIndexProductionReleaseZone = 229;
    public static readonly int CImageIndexWebApplicationDeploymentZone = 236;
    public static readonly int CImageIndexMorfikPackageZone = 237;
    public static readonly int CImageIndexGenericSharedFolder = 233;
    public static readonly int CImageIndexDeviceClassZone = 241;
    public static readonly int CImageIndexDataClassZone = 241;
    public static readonly int CImageIndexRedCross = 243;
    public static readonly int CImageIndexBlackCross = 244;
    /// <summary>
    /// CImageIndexSearch (254) is a separate name from CImageSearch (38).
    /// </summary>
    public static readonly int CImageIndexSearch = 254;

    public static readonly int CImageIndexLockedItems = 283;
    /// <summary>
    /// 284 is the largest index in this class.
    /// </summary>
    public static readonly int CImageIndexFileLessComponentsCategory = 284;
}
