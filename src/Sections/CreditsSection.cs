/*
 * Fills the shared credits screen with three entries on the extended game template, passing
 * previousSectionId to the base class. OnChange is called only after all entries are added.
 */
using Quasar.GameUtils.Template.Controls;

namespace AvatarNinja2.Sections
{
	class CreditsSection:Quasar.GameUtils.Sections.CreditsSection
	{
		public CreditsSection(int previousSectionId ):base(previousSectionId,Template.ExtendedGameTemplate.Template)
		{
			credits.AddItem("Lorrevia Studios",Quasar.Textures.TextureManager.Textures[@"Credits/lorrevia"],"Web: http://www.studio.example \nTwitter: @lorrevia");
			credits.AddItem("Jordan Vale","JVale",Quasar.Textures.TextureManager.Textures[@"Credits/jvale"],CreditsFunctions.Mode|CreditsFunctions.Game|CreditsFunctions.SeaGG);
			credits.AddItem("Casey Moor","CMoor",Quasar.Textures.TextureManager.Textures[@"Credits/cmoor"],CreditsFunctions.Music|CreditsFunctions.SeaGG);

			OnChange();
		}
	}
}
