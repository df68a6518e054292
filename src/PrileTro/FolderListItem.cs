/*
 * Wraps one BCFolder together with its path, its ID and an optional alias name, so that a lookup
 * by either the real path or the alias matches. SetFolder first disposes any folder already held
 * and then takes ownership of the new one. CloseFolder and Dispose release it.
 */
using System;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace PrileTro
{
    internal class FolderListItem : IDisposable
    {
        private string mvarPathMap = String.Empty;
        private string mvarID = String.Empty;
        private string mvarPath = String.Empty;
        public string FPath
        {
            get
            {
                return mvarPath;
            }
        }

        BCFolder mvarFolder;
        public BCFolder Folder
        {
            get
            {
                return mvarFolder;
            }
        }
        public void SetFolder(BCFolder FL, string orgName)
        {
            CloseFolder();
            mvarPathMap = string.Empty;
            if(FL != null)
            {
                mvarFolder = FL;
                mvarPath = FL.Path;
                mvarID = FL.ID;
                // When the name the folder was requested under differs from its actual path, that
                // name is kept as an alias for IsEqual.
                if(orgName != mvarPath)
                {
                    mvarPathMap = orgName;
                }
            }
            else
            {
                // A null folder clears the path, so IsEqual can then match only a leftover alias,
                // and mvarPathMap was already reset above.
                mvarPath = String.Empty;
            }
        }

        public bool IsEqual(string flName)
        {
            bool res = false;
            // A null or empty name never matches.
            if (!String.IsNullOrEmpty(flName))
            {
                if (flName == mvarPath)
                {
                    res = true;
                }
                else if (!String.IsNullOrEmpty(mvarPathMap))
                {
                    if(mvarPathMap == flName)
                    {
                        res = true;
                    }
                }
            }
            return res;
        }
        public void CloseFolder()
        {
            // Setting the field to null after disposing makes a second call, such as Dispose after
            // CloseFolder, do nothing.
            if (mvarFolder != null)
            {
                mvarFolder.Dispose();
                mvarFolder = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            CloseFolder();
        }

        #endregion
    }
}
