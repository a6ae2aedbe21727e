/*
 * Status reply with play count, status, card and reward counts and the event board, plus a
 * lifetime counted from when it is parsed.
 */
using UnityEngine;

public class RID372Result
{
    [JsonName("times")]
    public int Times;
    [JsonName("status")]
    public AtariStatus Status; //狀態
    [JsonName("cards")]
    public int[] Cards = new int[4];
    [JsonName("rewards")]
    public int[] Rewards = new int[4];
    [JsonName("events")]
    public Atari.EventStruct Events = new Atari.EventStruct();
    private float _alive;
    [JsonName("alive")]
    public float Alive
    {
        set
        {
            // Stores an absolute expiry time. Example: an alive value of 30 received at 100 s
            // since startup expires at 130 s.
            _alive = Time.realtimeSinceStartup + value;
        }
    }
    [JsonIgnore]
    public bool IsExpire
    {
        get
        {
            return Time.realtimeSinceStartup >= _alive;
        }
    }
}
