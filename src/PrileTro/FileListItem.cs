/*
 * Holds the state of one entry in a processed file list: its source, destination and new names,
 * vault path, status, accumulated message and warning text, a found-reference counter, and the
 * indices of parent entries. Callers fill the properties directly, and the Add methods accumulate
 * text, counts and parents across calls. PathInVault depends on call order, because once
 * HasPathFromAMDoc is true later path writes are dropped. AddParent and IsChildOf share the
 * private parent list, which never holds a negative or repeated index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrileTro
{
    internal class FileListItem
    {
        private List<int> mvarParents = new List<int>();

        private List<string> mvarExtMsgList = new List<string>();
        public List<string> ExtMsgList
        {
            get
            {
                return mvarExtMsgList;
            }
            set
            {
                // A null or empty list leaves the current list untouched. Otherwise the items are
                // copied into a fresh list, so later changes to the caller's list do not show up
                // here.
                if ((value != null) && (value.Count() != 0))
                {
                    mvarExtMsgList = new List<string>();
                    foreach (string m in value)
                    {
                        mvarExtMsgList.Add(m);
                    }
                }
            }
        }

        public string NewName { get; set; }

        private string mvarPathInVault;
        public string PathInVault
        {
            get
            {
                return mvarPathInVault;
            }
            set
            {
                // After HasPathFromAMDoc is set to true, assignments are ignored, so the path
                // written before the flag was raised is kept.
                if (!HasPathFromAMDoc)
                {
                    mvarPathInVault = value;
                }
            }
        }

        public bool HasPathFromAMDoc { get; set; }

        public string WarningTxt { get; set; }
        public void AddWarningTxt(string sTxt)
        {
            // Entries are joined with "; ", so adding "a" and then "b" yields "a; b".
            if (!String.IsNullOrEmpty(WarningTxt))
            {
                WarningTxt += "; ";
                WarningTxt += sTxt;
            }
            else
            {
                WarningTxt = sTxt;
            }
        }
        public string SourceFileName { get; set; }
        
        public enum DocStatus { StatError = -1, NotSet = 0,  StatOK = 1};

        private DocStatus mvarStatus;
        public DocStatus Status
        {
            get
            {
                return mvarStatus;
            }
            set
            {
                mvarStatus = value;
            }
        }
        public string MsgTxt { get; set; }
        public void AddMsgTxt(string newMsg)
        {
            // Appends with no separator. When MsgTxt is null, string concatenation simply yields
            // newMsg.
            MsgTxt += newMsg;
        }

        public string DestFileName { get; set; }
        public int Number { get; set; }
        public int Level { get; set; }
        public bool CacheLocked { get; set; }
        
        /// <summary>
        /// Changed only through AddFoundRefs and ClearRefNumber, since the property has no setter.
        /// </summary>
        private int mvarFoundRefs;
        public int FoundRefs
        {
            get
            {
                return mvarFoundRefs;
            }
        }
        
        public void AddFoundRefs(int toAdd)
        {
            mvarFoundRefs += toAdd;
        }
        
        public void ClearRefNumber()
        {
            mvarFoundRefs = 0;
        }

        public FileListItem()
        {
        }

        public void AddParent(int iParent)
        {
            // Negative indices are ignored, and an index that is already recorded is not added a
            // second time.
            if (iParent >= 0)
            {
                if (!IsChildOf(iParent))
                {
                    mvarParents.Add(iParent);
                }
            }
        }

        public bool IsChildOf(int iParent)
        {
            bool res = false;
            // A negative index always reports false without searching the list.
            if (iParent >= 0)
            {
                res = mvarParents.Contains(iParent);
            }
            return res;
        }
    }
}
