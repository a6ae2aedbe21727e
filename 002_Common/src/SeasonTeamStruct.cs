/*
 * Reads a team record from a Json array of id, name and captain id. Until SetData runs it holds 0,
 * an empty string and 0, and Index is fixed at construction.
 */
using System;

using Engine.Utility;
using Engine.Datas;




public class SeasonTeamStruct
{
    private Json _data;

    public SeasonTeamStruct( int index )
    {
        Index = index;
        _data = new object[] { 0, string.Empty, 0 };
    }

    public void SetData( Json data ) { _data = data; }

    public string Id        { get { return _data[0].StringValue; } }
    public string Name      { get { return _data[1].StringValue; } }
    public int CaptainId    { get { return _data[2].IntValue; } }
    public int Index        { get; private set; }
}
