namespace ZalvaTor.Core.Managers
{

    public class WorldManager : Manager<WorldManager>
    {
        /// <summary>
        /// The player, set by the game.
        /// </summary>
        public Player MainPlayer;
    }

}
