/*
 * Shop control laid out as a two-column grid of upgrade items, each tied to a ShopManager
 * category. Update moves the selection with the menu directions, tries an upgrade on interact and
 * asks the owner whether to cancel. OnChange, OnPurchased and OnCancelled report the results. Item
 * level and price are read live from ShopManager, so they follow upgrades without the items being
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GUI;
using Quasar.GUI.Controls;
using AvatarNinja2.Logic.Mode.Arcade;


namespace AvatarNinja2.Template.Controls
{
    class Shop : InteractiveControl
    {
        public class ShopItem
        {
            Microsoft.Xna.Framework.Graphics.Texture2D icon;
            Microsoft.Xna.Framework.Graphics.Texture2D bigIcon;
            string title;
            string description;
            ShopManager.ShopCategory category;

            public Microsoft.Xna.Framework.Graphics.Texture2D Icon
            {
                get { return icon; }
            }

            public Microsoft.Xna.Framework.Graphics.Texture2D BigIcon
            {
                get { return bigIcon; }
            }

            public string Title
            {
                get { return title; }
            }

            public string Description
            {
                get { return description; }
            }

            public ShopManager.ShopCategory Category
            {
                get { return category; }
            }

            /// <summary>
            /// Looked up on each read rather than stored, so it reflects upgrades already bought.
            /// </summary>
            public int Level
            {
                get { return ShopManager.Instance.CategoryLevel(category); }
            }

            public bool CanImprove
            {
                // CanImprove is false exactly when UpgradePrice returns -1.
                get { return ShopManager.Instance.UpgradePrice(category) != -1; }
            }

            public int UpgradePrice
            {
                get { return ShopManager.Instance.UpgradePrice(category); }
            }

            public ShopItem(Microsoft.Xna.Framework.Graphics.Texture2D icon, Microsoft.Xna.Framework.Graphics.Texture2D bigIcon, string title, string description, ShopManager.ShopCategory category)
            {
                this.icon = icon;
                this.bigIcon = bigIcon;
                this.title = title;
                this.description = description;
                this.category = category;
            }
        }

        /// <summary>
        /// The return value of OnCancel decides whether OnCancelled fires.
        /// </summary>
        public delegate bool ShopBoolEvent();
        public delegate void ShopEvent();

        public const string Type = "Shop";

        public override string ControlType
        {
            get { return Type; }
        }


        public override bool CheckClick(Quasar.GUI.Controls.ClickType type, Microsoft.Xna.Framework.Vector2 position)
        {
            // Pointer clicks are never taken; all input goes through Update.
            return false;
        }

        public event ShopBoolEvent OnCancel;

        public event ShopEvent OnChange;

        public event ShopEvent OnCancelled;

        public event ShopEvent OnPurchased;

        public const int NUM_COLUMNS = 2;

        List<ShopItem> items = new List<ShopItem>();

        public List<ShopItem> Items
        {
            get { return items; }
        }

        int currentIndex;
        public int CurrentIndex
        {
            get { return currentIndex; }
        }

        /// <summary>
        /// Indexes items directly, so it needs at least one item to have been added.
        /// </summary>
        public ShopItem CurrentItem
        {
            get { return items[currentIndex]; }
        }

        public Shop(Layout layout)
            : base(layout)
        {
        }

        public void AddItem(Microsoft.Xna.Framework.Graphics.Texture2D icon, Microsoft.Xna.Framework.Graphics.Texture2D bigIcon, string title, string description, ShopManager.ShopCategory category)
        {
            items.Add(new ShopItem(icon, bigIcon , title, description, category));
        }

        public override void Update()
        {
            // Each direction is checked in turn against the already moved index, and items are
            // stored row by row. With 5 items, down from 2 goes to 4, but down from 3 stays, since
            // 3 is not below 5 - 2.
            int oldIndex = currentIndex;
            if (Quasar.Input.InputManager.MenuLeftRepeat() && currentIndex > 0)
            {
                currentIndex--;
            }
            if (Quasar.Input.InputManager.MenuRightRepeat() && currentIndex < items.Count - 1)
            {
                currentIndex++;
            }
            if (Quasar.Input.InputManager.MenuUpRepeat() && currentIndex >= NUM_COLUMNS)
            {
                currentIndex -= NUM_COLUMNS; 
            }
            if (Quasar.Input.InputManager.MenuDownRepeat() && currentIndex < items.Count - NUM_COLUMNS)
            {
                currentIndex += NUM_COLUMNS;
            }
            // OnChange fires at most once per frame, and only if the index really moved.
            if (oldIndex != currentIndex && OnChange != null)
            {
                OnChange();
            }

            Microsoft.Xna.Framework.PlayerIndex index = Microsoft.Xna.Framework.PlayerIndex.One;
            // MenuInteract fills index with the pressing player; items already at MAX_LEVEL ignore
            // the press.
            if (Quasar.Input.InputManager.MenuInteract(ref index) && ShopManager.Instance.CategoryLevel(CurrentItem.Category) != ShopManager.MAX_LEVEL)
            {
                // A false result from Upgrade is reported to the player as not enough money.
                if (ShopManager.Instance.Upgrade(CurrentItem.Category, index))
                {
                    if (OnPurchased != null)
                    {
                        OnPurchased();
                    }
                }
                else
                {
                    base.Layout.ShowMessage(Quasar.Language.LanguageExtender.Translate("DOH"), Quasar.Language.LanguageExtender.Translate("NOT_ENOUGH_MONEY"));
                }
            }
            // Short-circuit order: nothing happens without an OnCancel handler, and OnCancelled
            // runs only when OnCancel returns true.
            if (Quasar.Input.InputManager.MenuCancel() && OnCancel != null && OnCancel() && OnCancelled != null)
            {
                OnCancelled();
            }
        }

        public override void Dispose()
        {
            // Clearing the events drops references to subscribers before the base control is
            // disposed.
            OnCancel = null;
            OnCancelled = null;
            OnChange = null;
            OnPurchased = null;
            base.Dispose();
        }
    }
}
