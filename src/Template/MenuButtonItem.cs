using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GUI.Elements;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using Quasar.Textures;

namespace AvatarNinja2.Template
{
	/// <summary>
	/// Main menu entry: the button's label in the menu font over a plate that fades in while the
	/// button has focus.
	/// </summary>
	public class MenuButtonItem : GroupControlElement
	{
		Button button;
		protected TextMesh text;
		RenderItem plate;

		public MenuButtonItem(Button button):base(button)
		{
			this.plate = new RenderItem(new Sized2DRectangleMesh(new Vector2(400,64),TextureManager.Textures["HUD/Menu_SelectedItem"]));
			this.plate.Alpha = 0.0f;
			this.addChild(this.plate);

			this.text = new TextMesh(ExtendedGameTemplate.MenuFont,new TextDrawProperties(1.0f,Vector2.Zero,HorizontalAlignment.Center),30);
			this.text.Offset = new Vector2(0.0f,5.0f);
			this.text.Text = button.Text;
			this.addChild(new RenderItem(this.text));

			this.button = button;
			button.OnInteraction += this.OnInteraction;
			button.OnRemoved += OnRemoved;
		}

		/// <summary>
		/// A removed button takes its entry off the menu.
		/// </summary>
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
			// Plate, colour and scale ease 15% per frame toward the focused or resting look.
			bool focused = button.Focused;
			plate.Alpha = MathHelper.Lerp(plate.Alpha,focused?1.0f:0.0f,0.15f);
			text.FirstMaterial.Diffuse = Vector3.Lerp(text.FirstMaterial.Diffuse,focused?Vector3.One:GameMath.RGBToVector(255,228,167),0.15f);
			this.Transform.Scale = Vector3.Lerp(this.Transform.Scale,new Vector3(focused?1.1f:1.0f),0.15f);
			base.DoUpdate ();
		}

		public override void Dispose ()
		{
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
