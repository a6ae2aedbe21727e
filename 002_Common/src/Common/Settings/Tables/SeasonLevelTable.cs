/*
 * Converts season experience into a rank level from 1 to 40, and into that rank's display name,
 * using the thresholds in SBSettings.Level[30]. ExpToLv scans down from 40 for the highest
 * threshold reached. NextExp scans up for the first threshold not yet reached. Both return 1
 * before settings are loaded.
 */
namespace Common.Settings.Tables
{
    /// <summary>
    /// 天梯段位數據
    /// </summary>
    public class SeasonLevelTable : TableBase<SeasonLevelTable.Row>
    {
        public int ExpToLv(int exp)
        {
            if(Engine.Settings.SettingsManager.IsLoaded)
            {
                LevelTable.Row bLevelRow = SBSettings.Level[30];
                // With thresholds 0, 100 and 250 for levels 1 to 3, exp 180 gives level 2. Exp
                // below level 1's threshold also returns 1.
                for (int i = 40; i >= 1; i--)
                {
                    if (exp >= bLevelRow.Value(i))
                    {
                        return i;
                    }
                }
            }

            return 1;
        }

        public int NextExp(int exp)
        {
            if (Engine.Settings.SettingsManager.IsLoaded)
            {
                LevelTable.Row bLevelRow = SBSettings.Level[30];
                for (int i = 1; i <= 40; i++)
                {
                    int expValue = bLevelRow.Value(i);

                    if (exp < expValue)
                    {
                        return expValue;
                    }
                }

                // At or beyond the level-40 threshold, that threshold itself is returned.
                return bLevelRow.Value(40);
            }

            return 1;
        }

        public string ExpToName(int exp)
        {
            return ExpLvToName(ExpToLv(exp));
        }

        public string ExpLvToName(int expLv)
        {
            // Before settings load, the name is built from a fixed format string instead of the
            // SeasonLevel table.
            return Engine.Settings.SettingsManager.IsLoaded ? SBSettings.SeasonLevel[expLv].Name : 
                StringExtension.ExCombineString("Lv{1}將軍", expLv);
        }

        public class Row : TableRowBase
        {
            public string Name
            {
                get { return _data["level"].StringValue; }
            }
        }
    }
}
