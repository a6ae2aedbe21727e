/*
 * Describes one position slot for appointment, either vacant or held by a member, and whether the
 * player may act on it: the player's CanAppoint must be at least the power tied to that position
 * or member.
 */
using System;
using Common.Data;
using Common.Settings;

public class CorpsPositionItemStruct
{
    public CorpsPositionItemStruct(int index, int position)
    {
        AID = string.Empty;
        Name = string.Empty;
        Position = position;
        Index = 0;
        IsClickable = Datas.CorpsData.OwnDatas.OwnMemberStruct.CanAppoint >= SBSettings.CorpsAuthority[position].Power;
    }

    public CorpsPositionItemStruct(int index, MemberStruct member)
    {
        AID = member.AID;
        Name = member.Name;
        Position = member.Position;
        Index = index;
        IsClickable = Datas.CorpsData.OwnDatas.OwnMemberStruct.CanAppoint >= member.Power;
    }

    public string AID { get; private set; }
    public string Name { get; private set; }
    public int Position { get; private set; }
    public int Index { get; private set; }
    public bool IsClickable { get; private set; }

    /// <summary>
    /// Clears the occupant and index but keeps Position and IsClickable, leaving a vacant slot of
    /// the same position.
    /// </summary>
    public void Reset()
    {
        AID = string.Empty;
        Name = string.Empty;
        Index = 0;
    }

    public void SetIndex(int idx)
    {
        Index = idx;
    }

    public string PositionName
    {
        // Position maps to an authority, whose NameID gives the displayed name.
        get { return SBSettings.CorpsDefinition[SBSettings.CorpsAuthority[Position].NameID].StrName; }
    }
}
