using UnityEngine;
using Common.Settings;
using Common.Data.PVPData;
using Common.Data.SeasonData;
using Common.Data.Datas;
using Cyrevio.UI;
using LitJson;
using UnityEngine.UI;
using Common.Settings.Tables;
using Engine;
using Engine.Settings;
using InitializationData.MenuArt;
using Common;
/// <summary>
/// Its behaviour lives in the left and right panels and the tab button; this component is only what
/// the page toggles on and off.
/// </summary>
public class PVPRankController : MonoBehaviour {
}
