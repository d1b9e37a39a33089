/*
 * Holds a page Number, Size and Delta for a folder item listing; EqualTo treats two values as
 * equal only when all three match.
 */
namespace VaultExplorer.Common.Classes
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct FolderItemsShowPageInfo
    {
        public int Number { get; set; }
        public int Size { get; set; }
        public int Delta { get; set; }

        public bool EqualTo(FolderItemsShowPageInfo other)
            => Delta == other.Delta
            && Number == other.Number
            && Size == other.Size;

        public override string ToString()
            => $"FolderItemsShowPageInfo(#{Number}, Size:{Size}, Delta:{Delta})";
    }
}
