/*
 * One shared loader, created in the static constructor. Each LoadStage call builds a new Stage and
 * gives it the player index set last through PlayerIndex, or PlayerIndex.One if none was set.
 */
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic.Mode;


namespace AvatarNinja2.Logic.Stage
{
	class StageLoader:IStageLoader
	{
		static StageLoader instance;
		PlayerIndex playerIndex;
		public static StageLoader Instance
		{
			get { return instance; }
		}

		static StageLoader()
		{
			instance = new StageLoader();
		}

		public PlayerIndex PlayerIndex
		{
			set { this.playerIndex = value; }
		}

		public IStage LoadStage()
		{
			Stage stage = new Stage();
			stage.SetPlayer(playerIndex);
			return stage;
		}
	}

}
