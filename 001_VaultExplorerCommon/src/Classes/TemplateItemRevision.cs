using Altium.Controls.Wpf;
using System;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// Item revision node
    /// </summary>
    public class TemplateItemRevision : NotifyPropertyChangedBase
        , VaultExplorer.Common.Interfaces.IContentTypeGUIDProvider
    {
        #region Properties

        /// <summary>
        /// Parent
        /// </summary>
        public EdmRecordWrapper Parent { get; set; }

        /// <summary>
        /// Image path
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// GUID
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// VaultGUID
        /// </summary>
        public string VaultGUID { get; set; }

        /// <summary>
        /// Content type GUID used to classify this template revision.
        /// </summary>
        public string ContentTypeGUID { get; set; }

        #endregion Properties
    }
}
