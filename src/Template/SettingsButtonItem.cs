/*
 * Turns a GUI Button into a settings menu row. A centered text child copies the button's label
 * once, at construction. Interactions play the template's interaction sound, and when the button
 * is removed this element leaves its parent. Each update animates focus: a focused row pulses its
 * color and scale and jitters its text, while an unfocused row eases back toward a fixed color,
 * scale 1 and no offset. Dispose unhooks the button events.
 */
using System;
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Global;
using static Quasar.Global.Timer;
using Quasar.GUI;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GUI.Elements;
using Quasar.Meshes.Text;

namespace AvatarNinja2.Template
{
	public class SettingsButtonItem : GroupControlElement
	{
		Button button;
		protected TextMesh text;
		RenderItem textItem;

		public SettingsButtonItem(Button button):base(button)
		{
			this.text = new TextMesh(ExtendedGameTemplate.MenuFont,new TextDrawProperties(1.0f,Vector2.Zero,HorizontalAlignment.Center),30);
			this.text.Offset = new Vector2(0.0f,5.0f);
			// Copied once here. Later changes to the button's text do not show up unless a
			// subclass rewrites the text, as SettingsSelectorItem does.
			this.text.Text = button.Text;
			this.text.Scale = 1.0f;

			this.textItem = new RenderItem(this.text);
			this.addChild(this.textItem);

			this.button = button;
			button.OnInteraction += this.OnInteraction;
			button.OnRemoved += OnRemoved;
		}

		void OnRemoved (Control c)
		{
			if(this.Parent!=null)
			{
				this.Parent.removeChild(this);
			}
		}

		protected virtual void OnInteraction(Button buttonPressed,Microsoft.Xna.Framework.PlayerIndex whoPressed)
		{
			Quasar.GameUtils.Template.GameTemplate.InteractionAudio.Start();
		}

		protected override void DoUpdate ()
		{
			// Update permanent values
			if (button.Focused)
			{
				// The lerp factor runs from 0.5 to 1.5. Vector3.Lerp does not clamp, so above 1
				// the color goes past the second endpoint.
				text.FirstMaterial.Diffuse = Vector3.Lerp(GameMath.RGBToVector(243,83,0),GameMath.RGBToVector(255,83,0),(float)Math.Sin(4*DefaultTimer.TotalTimeSeconds)*0.5f + 1.0f);
				// The scale swings between 1.175 and 1.225 around 1.2.
				this.Transform.Scale = new Vector3(1.2f + 0.025f*(float)Math.Sin(3*DefaultTimer.TotalTimeSeconds));
				textItem.Transform.Translation = new Vector3(GameMath.RandomVector2(-1f,1f),0);
			}
			else
			{
				// Each update closes 15% of the remaining gap. A scale of 1.2 becomes 1.17, then
				// 1.1445.
				text.FirstMaterial.Diffuse = Vector3.Lerp(text.FirstMaterial.Diffuse,GameMath.RGBToVector(255,228,167),0.15f);
				this.Transform.Scale = Vector3.Lerp(this.Transform.Scale,Vector3.One,0.15f);
				textItem.Transform.Translation = Vector3.Zero;
			}
			base.DoUpdate ();
		}
		public Quasar.Element Element
		{
			get{return this;}
		}

		public float Height
		{
			get{return 70;}
		}

		public override void Dispose ()
		{
			// The null guard means a second Dispose skips the unhooking.
			if(button!=null)
			{
				button.OnInteraction -= OnInteraction;
				button.OnRemoved -= OnRemoved;
			}
			button = null;
			base.Dispose ();
		}
	}
}
