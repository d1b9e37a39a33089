namespace VaultExplorer.Common.Managers
{
    internal class Component
    {
        public string ItemGuid { get; set; }
        public string ItemHrid { get; set; }
        public string Comment { get; set; }
        public string RevisionGuid { get; set; }
        public string ComponentType { get; set; }

        /// <summary>
        /// Falls back to ItemHrid when Comment is null or empty.
        /// </summary>
        public string Name => string.IsNullOrEmpty(Comment) ? ItemHrid : Comment;
    }
}
