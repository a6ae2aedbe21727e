/*
 * Builds the campaign map. Awake gathers child anchors named Point0, Point1 and so on.
 * InitialCardInfo places a building prefab on the anchor for each sub-level, loads the map
 * texture, adds cloud and bird effects and places the attack flag. Sub-level and part indexes are
 * 1-based while anchors are 0-based, so index n uses _point[n-1]. A RESTORE_SP_PART_BUILDING event
 * removes the building at the part it names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using HeavyDutyInspector;

    public class MapEditorObj : BaseObj<WarLevelStruct>
{
    [Comment("地圖", CommentType.Info)]
    public RawImage UIMap;

    [Comment("隱藏據點相對滑動軸的位置", CommentType.Info)]
    public Vector3[] SpPartScrollPos;
    private IList<GameObject> _point;
    private GameObject _attackFlag;

    /// <summary>
    /// The scan stops at the first missing name, so a gap such as Point0, Point1, Point3 yields
    /// only two anchors.
    /// </summary>
    void Awake()
    {
        _point = new List<GameObject>();
        for (int i = 0; ; i++)
        {
            string pointStr = "Point" + (i);
            GameObject point = transform.ExBindGameObject(pointStr);
            if (point != null)
            {
                _point.Add(point);
            }
            else
            {
                break;
            }
        }
    }

    protected override void InitialCardInfo()
    {
        // With too few anchors the method stops early, so no buildings, map, flag or event handler
        // are set up.
        if (_point.Count < _info.SubLevelCount)
        {
            DebugEx.LogError("地圖定位點比據點少");
            return;
        }
        foreach (int subLevelIndex in _info.SubLevelIndexs)
        {
            WarSubLevelStruct subData = _info.GetData(subLevelIndex);
            if (subData != null)
            {
                AddBuilding(subData);
            }
        }
        // The texture path is MapUrl with ".png" appended, loaded with MapVer.
        UIMap.ExSetTextureFromBundle(_info.MapUrl + ".png", _info.MapVer);
        AddMapEffect();
        AddNowAttackFlag();
        // The handler is registered only after the anchor check passes, while OnDestroy removes it
        // in every case.
        WarData.WarEvent.AddCallback(UpdateWarDataType.RESTORE_SP_PART_BUILDING, RestoreSpPart);
    }

    void OnDestroy()
    {
        WarData.WarEvent.RemoveCallback(UpdateWarDataType.RESTORE_SP_PART_BUILDING, RestoreSpPart);
    }

    private void AddMapEffect()
    {
        GameObject effectPrefab = Resources.Load("War/Prefab/Effect/Effect_Cloud", typeof(GameObject)) as GameObject;
        this.gameObject.ExAddChild(effectPrefab);
        WarBirdsFly.init(this.gameObject);
    }

    /// <summary>
    /// PartIndex 1 places the building on Point0. The optional effect is spawned on the same
    /// anchor.
    /// </summary>
    public void AddBuilding(WarSubLevelStruct subData, bool isShowEffect = false)
    {
        GameObject buildingPrefab = Resources.Load("War/Prefab/Building/BuildingSource", typeof(GameObject)) as GameObject;
        if (buildingPrefab != null)
        {
            BuildingObj building = _point[subData.PartIndex - 1].ExAddChild(buildingPrefab).transform.ExBindComponent<BuildingObj>();
            building.ResetCard(subData);
        }
        else 
        {
            DebugEx.LogError("沒有對應的建築物件 Id:" + subData.Type);
        }

        if (isShowEffect)
        {
            GameObject effectPrefab = Resources.Load("War/Prefab/Effect/Effect_AddBuilding", typeof(GameObject)) as GameObject;
            _point[subData.PartIndex - 1].ExAddChild(effectPrefab);
        }
    }

    /// <summary>
    /// param[0] must be a WarMapUpdateStruct. An OpenSpPartLevel of -1 means no change, otherwise
    /// the first BuildingObj under that 1-based anchor is destroyed.
    /// </summary>
    private void RestoreSpPart(object[] param = null)
    {
        WarMapUpdateStruct mapUpdateStruct = (WarMapUpdateStruct)param[0];
        if (mapUpdateStruct.OpenSpPartLevel != -1)
        {
            BuildingObj building = _point[mapUpdateStruct.OpenSpPartLevel - 1].GetComponentInChildren<BuildingObj>();
            if (building != null)
            {
                Destroy(building.gameObject);
            }
        }
    }

    /// <summary>
    /// This is the only place _attackFlag is assigned, so it has to run before ShowAttackFlag or
    /// HideAttackFlag.
    /// </summary>
    private void AddNowAttackFlag()
    {
        GameObject attackFlagPrefab = Resources.Load("War/Prefab/Map/AttackFlag", typeof(GameObject)) as GameObject;
        if (attackFlagPrefab != null)
        {
            _attackFlag = this.gameObject.ExAddChild(attackFlagPrefab);
            ShowAttackFlag();
        }
    }

    /// <summary>
    /// When every sub-level is cleared the flag is hidden.
    /// </summary>
    public void ShowAttackFlag()
    {
        if (_info.ClearSubLevelNum == _info.AllSubLevelNum)
        {
            HideAttackFlag();
        }
        else 
        {
            // i becomes the highest cleared sub-level index and is used as an anchor index without
            // subtracting one, so the flag marks the next sub-level. With 1 and 2 cleared, i is 2
            // and the flag sits on Point2, the anchor for sub-level 3. With nothing cleared, i
            // stays 0 and the flag goes to sub-level 1.
            int i = 0;
            for (int tempInt = 1; tempInt < _info.AllSubLevelNum; tempInt++)
            {
                WarSubLevelStruct tempSubLevelData = _info.GetData(tempInt);
                if (tempSubLevelData != null && tempSubLevelData.IsClear)
                {
                    i = tempInt;
                }
            }
            // The flag is raised 50 units above the anchor, and the MapPoint sound plays each time
            // it is shown.
            _attackFlag.transform.localPosition = new Vector3(_point[i].transform.localPosition.x,
                                                              _point[i].transform.localPosition.y + 50f, 0f);
            AudioManagerEx.Play(AudioID.MapPoint);
            _attackFlag.SetActive(true);
        }
    }

    public void HideAttackFlag()
    {
        _attackFlag.SetActive(false);
    }

    /// <summary>
    /// Takes a 1-based sub-level index and returns null outside the anchor range.
    /// </summary>
    public GameObject GetBuildingPoint(int subLevelIndex)
    {
        int pointIndex = subLevelIndex - 1;
        if (pointIndex < 0 || pointIndex >= _point.Count)
        {
            return null;
        }
        return _point[pointIndex];
    }

    /// <summary>
    /// Returns the live list itself, so changes made by callers affect this map.
    /// </summary>
    public IList<GameObject> GetAllBuildingPoint()
    {
        return _point;
    }
}
