// Stand-in for the engine's game base (Quasar.GameUtils.Game.BaseGame): start order, the current
// section and extra sections run each frame, section switches at frame end, finish and dispose.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Sections;
using Quasar.Global;

namespace Quasar.GameUtils.Game
{
    public abstract class BaseGame
    {
        /// <summary>Engine states below 10 (the game's own states start at 10).</summary>
        public static class States
        {
            public const int Paused = 1;
        }

        protected int state;
        GameSection nextSection;
        int? nextSectionId;
        internal GameSection CurrentSection { get; private set; }
        internal readonly List<ExtraSection> ExtraSections = new List<ExtraSection>();
        internal bool Finished { get; private set; }

        protected BaseGame(string containerName, bool useStorage)
        {
            Quasar.GameUtils.Storage.StorageManager.ContainerName = containerName;
        }

        /// <summary>A section built elsewhere (e.g. by the loader): switched to at frame end without init.</summary>
        public GameSection NextGameSection { set { nextSection = value; } }
        /// <summary>A section id: built through GetSection and initialised at frame end.</summary>
        public int NextGameSectionId { set { nextSectionId = value; } }

        protected virtual void LoadTemplate() { }
        public virtual void LoadConfig() { }
        protected virtual void PreloadThings() { }
        public virtual void InitGame() { }
        protected void preloadAssetDir(string dir) { }

        public virtual GameSection GetSection(int sectionId) { return null; }

        protected virtual void LoadSection(GameSection section, bool initSection)
        {
            GameSection old = CurrentSection;
            if (old != null) old.Dispose();
            CurrentSection = section;
            state = section.Id;
            if (initSection) section.InitSection();
        }

        protected virtual bool IsSignInSafe(PlayerIndex playerIndex, int state) { return true; }
        protected virtual bool IsMenuState(int state) { return true; }

        public virtual void MainLoop()
        {
            if (CurrentSection != null)
            {
                CurrentSection.MainLoop();
                CurrentSection.UpdateScenes();
            }
            foreach (ExtraSection extra in ExtraSections.ToArray())
            {
                extra.MainLoop();
                extra.UpdateScenes();
            }
        }

        public void GoToMainMenu() { NextGameSectionId = 0; }
        public void FinishGame() { Finished = true; }

        public void AddExtraSection(ExtraSection section)
        {
            if (section == null || ExtraSections.Contains(section)) return;
            ExtraSections.Add(section);
            if (!section.Initialised) section.InitSection();
        }

        public void RemoveExtraSection(ExtraSection section) { ExtraSections.Remove(section); }

        public virtual void Dispose()
        {
            if (CurrentSection != null) CurrentSection.Dispose();
            CurrentSection = null;
            foreach (ExtraSection extra in ExtraSections.ToArray()) extra.Dispose();
            ExtraSections.Clear();
            Engine.RunDisposeHandlers();
        }

        /// <summary>Start order: template, config, preload, init, then section 0 (initialised).</summary>
        internal void Start()
        {
            LoadTemplate();
            LoadConfig();
            PreloadThings();
            InitGame();
            LoadSection(SectionById(0), true);
        }

        /// <summary>Frame end: a section set through NextGameSection wins over one set by id.</summary>
        internal void SwitchSection()
        {
            GameSection section = nextSection;
            int? id = nextSectionId;
            nextSection = null;
            nextSectionId = null;
            if (section != null) LoadSection(section, false);
            else if (id.HasValue) LoadSection(SectionById(id.Value), true);
        }

        GameSection SectionById(int id)
        {
            GameSection section = GetSection(id);
            if (section == null) throw new InvalidOperationException("The game has no section with id " + id);
            return section;
        }
    }
}
