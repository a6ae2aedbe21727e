/*
 * Wraps one row of the enhance item settings table and derives display values from it: the
 * localized name, the ability enum, the Mete value, the icon path and a version number parsed from
 * the icon. The row comes either from a lookup by config id or directly from the caller. Number is
 * 0 here, and subclasses such as EnhanceItemDB override it with a real quantity.
 */
using UnityEngine;
using Common.Settings.Tables;
using Common;
using Common.EnhanceItem.Enums;
using Common.Settings;

namespace Common.EnhanceItem
{
    public class EnhanceItemBase
    {
        public EnhanceItemBase(int configID ) 
        {
            SettingsData = SBSettings.EnhanceItem.GetNewRowData(configID);
            // An unknown id only logs an error, so construction still completes with a null
            // SettingsData, and every getter below dereferences it.
            if (SettingsData == null)
            {
                DebugEx.LogError("EnhanceItem Error : 出現未知的強化道具編號 <", configID, ">");
            }
        }
        public EnhanceItemBase(EnhanceItemTable.Row data)
        {
            SettingsData = data;
        }

        public EnhanceItemTable.Row SettingsData { get; protected set; }

        public int                          Id          { get { return SettingsData.Id; } }
        public string                       Name        { get { return SBSettings.String[SettingsData.NameId].Msg; } }
        public int                          AbilityId   { get { return SettingsData.AbilityId; } }
        public EnhanceItemAbility           Ability     { get { return (EnhanceItemAbility)AbilityId; } }
        public int                          Mete        { get { return SettingsData.Mete; } }
        public string                       Path        { get { return SettingsData.Icon; } }
        /// <summary>
        /// Takes the text after the first '=' in Icon, then the part before its first '_', and
        /// parses it as an int, so an Icon of "x=3_a" yields 3. Icon needs at least one '=' and a
        /// numeric first segment, or this throws.
        /// </summary>
        public int                          Ver         { get { string[] s = SettingsData.Icon.Split('='); string[] n = s[1].Split('_'); return int.Parse(n[0]); } }
        public virtual int Number
        {
            get { return 0; }
        }
        /// <summary>
        /// Returns one of four localized strings chosen by ability, or an empty string for any
        /// other ability value.
        /// </summary>
        public string GetMeteStr
        {
            get
            {
                string TempColor = string.Empty;
                switch (Ability)
                {
                    case EnhanceItemAbility.MENTAL:
                        TempColor = SBSettings.String[1944].Msg;
                        break;
                    case EnhanceItemAbility.CONTACT:
                        TempColor = SBSettings.String[1941].Msg;
                        break;
                    case EnhanceItemAbility.AGILITY:
                        TempColor = SBSettings.String[1943].Msg;
                        break;
                    case EnhanceItemAbility.POWER:
                        TempColor = SBSettings.String[1942].Msg;
                        break;
                }
                return TempColor;
            }
        }
    }
}
