/*
 * Pairs one vault document type with a case-insensitive list of extensions and owns the type,
 * disposing it whenever it is replaced or the item itself is disposed.
 */
using System;
using System.Collections.Generic;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace PrileTro
{
    /// <summary>
    /// Holds one vault document type and the file extensions it was looked up for.
    /// </summary>
    internal class TypeListItem : IDisposable
    {
        private List<string> mvarExts = new List<string>();

        BCDocumentType mvarDocType;
        public BCDocumentType DocType
        {
            get
            {
                return mvarDocType;
            }
        }

        private string mvarDocTypeName = String.Empty;
        public string DocTypeName
        {
            get
            {
                return mvarDocTypeName;
            }
        }

        /// <summary>
        /// Always disposes the previous type and clears the extensions first; a null docType leaves
        /// the item empty, with DocTypeName empty and ext ignored.
        /// </summary>
        public void SetDocType(BCDocumentType docType, string ext)
        {
            CloseDocType();
            mvarExts.Clear();
            mvarDocTypeName = String.Empty;
            if (docType != null)
            {
                mvarDocType = docType;
                mvarDocTypeName = docType.DisplayName;
                AddExt(ext);
            }
        }

        public bool IsExtPresent(string ext)
        {
            // The ignoreCase argument is true, so "DWG" matches "dwg".
            return mvarExts.Exists(e => String.Compare(e, ext, true) == 0);
        }

        public void AddExt(string ext)
        {
            // Null or empty strings and duplicates in any letter case are skipped, and the first
            // spelling added is the one kept.
            if (!String.IsNullOrEmpty(ext) && !IsExtPresent(ext))
            {
                mvarExts.Add(ext);
            }
        }

        public void CloseDocType()
        {
            if (mvarDocType != null)
            {
                // Setting the field to null after Dispose lets CloseDocType run again from Dispose
                // or SetDocType without disposing the same type twice.
                mvarDocType.Dispose();
                mvarDocType = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            CloseDocType();
        }

        #endregion
    }
}
