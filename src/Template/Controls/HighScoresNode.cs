/*
 * Shows one page of a HighScores table. The constructor builds the selector item, the background
 * rectangles, the column headers and one reusable row of three text meshes for each of
 * EntriesPerPage entries. DoUpdate compares the selector's option, page and period with the values
 * seen last frame, and refills the rows only when one of them changed. The refill writes the rank,
 * name, level and score of each available entry and blanks the rows beyond the end of the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Elements;
using Quasar.GUI.Controls;
using Quasar.GUI.Elements;
using Quasar.GameUtils.Scores;
using Quasar.Global;
using Quasar.GameUtils.Template;

using Quasar.GUI;
using AvatarNinja2.Scores;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Render;
using Microsoft.Xna.Framework.Input;
using Quasar.Meshes;
using Quasar.GameUtils.Meshes;
using Quasar.GameUtils.Audio;
using Quasar.Render.Filters;
using Quasar.Meshes.Text;
using Quasar.Language;

namespace AvatarNinja2.Template.Controls
{
    class HighScoresNode : GroupControlElement
    {
        /// <summary>
        /// The text meshes for one row. They are created once and only their text and colour change
        /// between pages.
        /// </summary>
        class HighScoreEntry
        {
            public TextMesh score;
            public TextMesh level;
            public TextMesh gamertag;
        }
            

        private HighScores selector;
        private SettingsSelectorItem selectorItem;
        private List<HighScoreEntry> entries = new List<HighScoreEntry>();

        public HighScoresNode(HighScores selector)
            : base(selector)
        {
            Element upperElement = new Element();
            // The selector item is offset by -235 on Y, apart from the table.
            upperElement.Transform.Translation = new Vector3(0, -235, 0);
            selectorItem = new SettingsSelectorItem(selector);
            upperElement.addChild(selectorItem);
            addChild(upperElement);

            RenderItem rend = new RenderItem();
            HUDRectangle rectangle = new HUDRectangle(new Vector2(680, 315));
            HUDDetailRectangle detailRectangle = new HUDDetailRectangle(new Vector2(640, 275));
            rend.addMesh(rectangle);
            rend.addMesh(detailRectangle);

            for (int i = 0; i < HighScores.EntriesPerPage; i++)
            {
                HighScoreEntry entry = new HighScoreEntry();
                // Rows step 45 units down from Y 80: row 0 sits at 80, row 1 at 35 and row 2 at
                // -10. The name is left-aligned at X -305, and the score and level are centred at
                // X 200 and 270.
                entry.score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(200f, 80 - 45 * i), HorizontalAlignment.Center), 40, false);
                entry.gamertag = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(-305f, 80 - 45 * i), HorizontalAlignment.Left), 40, false);
                entry.level = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(270f, 80 - 45 * i), HorizontalAlignment.Center), 40, false);
                entries.Add(entry);
                rend.addMesh(entry.score);
                rend.addMesh(entry.gamertag);
                rend.addMesh(entry.level);
            }

            // The headers sit at Y 120, 40 above the first row.
            TextMesh text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(200f, 120f), HorizontalAlignment.Center), 40, false);
            text.Diffuse = GameTemplate.DialogTitleColor;
            text.Text = LanguageManager.Texts["SCORE"];
            rend.addMesh(text);

            text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(300f, 120f), HorizontalAlignment.Center), 40, false);
            text.Diffuse = GameTemplate.DialogTitleColor;
            text.Text = LanguageManager.Texts["LEVEL"];
            rend.addMesh(text);

            text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(-305f, 120f), HorizontalAlignment.Left), 40, false);
            text.Diffuse = GameTemplate.DialogTitleColor;
            text.Text = LanguageManager.Texts["NAME"];
            rend.addMesh(text);

            // Shifts the whole table, background included, by -45 on Y.
            rend.Transform.Translation = new Vector3(0, -45, 0);

            addChild(rend);

            this.selector = selector;

        }

        /// <summary>
        /// The starting values -2 and -1 make the first DoUpdate load data unless the selector
        /// reports those same values.
        /// </summary>
        private int lastOption = -2;
        private int lastPage = -1;
        private ScorePeriod lastPeriod = ScorePeriod.All;

        protected override void DoUpdate()
        {
            int newOption = selector.CurrentOption;
            int newPage = selector.CurrentPage;
            ScorePeriod newPeriod = selector.ScorePeriod;
            if (newOption != lastOption || newPage != lastPage || newPeriod != lastPeriod)
            {
                UpdateData(newOption);
            }
            lastPage = newPage;
            lastOption = newOption;
            lastPeriod = newPeriod;
            base.DoUpdate();
        }

        private void UpdateData(int option)
        {
            // Rows are filled from the start of the list returned by GetEntries.
            List<GameHighscore> scores = selector.GetEntries();
            // The bound is the smaller of the row count and the score count. A null score skips
            // its row, which keeps that row's previous text.
            for (int i = 0; i < Math.Min(entries.Count, scores.Count); i++)
            {
                HighScoreEntry entry = entries[i];
                GameHighscore highscore = scores[i];
                if (highscore == null)
                {
                    continue;
                }
                // The rank counts from the page's BaseItem: with BaseItem 10, row 0 reads "11.
                // name".
                entry.gamertag.Text = string.Format("{0}. {1}", GameMath.IntToString(i + selector.BaseItem + 1), highscore.Gamer);
                entry.level.Text = GameMath.UIntToString(highscore.MaxLevel);
                entry.score.Text = GameMath.LongToString(highscore.Score, "#,0");
                // In the global view, scores marked IsLocal use the title colour; every other row
                // is white (Vector3.One).
                entry.score.Diffuse = entry.level.Diffuse = entry.gamertag.Diffuse = selector.IsGlobal && highscore.IsLocal ? GameTemplate.DialogTitleColor : Vector3.One;

            }
            // Blanks the rows past the last score. When scores.Count is at least entries.Count,
            // this loop does not run.
            for (int i = scores.Count; i < entries.Count; i++)
            {
                HighScoreEntry entry = entries[i];
                entry.gamertag.Text = "";
                entry.score.Text = "";
                entry.level.Text = "";
            }
        }



        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Returns the node itself.
        /// </summary>
        public Element Element
        {
            get { return this; }
        }
    }
}
