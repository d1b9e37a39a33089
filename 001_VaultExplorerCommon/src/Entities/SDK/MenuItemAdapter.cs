/*
 * Wraps a menu caption and a click handler, both supplied at construction. An automation caller
 * can read the caption and trigger the handler through Launch.
 */
using System;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MenuItemAdapter : SupportService, IMenuItemAdapter
    {
        public event EventHandler OnClick;

        [DispId(2497)]
        public string GetCaption()
        {
            return Caption;
        }

        [DispId(2498)]
        public void Launch()
        {
            // With no handler attached, Launch does nothing. Otherwise the handler gets this
            // adapter as sender and empty event arguments.
            if (OnClick != null)
            {
                OnClick(this, new EventArgs());
            }
        }

        public string Caption { get; set; }

        public MenuItemAdapter(string argCaption, EventHandler argOnClick)
        {
            Caption = argCaption;
            OnClick = argOnClick;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "MenuItemAdapter";
        }
    }
}
