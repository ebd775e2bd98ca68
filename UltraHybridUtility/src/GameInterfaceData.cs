/*
 * Holds lists of coin-in and coin-out values for a game interface and tells whether they differ
 * from an earlier snapshot.
 */
namespace UltraHybridUtility
{
    struct GameInterfaceData
    {
        #region Variables

        private List<uint> _gameCoinIn;
        private List<uint> _gameCoinOut;

        #endregion


        #region Constructors

        public GameInterfaceData()
        {
            _gameCoinIn = new List<uint>();
            _gameCoinOut = new List<uint>();

            // Runs after both lists exist, because Clear calls Clear on each list.
            Clear();
        }

        #endregion


        #region Functions

        public List<uint> GameCoinIn
        {
            readonly get { return _gameCoinIn; }
            set { _gameCoinIn = value; }
        }

        public List<uint> GameCoinOut
        {
            readonly get { return _gameCoinOut; }
            set { _gameCoinOut = value; }
        }

        public void Clear()
        {
            GameCoinIn.Clear();
            GameCoinOut.Clear();
        }

        /// <summary>
        /// Order matters here: the same values in another order count as a change. Copying the
        /// struct copies only the list references, so a snapshot taken by plain assignment shares
        /// its lists with this value.
        /// </summary>
        public bool HasChanges(GameInterfaceData lastSave)
        {
            bool gameCoinInChanged = GameCoinIn.SequenceEqual(lastSave.GameCoinIn) == false;
            bool gameCoinOutChanged = GameCoinOut.SequenceEqual(lastSave.GameCoinOut) == false;

            return gameCoinInChanged || gameCoinOutChanged;
        }

        #endregion
    }
}
