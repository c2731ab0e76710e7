/*
 * Builds a render item whose only mesh is the translated LOADING text, centred at the item's
 * origin in the menu font.
 */
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Language;
using Quasar.Meshes.Text;
using AvatarNinja2.Template;

namespace AvatarNinja2.Items
{
    /// <summary>
    /// Loading screen element: a centred "loading" text.
    /// </summary>
    class LoadingItem : RenderItem
    {
        public LoadingItem()
        {
            TextMesh text = new TextMesh(ExtendedGameTemplate.MenuFont, new TextDrawProperties(1.0f, Vector2.Zero, HorizontalAlignment.Center), 30);
            text.Text = LanguageExtender.Translate("LOADING");
            addMesh(text);
        }
    }
}
