/*
 * Holds one PVP opponent's listing row; SetData fills every field from the server's id and a
 * positional Json array.
 */
using Engine.Utility;
public class PVPPlayerInfoStructNew
{
    public PVPPlayerInfoStructNew(){}

    public string ID { get; private set; }
    public string NickName {get; private set; }
    public int LV {get; private set;}
    public int ScoreByDay {get; private set;}
    public int ImageID {get; private set;}
    public int Win {get; private set;}
    public int Lost {get; private set;}
    public int Score {get; private set;}
    public int TotalAbility {get; private set;}

    /// <summary>
    /// Key is read by position: 0 level, 1 nickname, 2 daily score, 3 image, 4 wins, 5 losses, 6
    /// total ability, 7 score.
    /// </summary>
    public void SetData(string id, Json Key)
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
}
