using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Global;
using Quasar.Language;
using Quasar.Meshes.Text;
using Quasar.GameUtils.Meshes;
using Quasar.GameUtils.Template;
using AvatarNinja2.Logic.Mode.Arcade;

namespace AvatarNinja2.Template.Controls
{
    /// <summary>
    /// Element of the Shop control: a grid of the items' titles with level and next price, the
    /// current item's title and description and the player's money. Texts are refreshed every frame.
    /// </summary>
    class ShopItem : RenderItem
    {
        private Shop shop;
        private List<TextMesh> itemTexts = new List<TextMesh>();
        private TextMesh description;
        private TextMesh money;

        public ShopItem(Shop shop)
        {
            this.shop = shop;

            addMesh(new HUDRectangle(new Vector2(760, 440)));

            // Items run left to right in rows of NUM_COLUMNS, 50 units apart from the top.
            for (int i = 0; i < shop.Items.Count; i++)
            {
                TextMesh text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(0.8f, new Vector2(-360f + 370f * (i % Shop.NUM_COLUMNS), 180f - 50f * (i / Shop.NUM_COLUMNS)), HorizontalAlignment.Left), 60, false);
                itemTexts.Add(text);
                addMesh(text);
            }

            description = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(0.8f, new Vector2(0f, -110f), HorizontalAlignment.Center), 200, false);
            addMesh(description);

            money = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(0f, -180f), HorizontalAlignment.Center), 40, false);
            money.Diffuse = GameTemplate.DialogTitleColor;
            addMesh(money);
        }

        protected override void DoUpdate()
        {
            for (int i = 0; i < itemTexts.Count; i++)
            {
                Shop.ShopItem item = shop.Items[i];
                // A maxed item shows MAXED in place of its price.
                itemTexts[i].Text = string.Format("{0}  {1} {2}/{3}  {4}", item.Title, "LEVEL".Translate(), item.Level, ShopManager.MAX_LEVEL,
                    item.CanImprove ? GameMath.IntToString(item.UpgradePrice, "#,0") : "MAXED".Translate());
                itemTexts[i].Diffuse = i == shop.CurrentIndex ? GameTemplate.DialogTitleColor : Vector3.One;
            }

            description.Text = string.Format("{0}: {1}", shop.CurrentItem.Title, shop.CurrentItem.Description);
            money.Text = string.Format("{0}: {1}", "TOTAL_MONEY".Translate(), GameMath.IntToString(ShopManager.Instance.Money, "#,0"));

            base.DoUpdate();
        }
    }
}
