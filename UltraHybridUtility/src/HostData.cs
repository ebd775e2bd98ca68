/*
 * Holds a host's two location lines and its maximum cashout, and reports whether any of them
 * differ from a previously saved copy. Clear and the constructor set the same values, so a fresh
 * value and a cleared one compare equal in HasChanges.
 */
namespace UltraHybridUtility
{
    struct HostData
    {
        #region Variables

        private string _locationLine1;
        private string _locationLine2;
        /// <summary>
        /// Starts at, and is reset to, the library's default rather than zero.
        /// </summary>
        private uint _maxCashout;

        #endregion


        #region Constructors

        public HostData()
        {
            _locationLine1 = "";
            _locationLine2 = "";
            // The same default as Clear, so a fresh value and a cleared one compare equal in
            // HasChanges.
            _maxCashout = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_DEFAULT;
        }

        #endregion


        #region Functions

        public string LocationLine1
        {
            readonly get { return _locationLine1; }
            set { _locationLine1 = value; }
        }

        public string LocationLine2
        {
            readonly get { return _locationLine2; }
            set { _locationLine2 = value; }
        }

        public uint MaxCashout
        {
            readonly get { return _maxCashout; }
            set { _maxCashout = value; }
        }

        /// <summary>
        /// Restores exactly the values the constructor sets.
        /// </summary>
        public void Clear()
        {
            LocationLine1 = "";
            LocationLine2 = "";
            MaxCashout = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_DEFAULT;
        }

        /// <summary>
        /// Strings compare by value with !=, so a null line differs from an empty one. Example: if
        /// the saved cashout is the default and the current one is the default plus one, the result
        /// is true.
        /// </summary>
        public bool HasChanges(HostData lastSave)
        {
            bool LocationLine1Changed = LocationLine1 != lastSave.LocationLine1;
            bool LocationLine2Changed = LocationLine2 != lastSave.LocationLine2;
            bool MaxCashoutChanged = MaxCashout != lastSave.MaxCashout;

            return LocationLine1Changed || LocationLine2Changed || MaxCashoutChanged;
        }

        #endregion
    }
}
