/*
 * Builds and drives the 3D scene for a running stage. The constructor sets up the camera, a light
 * attached to it, four background scenes of which one is visible at a time, entity and player
 * renderers, particle systems and sounds, and it subscribes to stage events. Those events fire
 * particle bursts and sounds, and each level passed can rotate the background. Every Update snaps
 * the background to the player, fades a looping saw sound by distance to wood hazards and eases
 * the light colour toward the colour for the current level. Dispose releases the audio objects
 * created here.
 */
using System;
using System.Collections.Generic;
using AvatarNinja2.Config;
using AvatarNinja2.Items.Game;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar;
using Quasar.Audios;
using Quasar.Elements;
using Quasar.Elements.Cameras;
using Quasar.Global;
using Quasar.Particles;
using Quasar.Xml;

namespace AvatarNinja2.Scenes
{
  class StageScene : Scene
  {
    Stage stage;
    Element bgElement;
    Camera invertedCamera;
    PlayerItem playerItem;
    EntitiesItem entities;
    Light light;
    ShadowsItem shadows;
    GameCamera gameCamera;
    List<Element> bgListElement;
    /// <summary>
    /// Index into bgListElement of the one visible background. It starts at 0, so the first scene
    /// loaded is shown first.
    /// </summary>
    int currentBgElement;
    public Camera InvertedCamera { get { return invertedCamera; } }
    public Texture2D Reflection { set { SetReflection(value); } }
    public GameCamera GameCamera { get { return gameCamera; } }

    ParticleSystem woodHitParticles, woodBrokenParticles, coinParticles;
    SimpleAudio treeBreakAudio;
    PooledAudio coinAudio;
    SimpleAudio sawAudio;

    /// <summary>
    /// The hue cycles every 20 levels at fixed saturation and value. For example, level 25 gives 25
    /// % 20 = 5 and a hue of 5/19 ≈ 0.26. Level 19 gives hue 1.0, and level 20 wraps back to 0.
    /// </summary>
    public static void GetLightingConditions(uint level, out Vector3 desiredColor)
    {
      desiredColor = GameMath.HSVtoRGB(new Vector3((level % 20) / 19f, 0.2f, 1.0f));
    }

    public StageScene(Stage stage)
    {
      this.stage = stage;
      
      gameCamera = new GameCamera(stage);
      Camera = gameCamera;
      Add(gameCamera);

      light = new Light(new Vector3(0.982f, 0.849f, 0.715f));
      light.Ambient = new Vector3(0.982f, 0.849f, 0.715f);
      light.Specular = new Vector3(0.982f, 0.849f, 0.715f);
      light.Attenuation = new Vector3(1, 0, 0);
      light.Transform.Translation = new Vector3(-50, 50, 10);
      // Aims the light from its position mirrored in Z toward the origin. Because the light is a
      // child of gameCamera, it moves with the camera.
      light.Transform.Rotation = Quaternion.CreateFromRotationMatrix(Matrix.CreateLookAt(light.Transform.Translation * new Vector3(1,1,-1), Vector3.Zero, Vector3.UnitY));
      gameCamera.addChild(light);
      addLight(light);

      bgListElement = new List<Element>();

      bgListElement.Add(ElementLoader.Load("Scenes/Forest_Scene"));
      bgListElement.Add(ElementLoader.Load("Scenes/China_Scene"));
      bgListElement.Add(ElementLoader.Load("Scenes/Rice_Scene"));
      bgListElement.Add(ElementLoader.Load("Scenes/Bridge_Scene"));
      
      bgElement = new Element();
      Add(bgElement);
      foreach (Element e in bgListElement)
      {
        bgElement.addChild(e);
        e.Visible = false;
      }
      // Every background was hidden in the loop above, so only the current one is visible.
      bgListElement[currentBgElement].Visible = true;
      stage.OnLevelPassed += stage_OnLevelPassed;

      sawAudio = new SimpleAudio(SoundEffectManager.SoundEffects["Saw"]);
      sawAudio.Volume = 0;
      sawAudio.Loop = true;
      // The looping saw sound starts silent and keeps playing. Update only changes its volume.
      sawAudio.Start();

      treeBreakAudio = new SimpleAudio(SoundEffectManager.SoundEffects["TreeBreak"]);

      shadows = new ShadowsItem(stage);
      shadows.setLayer("Shadow");
      Add(shadows);

      playerItem = new PlayerItem(stage);
      Add(playerItem);

      entities = new EntitiesItem(stage);
      Add(entities);

      invertedCamera = new InvertedCamera(gameCamera);
      Add(invertedCamera);

      woodHitParticles = ParticleSystem.Load("WoodHit");
      Add(woodHitParticles);
      stage.OnShurikenHit += OnShurikenHit;

      woodBrokenParticles = ParticleSystem.Load("BrokenWood");
      Add(woodBrokenParticles);

      // The second argument is 5 here, compared with one-shot SimpleAudio for the other effects,
      // so that rapid coin pickups can each start a sound.
      coinAudio = new PooledAudio(SoundEffectManager.SoundEffects["Coin"], 5);

      coinParticles = ParticleSystem.Load("CoinFlare");
      Add(coinParticles);
      stage.OnBonus += stage_OnBonus;

      Add(new RandomAvatar(stage));
      Vector3 desiredColor;
      GetLightingConditions(stage.HazardsManager.CurrentLevel, out desiredColor);
      // Starts the light exactly at the current level's colour, so the lerp in Update has no
      // initial fade.
      currentLightColor = desiredColor;
      light.Ambient = light.Diffuse = light.Specular = desiredColor;
    }

    void stage_OnBonus(Stage stage, Bonus bonus)
    {
      coinParticles.Burst(bonus.WorldPosition);
      // Special bonuses play the coin sound at 1.5× speed and normal ones at 1×.
      coinAudio.Speed = bonus.IsSpecial ? 1.5f : 1.0f;
      coinAudio.Volume = 0.5f;
      coinAudio.Start();
    }

    void OnShurikenHit(Stage s, Hazard h, bool destroyed)
    {
      if (h.HazardType == Hazard.HazardTypes.StrongWall)
      {
        // The hit burst is raised to 0.38 of the hazard's height above its position. Only
        // StrongWall hits get it, while any destroyed hazard gets the broken-wood burst.
        woodHitParticles.Burst(h.WorldPosition + new Vector3(0, 0.38f * GameGlobals.HazardHeight(h.HazardType), 0));
      }
      if (destroyed)
      {
        woodBrokenParticles.Burst(h.WorldPosition);
        if (h.HazardType == Hazard.HazardTypes.StrongWall) treeBreakAudio.Start();
      }
    }

    void SetReflection(Texture2D value)
    {
      foreach (Element e in bgListElement)
      {
        // Backgrounds without a RenderItem named Water are skipped. Each one that has it moves to
        // the Reflection layer and uses the given texture.
        RenderItem r = e.FindNodeWithName("Water") as RenderItem;
        if (r != null)
        {
          r.setLayer("Reflection");
          r.Mesh.Texture = value;
        }
      }
    }

    void stage_OnLevelPassed(Stage obj)
    {
      // Switches on levels 1, 5, 9 and so on, that is, once every four levels.
      if ((obj.HazardsManager.CurrentLevel - 1) % 4 == 0) nextBackground();
    }

    void nextBackground()
    {
      // The post-increment hides the current background before advancing. With four backgrounds,
      // index 3 becomes 4 and then wraps to 0.
      bgListElement[currentBgElement++].Visible = false;
      if (currentBgElement >= bgListElement.Count) currentBgElement = 0;
      bgListElement[currentBgElement].Visible = true;
    }

    Vector3 currentLightColor;

    public Vector3 CurrentLightColor
    {
      get { return currentLightColor; }
    }

    public override void Update()
    {
      // Integer division snaps the background to multiples of 500. An X of 1234.7 truncates to
      // 1234, and 1234 / 500 × 500 gives 1000.
      bgElement.Transform.Translation = new Vector3((int)playerItem.Transform.Translation.X / 500 * 500, 0, 0);

      bool woodAhead = false;
      foreach(Hazard h in stage.Hazards)
      {
        if (h.HazardType == Hazard.HazardTypes.HighWood || h.HazardType == Hazard.HazardTypes.LowWood)
        {
          // Only HighWood and LowWood hazards count. Any whose X minus the player's X is under 7.5
          // makes the saw fade in, and the loop stops at the first match.
          if (h.Position.X - stage.Player.Position.X < 7.5f) woodAhead = true;
        }
        if (woodAhead) break;
      }
      sawAudio.Volume = GameMath.Damping(sawAudio.Volume, woodAhead ? 1f : 0f, 0.95f);

      Vector3 desiredColor;
      GetLightingConditions(stage.HazardsManager.CurrentLevel, out desiredColor);
      // Each Update closes 1% of the gap to the level colour, so a level change blends in
      // gradually instead of jumping.
      currentLightColor = Vector3.Lerp(currentLightColor, desiredColor, 0.01f);
      light.Ambient = light.Diffuse = light.Specular = currentLightColor;
      
      base.Update();
    }
    public override void Render()
    {
      base.Render();
    }
    public override void Dispose()
    {
      stage = null;
      // The null checks and clearing make a second Dispose call skip the audio objects already
      // released.
      if (coinAudio != null)
      {
        coinAudio.Dispose();
        coinAudio = null;
      }
      if (sawAudio != null)
      {
        sawAudio.Dispose();
        sawAudio = null;
      }
      if (treeBreakAudio != null)
      {
        treeBreakAudio.Dispose();
        treeBreakAudio = null;
      }
      base.Dispose();
    }
  }
}
