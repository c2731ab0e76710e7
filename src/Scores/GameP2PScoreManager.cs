/*
 * A lazily created shared score manager for GameHighscore entries, with a GameScoreOrganizer as
 * its organizer. The static Enabled flag hides the base property. Its setter also passes the value
 * to the instance if one exists, and the getter creates the instance with the current flag.
 * SetNewScore wraps a player's result as a local score with the player's name and the current
 * time.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using Quasar;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Player;
using Quasar.GameUtils.XBLIG.Scores;

namespace AvatarNinja2.Scores
{
    class GameP2PScoreManager : XBLIGScoreManager<GameHighscore>
    {

	private static bool enabled = true;

	private static GameP2PScoreManager instance;

	public static GameP2PScoreManager Instance
	{
	    get
	    {
		if(instance == null)
		    instance = new GameP2PScoreManager(null,enabled);

		return instance;
	    }
	}

	

        public new GameScoreOrganizer ScoreOrganizer
        {
            // The constructor always passes a GameScoreOrganizer, so this cast returns that
            // object.
            get { return base.ScoreOrganizer as GameScoreOrganizer; }
        }

        public void SetNewScore(PlayerIndex player, long score, uint maxLevel)
        {
	    base.SetNewScore(new GameHighscore(player.GetPlayerName(),score,DateTime.Now, maxLevel,true));
	}

        protected GameP2PScoreManager(NetworkSessionProperties identifier, bool enabled)
            : base(identifier, new GameScoreOrganizer())
        {
            base.Enabled = enabled;
        }

	public static new bool Enabled
	{
	    get
	    {
		return enabled;
	    }
	    set
	    {
		if(instance != null)
		    ((XBLIGScoreManager<GameHighscore>)instance).Enabled = value;

		enabled = value;
	    }
	}


    }
}
