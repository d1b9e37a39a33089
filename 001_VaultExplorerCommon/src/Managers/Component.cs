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
        /// Falls back to ItemHrid only when Comment is null. An empty Comment is kept as the name.
        /// </summary>
        public string Name => Comment ?? ItemHrid;
    }
}
