/*
 * Holds string constants for document kinds, document sub-kinds, project object kinds,
 * configuration names and one file extension, all as public const fields on a static class.
 * Callers compare or pass these strings instead of repeating literals. Because the fields are
 * const, their values are copied into each referencing assembly at build time, so a changed value
 * takes effect in other assemblies only after they are rebuilt. Most names carry a CDocKind
 * prefix, but the value is not always the name's suffix in upper case, so copy the exact string
 * when using one.
 */
namespace VaultExplorer.Common.Constants
{
        public static class Workspace
        {
                /// <summary>
                /// Values keep their own letter case, either mixed (AGUIDesign, AltiumLib, CmpLib,
                /// DataClass) or upper (ASM, BOM). Upper-casing a value before an ordinal
                /// comparison would miss every mixed-case kind, so compare against the stored value
                /// as written.
                /// </summary>
                public const string CDocKindAguiDesign = "AGUIDesign";
                public const string CDocKindAltiumLib = "AltiumLib";
                public const string CDocKindAnnotation = "Annotation";
                public const string CDocKindAsm = "ASM";
                public const string CDocKindBom = "BOM";
                public const string CDocKindC = "C";
                public const string CDocKindCamtastic = "CAMTASTIC";
                public const string CDocKindCkt = "CKT";
                public const string CDocKindCmpLib = "CmpLib";
                /// <summary>
                /// CONSTRAINT and CONSTRAINTS are distinct values that differ by one trailing
                /// letter; a prefix or StartsWith test for CONSTRAINT also matches CONSTRAINTS.
                /// </summary>
                public const string CDocKindConstraint = "CONSTRAINT";
                public const string CDocKindConstraints = "CONSTRAINTS";
                public const string CDocKindCoreProject = "COREPROJECT";
                public const string CDocKindCpp = "CPP";
                public const string CDocKindCsv = "CSV";
                public const string CDocKindCupl = "CUPL";
                public const string CDocKindDatabaseLib = "DATABASELIB";
                public const string CDocKindDatabaseLink = "DATABASELINK";
                public const string CDocKindDataClass = "DataClass";
                public const string CDocKindDefaultPcb = "DefaultPcb";
                public const string CDocKindDefaultPcbLib = "DefaultPcbLib";
                public const string CDocKindDeviceClass = "DeviceClass";
                public const string CDocKindDisassembly = "DISASSEMBLY";
                public const string CDocKindEdif = "EDIF";
                public const string CDocKindEditScript = "EDITSCRIPT";
                /// <summary>
                /// Some values drop part of the constant's name: EditScriptBasUnit holds
                /// EDITSCRIPTBAS and EditScriptTclUnit holds EDITSCRIPTTCL, while the Ds, Js and
                /// Vbs unit kinds end in UNIT. Values therefore can't be built by joining name
                /// parts.
                /// </summary>
                public const string CDocKindEditScriptBasUnit = "EDITSCRIPTBAS";
                /// <summary>
                /// EDITSCRIPTDS is a prefix of EDITSCRIPTDSDATAMODULE, EDITSCRIPTDSFORM and
                /// EDITSCRIPTDSUNIT, and the JS and VBS groups below repeat this pattern. Only an
                /// exact comparison tells these kinds apart; a prefix match on the shorter value
                /// also hits the longer ones.
                /// </summary>
                public const string CDocKindEditScriptDs = "EDITSCRIPTDS";
                public const string CDocKindEditScriptDsDataModule = "EDITSCRIPTDSDATAMODULE";
                public const string CDocKindEditScriptDsForm = "EDITSCRIPTDSFORM";
                public const string CDocKindEditScriptDsUnit = "EDITSCRIPTDSUNIT";
                public const string CDocKindEditScriptInclude = "EDITSCRIPTINCLUDE";
                public const string CDocKindEditScriptInstrument = "EDITSCRIPTINSTRUMENT";
                public const string CDocKindEditScriptJs = "EDITSCRIPTJS";
                public const string CDocKindEditScriptJsDataModule = "EDITSCRIPTJSDATAMODULE";
                public const string CDocKindEditScriptJsForm = "EDITSCRIPTJSFORM";
                public const string CDocKindEditScriptJsUnit = "EDITSCRIPTJSUNIT";
                public const string CDocKindEditScriptTclUnit = "EDITSCRIPTTCL";
                public const string CDocKindEditScriptVbs = "EDITSCRIPTVBS";
                public const string CDocKindEditScriptVbsDataModule = "EDITSCRIPTVBSDATAMODULE";
                public const string CDocKindEditScriptVbsForm = "EDITSCRIPTVBSFORM";
                public const string CDocKindEditScriptVbsUnit = "EDITSCRIPTVBSUNIT";
                public const string CDocKindEmbeddedProject = "EMBEDDEDPROJECT";
                public const string CDocKindEmbeddedStack = "EmbeddedStack";
                public const string CDocKindEpmTest = "EPM_Test";
                public const string CDocKindFavLink = "FAVLINK";
                public const string CDocKindFpgaflow = "FPGAFLOW";
                public const string CDocKindFpgaProject = "FPGAPROJECT";
                public const string CDocKindFpgaWorkspace = "FPGAWORKSPACE";
                public const string CDocKindFreeDocsProject = "FREEDOCSPROJECT";
                public const string CDocKindFsm = "FSM";
                public const string CDocKindH = "H";
                /// <summary>
                /// The value is HARNESS, not the full constant name; SchTemplate below likewise
                /// holds SCHDOT. Look the constant up instead of deriving its string from the name.
                /// </summary>
                public const string CDocKindHarnessDefinition = "HARNESS";
                public const string CDocKindHtml = "HTML";
                public const string CDocKindHtmlHelp = "HTMLHELP";
                public const string CDocKindHwPart = "HWPart";
                /// <summary>
                /// INTEGRATEDLIBRARY and INTLIBRARY are two separate values, so a check against one
                /// of them does not cover the other.
                /// </summary>
                public const string CDocKindIntegratedLibrary = "INTEGRATEDLIBRARY";
                public const string CDocKindIntLibrary = "INTLIBRARY";
                public const string CDocKindLogicAnalyser = "LogicAnalyser";
                public const string CDocKindLogicAnalyserAnalog = "LogicAnalyserAnalog";
                public const string CDocKindMdb = "MDB";
                public const string CDocKindMdl = "MDL";
                public const string CDocKindNsx = "NSX";
                public const string CDocKindOpenBus = "OPENBUS";
                public const string CDocKindOpenBusComp = "OPENBUSCOMP";
                public const string CDocKindOutputJob = "OUTPUTJOB";
                public const string CDocKindPartChoiceList = "PartChoiceList";
                public const string CDocKindPcadlib = "PCADLIB";
                public const string CDocKindPcadpcb = "PCADPCB";
                public const string CDocKindPcb = "PCB";
                /// <summary>
                /// CSPCB ends with PCB, and CSPCBPROJECT further down ends with PCBPROJECT. An
                /// EndsWith or Contains test for the shorter value matches both kinds.
                /// </summary>
                public const string CDocKindCspcb = "CSPCB";
                public const string CDocKindPcb3DLib = "PCB3DLIB";
                public const string CDocKindPcbLib = "PCBLIB";
                public const string CDocKindPvLib = "PVLIB";
                public const string CDocKindPcbProject = "PCBPROJECT";
                public const string CDocKindCsPcbProject = "CSPCBPROJECT";
                public const string CDocKindPcbReleaseView = "PCBReleaseView";
                public const string CDocKindPdf = "PDF";
                public const string CDocKindPickATask = "PICKATASK";
                public const string CDocKindProfiler = "PROFILER";
                public const string CDocKindProjectGroup = "PROJECTGROUP";
                public const string CDocKindProtelNetlist = "PROTELNETLIST";
                public const string CDocKindReleasedItem = "RELEASEDITEM";
                public const string CDocKindReleases = "Releases";
                public const string CDocKindRevisionScheme = "RevisionScheme";
                public const string CDocKindRtf = "RTF";
                public const string CDocKindSch = "SCH";
                public const string CDocKindCsSch = "CSSch";
                public const string CDocKindSchlib = "SCHLIB";
                public const string CDocKindSchTemplate = "SCHDOT";
                public const string CDocKindScriptProject = "SCRIPTPROJECT";
                public const string CDocKindSimdata = "SIMDATA";
                public const string CDocKindSimModel = "SimModel";
                public const string CDocKindSiModel = "SiModel";
                public const string CDocKindSiPinModelLibrary = "SIPINMODELLIBRARY";
                public const string CDocKindSitus = "SITUS";
                public const string CDocKindSpecctraDsn = "Specctra_DSN";
                public const string CDocKindSvnDatabaseLib = "SVNDATABASELIB";
                public const string CDocKindTargets = "TARGETS";
                public const string CDocKindText = "TEXT";
                public const string CDocKindManagedProject = "MANAGEDPROJECT";
                public const string CDocKindVendorConstraint = "VENDORCONSTRAINT";
                public const string CDocKindVerilog = "VERILOG";
                public const string CDocKindVerLib = "VERLIB";
                public const string CDocKindVerTst = "VERTST";
                /// <summary>
                /// VHDL is a prefix of VHDLIB and VHDLSIM, and WAVE is a prefix of WAVESIM. A
                /// prefix test on the shorter value matches the longer ones too.
                /// </summary>
                public const string CDocKindVhdl = "VHDL";
                public const string CDocKindVhdLib = "VHDLIB";
                public const string CDocKindVhdlSim = "VHDLSIM";
                public const string CDocKindVhdTst = "VHDTST";
                public const string CDocKindVqm = "VQM";
                public const string CDocKindWave = "WAVE";
                public const string CDocKindWaveSim = "WAVESIM";
                public const string CDocKindXml = "XML";
                /// <summary>
                /// From here down to NGC the values mix letter case with underscores, for example
                /// CM2000_CKT or PADS_PCBLib, and are matched exactly as written.
                /// </summary>
                public const string CDocKindAllegroPcb = "Allegro_PCB";
                public const string CDocKindCadstarFile = "CADSTAR_File";
                public const string CDocKindCircuitmaker2000Ckt = "CM2000_CKT";
                public const string CDocKindCircuitmaker2000Devlib = "CM2000_DEVLIB";
                public const string CDocKindCircuitmaker2000Lib = "CM2000_LIB";
                public const string CDocKindDdb = "DDB";
                public const string CDocKindDxDesignerSch = "DxDesigner_SCH";
                public const string CDocKindDxDesignerSchLib = "DxDesigner_SCHLIB";
                public const string CDocKindExpeditionFile = "Expedition_File";
                public const string CDocKindOldPcadLib = "OLD_PCAD_LIB";
                public const string CDocKindOrcad7Cis = "ORCAD7_CIS";
                public const string CDocKindOrcad7Dsn = "ORCAD7_DSN";
                public const string CDocKindOrcad7Llb = "ORCAD7_LLB";
                public const string CDocKindOrcad7Max = "ORCAD7_MAX";
                public const string CDocKindOrcad7Olb = "ORCAD7_OLB";
                public const string CDocKindPadsCaeLib = "PADS_CAELib";
                public const string CDocKindPadsLogic = "PADS_Logic";
                public const string CDocKindPadsPartLib = "PADS_PartLib";
                public const string CDocKindPadsPcb = "PADS_PCB";
                public const string CDocKindPadsPcbLib = "PADS_PCBLib";
                public const string CDocKindPcad16BinPcb = "PCAD16_BIN_PCB";
                public const string CDocKindPcad16BinSch = "PCAD16_BIN_SCH";
                public const string CDocKindPcad16Lia = "PCAD16_LIA";
                public const string CDocKindPcad16Netlist = "PCAD16_NETLIST";
                public const string CDocKindPcad16Pcb = "PCAD16_PCB";
                public const string CDocKindPcad16Sch = "PCAD16_SCH";
                public const string CDocKindEagleFile = "EAGLE_File";
                public const string CDocKindMentorDxFile = "Mentor_DX_File";
                public const string CDocKindNgc = "NGC";
                /// <summary>
                /// Object-kind strings contain spaces and mixed case. They form a set separate from
                /// the document kinds, so PCB Project is not interchangeable with PCBPROJECT, and
                /// Free Documents is not interchangeable with FREEDOCSPROJECT.
                /// </summary>
                public const string CObjectKindStringBoardProject = "PCB Project";
                public const string CObjectKindStringFreeDocumentsProject = "Free Documents";
                /// <summary>
                /// The default configuration name is the full string with spaces and a hyphen. The
                /// embedded default is just Default, and Debug and Release follow as separate
                /// names.
                /// </summary>
                public const string CDefaultConfigurationName = "Default - All Constraints";
                public const string CDefaultConfigurationNameEmbedded = "Default";
                public const string CConfigurationNameDebug = "Debug";
                public const string CConfigurationNameRelease = "Release";
                /// <summary>
                /// ProjectGroup here and CDocKindProjectGroup's PROJECTGROUP differ only in letter
                /// case. A case-insensitive comparison treats them as the same kind; an ordinal one
                /// keeps them apart.
                /// </summary>
                public const string CDocKindWorkspace = "ProjectGroup";
                /// <summary>
                /// UNKNOWN shares the same string space as every kind above, so no other kind value
                /// may equal it.
                /// </summary>
                public const string CDocKindUnknown = "UNKNOWN";

                /// <summary>
                /// Sub-kinds form their own set, with UNDEF_DOCSUBKIND as the undefined value.
                /// CAM_CAMTASTIC is a different string from the CAMTASTIC document kind.
                /// </summary>
                public const string CDocSubKindUndefined = "UNDEF_DOCSUBKIND";
                public const string CDocSubKindCamtext = "CAM_TEXT";
                public const string CDocSubKindOdbtext = "ODB_TEXT";
                public const string CDocSubKindCam = "CAM_CAMTASTIC";

                /// <summary>
                /// Holds Structure with no leading dot, so joining it to a file name by plain
                /// concatenation puts no dot before the extension.
                /// </summary>
                public const string CStructureFileExtension = "Structure";
        }
}
