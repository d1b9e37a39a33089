/*
 * Maps cursor names to integer codes: crDefault is 0 and the rest count down from -1 to -22. No
 * member holds -5, so casting -5 gives an unnamed value.
 */
namespace VaultExplorer.Common.Entities.SDK
{
    public enum CursorIndex
    {
        crDefault = 0,
        crNone = -1,
        crArrow = -2,
        crCross = -3,
        crIBeam = -4,
        crSizeNESW = -6,
        crSizeNS = -7,
        crSizeNWSE = -8,
        crSizeWE = -9,
        crUpArrow = -10,
        crHourGlass = -11,
        crDrag = -12,
        crNoDrop = -13,
        crHSplit = -14,
        crVSplit = -15,
        crMultiDrag = -16,
        crSQLWait = -17,
        crNo = -18,
        crAppStart = -19,
        crHelp = -20,
        crHandPoint = -21,
        crSizeAll = -22
    }
}
