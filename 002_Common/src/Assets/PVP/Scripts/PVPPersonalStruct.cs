/*
 * Unpacks the player's own PVP record from a server JSON array by position and exposes it as
 * properties, with a win percentage computed again on each read.
 */
using Engine.Utility;
using System;

namespace Assets.PVP.Scripts
{
    public class PVPPersonalStruct
    {
        public PVPPersonalStruct(Json ownInfor)
        {
            // The payload is read by position, so it is put into array mode first; index 2 is
            // skipped, so slots 3 to 7 fill the score, ability, morale and streak fields.
            ownInfor.IsArray = true;

            Win  = ownInfor[0].IntValue;
            Failed = ownInfor[1].IntValue;
            ScoreByDay = ownInfor[3].IntValue;//Score
            ScoreByWeek = ownInfor[4].IntValue;
            TotalAbility = ownInfor[5].IntValue;
            Morale = ownInfor[6].IntValue;
            ComboWin = ownInfor[7].IntValue;

            DebugEx.Log("收到ownInfor: ownInfor:", ownInfor);
        }

        public int Win { get; set; }
        public int Failed { get; set; }
        public string WinProbability
        {
            get 
            {
                int TotalNum = Win + Failed;
                // With no games played this is 0/0, which gives NaN and becomes "0" below; 3 wins
                // and 1 loss give 75.
                float num = ((float)Win / (float)TotalNum * 100);

                // Rounded to two decimals with midpoints away from zero, so 2 wins and 1 loss give
                // 66.67.
                string str =
                    (float.IsNaN(num)) ? "0" :
                    Convert.ToString(Math.Round(Convert.ToDouble(num), 2,
                            MidpointRounding.AwayFromZero
                        ));

                return str;
            }
        }

        public int ScoreByDay { get; set; }
        public int ScoreByWeek { get; set; }
        public int TotalAbility { get; set; }
        public int Morale { get; set; }
        public int ComboWin { get; set; }
    }
}
