/*
 * Base game data that loads its stage through the StageLoader singleton and exposes the loaded
 * stage as Stage.Stage, which is null if the loaded stage is of another type.
 */
using Quasar.GameUtils.Logic.Mode;
using AvatarNinja2.Logic.Stage;

namespace AvatarNinja2.Logic.Mode
{
    abstract class BaseGameData : GameData
    {
        public new Stage.Stage Stage
        {
            get
            {
                return base.Stage as Stage.Stage;
            }
        }

        public BaseGameData(PersistentGameData persistentData)
            : base(persistentData)
        {

        }

        protected override IStage DoLoadStage()
        {
            return StageLoader.Instance.LoadStage();
        }
    }
}
