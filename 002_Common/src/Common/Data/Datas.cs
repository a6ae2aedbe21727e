/*
 * Holds one static instance of each game data object and exposes them through read-only static
 * properties. ExInitialize runs the base GameDatasManager initialization, then creates every data
 * object except EliteData and registers each one in the inherited _datasList. ExClear runs the
 * base Clear and then ExInitialize again. Until ExInitialize has run, every property except
 * EliteData returns null, so it must be called before any code reads Datas.UserData or the others.
 */
using Engine.Datas;
using Engine.GameDatas;

namespace Common.Data
{
    public class Datas : GameDatasManager
    {
        private static LoginData      _loginData;
        private static UserData       _userData;
        private static ChipData       _chipData;
        private static PlayerData     _playerData;
        private static BattleDatas    _battleDatas;
        private static WarData        _warData;
        private static SeasonData     _seasonData;
        /// <summary>
        /// Built once by this field initializer rather than in ExInitialize, so it is never added
        /// to _datasList and ExClear does not replace this instance.
        /// </summary>
        private static EliteData      _eliteData      = new EliteData();
        private static PVPData        _pvpData;
        private static LoginRewardData _loginRewardData;
        private static CorpsData      _corpsData;
        private static ActivityData    _activityData;
        private static BookData        _bookData;
        private static AtariData       _atariData;
        private static StationData     _stationData;

        #region properties
        public static LoginData      LoginData      { get { return _loginData;}}
        public static UserData       UserData       { get { return _userData;}}
        public static ChipData       ChipData       { get { return _chipData;}}
        public static PlayerData     PlayerData     { get { return _playerData;}}
        public static BattleDatas    BattleDatas    { get { return _battleDatas; } }
        public static WarData        WarData        { get { return _warData; } }
        public static SeasonData     SeasonData     { get { return _seasonData; } }
        public static EliteData      EliteData      { get { return _eliteData; } }
        public static PVPData        PvpData        { get { return _pvpData; } }
        public static LoginRewardData LoginRewardData { get { return _loginRewardData; } }
        public static CorpsData      CorpsData      { get { return _corpsData; } }
        public static ActivityData    ActivityData   { get { return _activityData; } }
        public static BookData        BookData       { get { return _bookData; } }
        public static AtariData       AtariData      { get { return _atariData; } }
        public static StationData     StationData    { get { return _stationData; } }
        #endregion

        public static void ExInitialize()
        {
            // The base initialization runs first, before any of this class's objects are added to
            // _datasList.
            GameDatasManager.Initialize();

            // Each line both assigns the static field and registers that same instance, so the
            // property and the list entry refer to one object.
            _datasList.Add( _loginData = new LoginData() );
            _datasList.Add(    _userData = new UserData() );
            _datasList.Add(    _chipData = new ChipData() );
            _datasList.Add(  _playerData = new PlayerData() );
            _datasList.Add( _battleDatas = new BattleDatas() );
            _datasList.Add(     _warData = new WarData() );
            _datasList.Add(  _seasonData = new SeasonData() );
            _datasList.Add(     _pvpData = new PVPData() );
            _datasList.Add( _loginRewardData = new LoginRewardData() );
            _datasList.Add(  _corpsData  = new CorpsData() );
            _datasList.Add( _bookData = new BookData());
            _datasList.Add( _atariData = new AtariData());
            _datasList.Add( _activityData = new ActivityData());
            _datasList.Add( _stationData = new StationData() );
        }

        public static void ExClear()
        {
            // After the base Clear, ExInitialize builds fresh instances, so references obtained
            // earlier from these properties still point to the old objects.
            GameDatasManager.Clear();
            ExInitialize();
        }
    }
}
