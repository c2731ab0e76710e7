/*
 * Turns a Selector into a settings row. It plays the selector sound on value changes and on
 * interaction, in place of the base interaction sound. Each update rebuilds the label as "text: <
 * value >", with an arrow shown only on a side where the selector can move.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Global;
using Quasar.GUI.Controls.GroupControls;

namespace AvatarNinja2.Template
{
	public class SettingsSelectorItem : SettingsButtonItem
	{
		Selector selector;

		public SettingsSelectorItem(Selector selector):base(selector)
		{
			selector.OnChange += OnChange;
			this.selector = selector;
		}

		void OnChange (Selector selectorChanged, int selection, string value)
		{
			Quasar.GameUtils.Template.GameTemplate.SelectorAudio.Start();
		}

		protected override void OnInteraction (Button buttonPressed, Microsoft.Xna.Framework.PlayerIndex whoPressed)
		{
			Quasar.GameUtils.Template.GameTemplate.SelectorAudio.Start();
		}
		protected override void DoUpdate ()
		{
			base.DoUpdate ();
			// base.DoUpdate runs first, so the focus effects apply. With no previous option left,
			// the label reads "text:  value >".
			text.Text = this.selector.Text + ": " + (this.selector.CanSelectPrevious?"< ":" ") + this.selector.CurrentOptionValue + (this.selector.CanSelectNext?" >":" ");
		}

		public override void Dispose ()
		{
			// Only the OnChange handler is unhooked here. The base Dispose then unhooks the button
			// events.
			if(selector!=null)
			{
				selector.OnChange -= OnChange;
			}
			selector = null;
			base.Dispose ();
		}
	}
}
