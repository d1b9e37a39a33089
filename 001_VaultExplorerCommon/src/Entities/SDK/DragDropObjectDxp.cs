/*
 * Carries a vault item or revision through a drag-and-drop operation for DXP. It answers three
 * drag-drop service names, exposes GUIDs and HRIDs pulled from the assigned Item, Revision and
 * Vault, and packs them into a "key=value|..." parameter string. It also stores drag state that
 * the caller sets and reads back: cancel flag, cursor, drag image, source window, selected items
 * and revisions, and footprint/symbol load flags. SetCursorIndex translates a cursor index into a
 * native cursor handle, using either stock Windows Forms cursors or custom cursors built from
 * embedded resources.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Linq;
using DXP;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DragDropObjectDxp : SupportService, IDragDropVaultComponent
    {
        #region selectedItems
        //Custom Implementation of items
        private object selectedItems;
        //Custom Implementation of revisions
        private object selectedRevisions;
        #endregion

        #region superfine utils
        /// <summary>
        /// Each instance builds these custom cursors from resource bytes at construction.
        /// GetCursorHandleByIndex hands out their handles, so the cursors live as long as this
        /// object does.
        /// </summary>
        private Cursor cursorDrag = new Cursor(new MemoryStream(Resources.IDC_DRAG));
        private Cursor cursorNoDrop = new Cursor(new MemoryStream(Resources.IDC_NODROP));
        private Cursor cursorHSplit = new Cursor(new MemoryStream(Resources.IDC_HSPLIT));
        private Cursor cursorVSplit = new Cursor(new MemoryStream(Resources.IDC_VSPLIT));
        private Cursor cursorMultiDrag = new Cursor(new MemoryStream(Resources.IDC_MULTIDRAG));
        private Cursor cursorSQLWait = new Cursor(new MemoryStream(Resources.IDC_SQLWAIT));


        #endregion

        #region load/draw flags
        /// <summary>
        /// Plain flags that the caller sets and reads back. This class never acts on them.
        /// </summary>
        private bool isFootPrintLoaded = false;
        private bool isFootPrintDrawn = false;
        private bool isSymbolDrawn = false;
        private bool isSymbolLoaded = false;
        #endregion

        #region getters/setters
        /// <summary>
        /// Item, Revision and Vault may stay null. The GUID and HRID getters then return empty
        /// strings rather than throwing.
        /// </summary>
        public IULB_Item Item { get; set; }
        public IULB_ItemRevision Revision { get; set; }
        public IEDMS_Vault Vault { get; set; }
        public string ContentTypeGUID { get; set; }
        #endregion

        #region cursors
        //Cursor related things
        private bool cancelDragDrop;
        /// <summary>
        /// Holds a native cursor handle. SetCursor stores a raw value directly, while
        /// SetCursorIndex overwrites it with a handle looked up from an index.
        /// </summary>
        private uint cursor;
        private uint dragImage;
        private uint sourceWindow;
        /// <summary>
        /// Records the last index passed to SetCursorIndex. Only the handle derived from it is read
        /// back, through GetCursor.
        /// </summary>
        private int cursorIndex;
        #endregion


        #region DragDropVaultObject

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            // Adds three drag-drop service names, on top of those of the base class, to the names
            // this object answers in SupportsService.
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "DragDropVaultComponent"
                || argServiceName == "DragDropObject"
                || argServiceName == "DragDropVaultObject";
        }

        #endregion

        [DispId(3169)]
        public string GetContentTypeGUID()
        {
            return ContentTypeGUID;
        }

        [DispId(3170)]
        public string GetItemGUID()
        {
            if (Item == null)
            {
                return string.Empty;
            }
            return Item.GetGUID();
        }

        [DispId(3171)]
        public string GetItemHRID()
        {
            if (Item == null)
            {
                return string.Empty;
            }
            return Item.GetHRID();
        }

        [DispId(3172)]
        public string GetParameters()
        {
            // Joins the four identifiers as key=value pairs separated by "|". A missing part
            // contributes an empty value, so with nothing assigned the string holds four entries
            // such as "VaultGUID=" and "ContentTypeGUID=". Values are inserted as they are,
            // without escaping.
            var dict = new Dictionary<string, string>();

            dict.Add("VaultGUID", GetVaultGUID());
            dict.Add("ItemGUID", GetItemGUID());
            dict.Add("RevisionGUID", GetRevisionGUID());

            dict.Add("ContentTypeGUID", GetContentTypeGUID());
            return string.Join("|", dict.Select(i => i.Key + "=" + i.Value).ToArray());
        }

        [DispId(3173)]
        public string GetRevisionGUID()
        {
            if (Revision == null)
            {
                // Returns the same empty string as the other getters, only written as a literal.
                return "";
            }
            return Revision.GetGUID();
        }

        [DispId(3174)]
        public string GetRevisionHRID()
        {
            if (Revision == null)
            {
                return string.Empty;
            }
            return Revision.GetHRID();
        }

        [DispId(3175)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetSelectedItems()
        {
            return selectedItems;
        }

        [DispId(3176)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetSelectedRevisions()
        {
            return selectedRevisions;
        }

        [DispId(3177)]
        public string GetVaultGUID()
        {
            if (Vault == null)
            {
                return string.Empty;
            }
            return Vault.GetVaultGUID();
        }

        /// <summary>
        /// Each of these getters and the matching Set methods below only store and return the
        /// value; no drag logic runs here.
        /// </summary>
        [DispId(1)]
        public bool GetCancelDragDrop() => cancelDragDrop;

        [DispId(2)]
        public uint GetCursor() => cursor;

        [DispId(3)]
        public uint GetDragImage() => dragImage;

        [DispId(4)]
        public uint GetSourceWindow() => sourceWindow;

        [DispId(5)]
        public void SetCancelDragDrop(bool argValue)
        {
            cancelDragDrop = argValue;
        }

        [DispId(6)]
        public void SetCursor(uint argValue)
        {
            cursor = argValue;
        }

        [DispId(7)]
        public void SetDragImage(uint argValue)
        {
            dragImage = argValue;
        }

        [DispId(8)]
        public void SetSourceWindow(uint argValue)
        {
            sourceWindow = argValue;
        }

        /// <summary>
        /// The int is cast to CursorIndex, so any number that matches no named member falls to the
        /// default branch and yields the standard default cursor.
        /// </summary>
        [DispId(4029)]
        public void SetCursorIndex(int argValue)
        {
            cursorIndex = argValue;
            cursor = GetCursorHandleByIndex((CursorIndex)argValue);
        }

        private uint GetCursorHandleByIndex(CursorIndex cursorIdx)
        {
            // Stock Windows Forms cursors cover the standard shapes. crDrag, crNoDrop, crHSplit,
            // crVSplit, crMultiDrag and crSQLWait use the custom cursors built from resources.
            // crNone and crNo both map to Cursors.No.
            Cursor cur;
            switch (cursorIdx)
            {
                case CursorIndex.crDefault:
                    cur = Cursors.Default;
                    break;
                case CursorIndex.crNone:
                    cur = Cursors.No;
                    break;
                case CursorIndex.crArrow:
                    cur = Cursors.Arrow;
                    break;
                case CursorIndex.crCross:
                    cur = Cursors.Cross;
                    break;
                case CursorIndex.crIBeam:
                    cur = Cursors.IBeam;
                    break;
                case CursorIndex.crSizeNESW:
                    cur = Cursors.SizeNESW;
                    break;
                case CursorIndex.crSizeNS:
                    cur = Cursors.SizeNS;
                    break;
                case CursorIndex.crSizeNWSE:
                    cur = Cursors.SizeNWSE;
                    break;
                case CursorIndex.crSizeWE:
                    cur = Cursors.SizeWE;
                    break;
                case CursorIndex.crUpArrow:
                    cur = Cursors.UpArrow;
                    break;
                case CursorIndex.crHourGlass:
                    cur = Cursors.WaitCursor;
                    break;
                case CursorIndex.crDrag:
                    cur = cursorDrag;
                    break;
                case CursorIndex.crNoDrop:
                    cur = cursorNoDrop;
                    break;
                case CursorIndex.crHSplit:
                    cur = cursorHSplit;
                    break;
                case CursorIndex.crVSplit:
                    cur = cursorVSplit;
                    break;
                case CursorIndex.crMultiDrag:
                    cur = cursorMultiDrag;
                    break;
                case CursorIndex.crSQLWait:
                    cur = cursorSQLWait;
                    break;
                case CursorIndex.crNo:
                    cur = Cursors.No;
                    break;
                case CursorIndex.crAppStart:
                    cur = Cursors.AppStarting;
                    break;
                case CursorIndex.crHelp:
                    cur = Cursors.Help;
                    break;
                case CursorIndex.crHandPoint:
                    cur = Cursors.Hand;
                    break;
                case CursorIndex.crSizeAll:
                    cur = Cursors.SizeAll;
                    break;
                default:
                    cur = Cursors.Default;
                    break;
            }
            // Returns the native handle of the chosen cursor converted to uint, which is the form
            // that GetCursor reports.
            return (uint)cur.Handle;
        }

        [DispId(724)]
        public bool GetFootPrintDrawn() => isFootPrintDrawn;

        [DispId(725)]
        public bool GetSymbolDrawn() => isSymbolDrawn;

        [DispId(726)]
        public bool GetSymbolLoaded() => isSymbolLoaded;

        [DispId(727)]
        public bool GetFootPrintLoaded() => isFootPrintLoaded;

        [DispId(728)]
        public void SetFootprintLoaded(bool argValue)
        {
            isFootPrintLoaded = argValue;
        }

        [DispId(729)]
        public void SetFootprintDrawn(bool argValue)
        {
            isFootPrintDrawn = argValue;
        }

        [DispId(730)]
        public void SetSymbolDrawn(bool argValue)
        {
            isSymbolDrawn = argValue;
        }

        [DispId(731)]
        public void SetSymbolLoaded(bool argValue)
        {
            isSymbolLoaded = argValue;
        }

        [DispId(732)]
        public string GetFootprintParametersSafe()
        {
            return String.Empty;
        }

        [DispId(733)]
        public string GetSymbolParametersSafe()
        {
            return GetParameters();
        }

        [DispId(2515)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetSelectedItems()
        {
            // Returns the same field as GetSelectedItems. The two members differ only in dispatch
            // ID.
            return selectedItems;
        }

        [DispId(2516)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSelectedItems(object argValue)
        {
            selectedItems = argValue;
        }

        [DispId(2517)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetSelectedRevisions()
        {
            // Returns the same field as GetSelectedRevisions, through a separate dispatch ID.
            return selectedRevisions;
        }

        [DispId(2518)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSelectedRevisions(object argValue)
        {
            // Stores the object as given, with no type check. Both revision getters then return
            // it.
            selectedRevisions = argValue;
        }
    }
}
