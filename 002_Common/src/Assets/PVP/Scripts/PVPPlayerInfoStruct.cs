/*
 * Holds one opponent's PVP summary: the ID is passed in separately, and JSON positions 0 to 7 map
 * in a fixed order to level, nickname, daily score, image ID, wins, losses, total ability and
 * score.
 */
using Engine.Utility;

namespace Assets.PVP.Scripts
{
    class PVPPlayerInfoStruct
    {
        public PVPPlayerInfoStruct(string id, Json Key)
        {
            ID = id;
            LV = (int)Key[0];
            NickName = (string)Key[1];
            ScoreByDay = (int)Key[2];
            ImageID = (int)Key[3];
            Win = (int)Key[4];
            Lost = (int)Key[5];
            TotalAbility = (int)Key[6];
            Score = (int)Key[7];
        }

        public string ID { get; set; }
        public string NickName { get; set; }
        public int LV { get; set; }
        public int ScoreByDay { get; set; }
        public int ImageID { get; set; }
        public int Win { get; set; }
        public int Lost { get; set; }
        public int Score { get; set; }
        public int TotalAbility { get; set; }
    }
}
