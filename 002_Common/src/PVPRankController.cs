/*
 * Empty MonoBehaviour that other PVP classes reference as the rank view.
 */
using UnityEngine;
using Common.Settings;
using Cyrevio.UI;
using static Common.Data.Datas;
using UnityEngine.UI;
using Common.Settings.Tables;
using Engine;
using Engine.Settings;
using Common;
public class PVPRankController : MonoBehaviour {
}
