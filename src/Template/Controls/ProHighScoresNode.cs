/*
 * Draws a page of a ProHighScores board as text meshes fixed at construction: a 760 by 400 panel,
 * a title, three column headers and one row of four texts per entry on a page. DoUpdate watches
 * the control's CurrentBoard and CurrentPage, and UpdateData rewrites the rows from GetEntry(i),
 * numbering them from BaseItem. The node keeps no score data of its own and reads everything
 * through the highScores reference it is given.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Global;
using Quasar.Language;
using Quasar.Meshes.Text;
using Quasar.GameUtils.Meshes;
using Quasar.GameUtils.Template;
using AvatarNinja2.Scores;

namespace AvatarNinja2.Template.Controls
{
    /// <summary>
    /// Board of the ProHighScores control: the board name with arrows, column headers and five
    /// rows, refilled only when the board or the page changes.
    /// </summary>
    class ProHighScoresNode : RenderItem
    {
        private ProHighScores highScores;
        private TextMesh board;
        private List<ProHighScoreEntry> entries = new List<ProHighScoreEntry>();

        public ProHighScoresNode(ProHighScores highScores)
        {
            this.highScores = highScores;

            addMesh(new HUDRectangle(new Vector2(760, 400)));
            addMesh(new HUDDetailRectangle(new Vector2(720, 360)));

            board = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(0f, 160f), HorizontalAlignment.Center), 40, false);
            board.Diffuse = GameTemplate.DialogTitleColor;
            addMesh(board);

            AddHeader("NAME", -280f, HorizontalAlignment.Left);
            AddHeader("SCORE", 200f, HorizontalAlignment.Center);
            AddHeader("LEVEL", 310f, HorizontalAlignment.Center);

            // Rows sit 45 units apart below the headers at 110.
            for (int i = 0; i < ProHighScores.EntriesPerPage; i++)
            {
                // Row 0 sits at y 60 and each following row 45 lower, so row 4 is at 60 - 180 =
                // -120.
                float y = 60 - 45 * i;
                ProHighScoreEntry entry = new ProHighScoreEntry();
                // The position number is right-aligned to end at x -300, just left of the name
                // column, which starts left-aligned at -280. Numbers of any width therefore line
                // up against the names. Score and level use the same x values as their headers.
                entry.pos = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(-300f, y), HorizontalAlignment.Right), 8, false);
                entry.gamertag = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(-280f, y), HorizontalAlignment.Left), 40, false);
                entry.score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(200f, y), HorizontalAlignment.Center), 20, false);
                entry.level = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(310f, y), HorizontalAlignment.Center), 8, false);
                entries.Add(entry);
                addMesh(entry.pos);
                addMesh(entry.gamertag);
                addMesh(entry.score);
                addMesh(entry.level);
            }
        }

        private void AddHeader(string key, float x, HorizontalAlignment alignment)
        {
            TextMesh text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(x, 110f), alignment), 40, false);
            text.Diffuse = GameTemplate.DialogTitleColor;
            text.Text = LanguageManager.Texts[key];
            addMesh(text);
        }

        /// <summary>
        /// -1 never matches a real board, so the first update always fills the rows.
        /// </summary>
        private int lastBoard = -1;
        private int lastPage = -1;

        protected override void DoUpdate()
        {
            // Both values are compared so that moving to another board at the same page number
            // still refills the rows.
            if (highScores.CurrentBoard != lastBoard || highScores.CurrentPage != lastPage)
            {
                lastBoard = highScores.CurrentBoard;
                lastPage = highScores.CurrentPage;
                UpdateData();
            }
            base.DoUpdate();
        }

        /// <summary>
        /// Rows past the last entry are blanked; on the world board the local scores are tinted.
        /// </summary>
        private void UpdateData()
        {
            // The arrows show which way the board can change: board 0 gives "Name >", board 1
            // gives "< Name >" and board 2 gives "< Name".
            board.Text = string.Format("{0}{1}{2}", lastBoard > 0 ? "< " : "", highScores.BoardName, lastBoard < 2 ? " >" : "");
            for (int i = 0; i < entries.Count; i++)
            {
                ProHighScoreEntry entry = entries[i];
                GameHighscore highscore = highScores.GetEntry(i);
                if (highscore == null)
                {
                    // All four texts are cleared together so a shorter page keeps nothing from the
                    // page drawn before it.
                    entry.pos.Text = entry.gamertag.Text = entry.score.Text = entry.level.Text = "";
                    continue;
                }
                // The shown rank is BaseItem + i + 1; for example, BaseItem 10 on row 2 shows
                // "13.".
                entry.pos.Text = GameMath.IntToString(highScores.BaseItem + i + 1) + ".";
                entry.gamertag.Text = highscore.Gamer;
                entry.score.Text = GameMath.LongToString(highscore.Score, "#,0");
                entry.level.Text = GameMath.UIntToString(highscore.MaxLevel);
                // The colour is set on every filled row, including back to white (Vector3.One).
                // This is needed because a row reused on another board or page may have been
                // tinted before.
                entry.pos.Diffuse = entry.gamertag.Diffuse = entry.score.Diffuse = entry.level.Diffuse = highScores.IsGlobal && highscore.IsLocal ? GameTemplate.DialogTitleColor : Vector3.One;
            }
        }
    }
}
