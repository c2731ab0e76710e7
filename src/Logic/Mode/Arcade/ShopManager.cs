/*
 * Holds the player's shop money and the upgrade level of each category, and keeps them in one XML
 * file in storage. The single instance is created on first access to Instance, which loads the
 * saved data before handing it out. Each value property reads the level for its category and turns
 * it into a gameplay number through GameGlobals. Upgrade pays the price from UpgradePrice, raises
 * the level and saves.
 */
using System;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Quasar.Global;
using Quasar.GameUtils.Storage;
using Microsoft.Xna.Framework.Input;

namespace AvatarNinja2.Logic.Mode.Arcade
{
    class ShopManager
    {
        /// <summary>
        /// Levels run from 0, the value of a fresh array, up to this cap. Upgrade and loading both
        /// clamp to it.
        /// </summary>
        public const int MAX_LEVEL = 5;

        /// <summary>
        /// The values double as indices into levels, and Count sizes that array, so Count must stay
        /// last.
        /// </summary>
        public enum ShopCategory
        {
            FocusLength,
            FocusRecovery,
            RythmLength,
            RythmRecovery,
            Combo,
            PowerUpsEffect,
            MagicRecovery,
            Count
        }

        /// <summary>
        /// The money and all seven levels are stored as attributes of a single Shop root element in
        /// this file.
        /// </summary>
        private const string DATA_FILE = "shop_data.xml";

        private static ShopManager instance;

        private int money;
        private int[] levels;

        public static ShopManager Instance
        {
            get
            {
                // Loading happens here, once, so every later caller sees the values that were
                // already read.
                if (instance == null)
                {
                    instance = new ShopManager();
                    instance.Load();
                }

                return instance;
            }
        }

        public int Money
        {
            get { return money; }
        }

        public int FocusLengthLevel
        {
            get { return levels[(int)ShopCategory.FocusLength]; }
        }

        public float FocusLength
        {
            get { return GameGlobals.FocusLength(this.FocusLengthLevel); }
        }

        public int FocusRecoveryLevel
        {
            get { return levels[(int)ShopCategory.FocusRecovery]; }
        }

        public float FocusRecovery
        {
            get { return GameGlobals.FocusRecovery(this.FocusRecoveryLevel); }
        }

        public int RythmLengthLevel
        {
            get { return levels[(int)ShopCategory.RythmLength]; }
        }

        public float RythmLength
        {
            get { return GameGlobals.RythmLength(this.RythmLengthLevel); }
        }

        public int RythmRecoveryLevel
        {
            get { return levels[(int)ShopCategory.RythmRecovery]; }
        }

        public float RythmRecovery
        {
            get { return GameGlobals.RythmRecovery(this.RythmRecoveryLevel); }
        }

        public int ComboLevel
        {
            get { return levels[(int)ShopCategory.Combo]; }
        }

        public float ComboRate
        {
            get { return GameGlobals.ComboRate(this.ComboLevel); }
        }

        public int PowerUpLevel
        {
            get { return levels[(int)ShopCategory.PowerUpsEffect]; }
        }

        public int MagicRecoveryLevel
        {
            get { return levels[(int)ShopCategory.MagicRecovery]; }
        }

        public float MagicRecoveryRate
        {
            get { return GameGlobals.MagicRecovery(this.MagicRecoveryLevel); }
        }

        public int CategoryLevel(ShopCategory category)
        {
            return levels[(int)category];
        }

        /// <summary>
        /// Returns false and changes nothing when the category is at the cap or has no price, or
        /// when money is short. On success it also triggers a save.
        /// </summary>
        public bool Upgrade(ShopCategory category, PlayerIndex playerIndex)
        {
            int price = this.UpgradePrice(category);
            if (price == -1)
                return false;

            if (money >= price)
            {
                money -= price;
                // From level 4 this yields 5, after which UpgradePrice returns -1 and further
                // upgrades fail.
                levels[(int)category] = Math.Min(levels[(int)category] + 1, MAX_LEVEL);
                this.Save();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns -1 as a "cannot buy" marker both at MAX_LEVEL and for a category with no price
        /// case, such as Count.
        /// </summary>
        public int UpgradePrice(ShopCategory category)
        {
            int level = levels[(int)category];
            if (level >= MAX_LEVEL)
                return -1;

            switch (category)
            {
                case ShopCategory.Combo:
                    return GameGlobals.ShopUpgradeComboLevelPrice(level);
                case ShopCategory.FocusLength:
                    return GameGlobals.ShopUpgradeFocusLengthLevelPrice(level);
                case ShopCategory.FocusRecovery:
                    return GameGlobals.ShopUpgradeFocusRecoveryLevelPrice(level);
                case ShopCategory.MagicRecovery:
                    return GameGlobals.ShopUpgradeMagicRecoveryLevelPrice(level);
                case ShopCategory.PowerUpsEffect:
                    return GameGlobals.ShopUpgradePowerUpsEffectLevelPrice(level);
                case ShopCategory.RythmLength:
                    return GameGlobals.ShopUpgradeRythmLengthLevelPrice(level);
                case ShopCategory.RythmRecovery:
                    return GameGlobals.ShopUpgradeRythmRecoveryLevelPrice(level);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Adds to the balance in memory only; it is written to storage by the next Save.
        /// </summary>
        public void IncMoney(int amount)
        {
            this.money += amount;
        }

        private ShopManager()
        {
            // Sized by the Count member, so every real category has a slot starting at level 0.
            levels = new int[(int)ShopCategory.Count];
        }

        /// <summary>
        /// Passes saveData to the storage manager with Post, as a normal-priority container
        /// operation.
        /// </summary>
        public void Save()
        {
            StorageManager.Instance.Post(this.saveData, null, StorageManager.IOType.Container, StorageManager.IOPriority.Normal);
        }

        private void Load()
        {
            StorageManager.Instance.Exec(this.loadData, null, StorageManager.IOType.Read);
        }

        /// <summary>
        /// With no container or no file, the defaults stay as they are (zero money and levels). A
        /// parse or I/O error is swallowed after reading, so values assigned before the failing
        /// attribute are kept.
        /// </summary>
        private void loadData(StorageContainer container, object data)
        {
            if (container == null)
                return;

            if(container.FileExists(DATA_FILE))
            {
                try
                {
                    // The file is closed at once; left open, it blocks the next save.
                    XDocument doc;
                    using (var stream = container.OpenFile(DATA_FILE, System.IO.FileMode.Open))
                        doc = XDocument.Load(stream);
                    
                    // Money is read first and unclamped. Each level is capped at MAX_LEVEL so a
                    // larger saved value cannot exceed the range the price and stat lookups
                    // expect.
                    this.money = doc.Root.ParseIntAttribute("money");
                    this.levels[(int)ShopCategory.Combo] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("comboLevel"));
                    this.levels[(int)ShopCategory.FocusLength] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("focusLengthLevel"));
                    this.levels[(int)ShopCategory.FocusRecovery] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("focusRecoveryLevel"));
                    this.levels[(int)ShopCategory.MagicRecovery] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("magicRecoveryLevel"));
                    this.levels[(int)ShopCategory.PowerUpsEffect] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("powerUpsEffectLevel"));
                    this.levels[(int)ShopCategory.RythmLength] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("rythmLengthLevel"));
                    this.levels[(int)ShopCategory.RythmRecovery] = Math.Min(MAX_LEVEL, doc.Root.ParseIntAttribute("rythmRecoveryLevel"));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Rebuilds the whole document from the current state. Opening with FileMode.Create
        /// replaces any earlier file. Errors are swallowed, so a failed save leaves no sign.
        /// </summary>
        private void saveData(StorageContainer container, object data)
        {
            if (container == null)
                return;

            try
            {
                XDocument doc = new XDocument();
                {
                    XElement shop = new XElement("Shop");
                    {
                        shop.SetIntAttribute("money", this.money);
                        shop.SetIntAttribute("comboLevel", this.ComboLevel);
                        shop.SetIntAttribute("focusLengthLevel", this.FocusLengthLevel);
                        shop.SetIntAttribute("focusRecoveryLevel", this.FocusRecoveryLevel);
                        shop.SetIntAttribute("magicRecoveryLevel", this.MagicRecoveryLevel);
                        shop.SetIntAttribute("powerUpsEffectLevel", this.PowerUpLevel);
                        shop.SetIntAttribute("rythmLengthLevel", this.RythmLengthLevel);
                        shop.SetIntAttribute("rythmRecoveryLevel", this.RythmRecoveryLevel);
                    }

                    doc.Add(shop);
                }

                using(var stream = container.OpenFile(DATA_FILE, System.IO.FileMode.Create))
                {
                    doc.Save(stream);
                }
            }
            catch { }
        }
    }
}
