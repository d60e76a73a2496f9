using System.Collections.Generic;
using UnityEngine;

namespace GameData
{
    /// <summary>
    /// One occlusion cell of a map, baked in the editor; Map switches its units on and off.
    /// </summary>
    [System.Serializable]
    public class OccData
    {
        public Vector3 center;
        public bool range;
        public bool on;
        public List<BaseUnit> unitList = new List<BaseUnit>();
    }

    /// <summary>
    /// One fading arrow sprite of the navigation trace; time runs over the trace cycle.
    /// </summary>
    public class NaviTraceData
    {
        public GameObject unit;
        public SpriteRenderer sprite;
        public float time;
    }

    public class CouponInfo
    {
        public CommonEnum.CouponType type;
        public string name;
    }

    /// <summary>
    /// Stats of a licence tier's base model, from the DT_BusData columns of the same names.
    /// </summary>
    public struct BusAbility
    {
        public int contain;
        public float accel;
        public int addTime;
        public float brake;
        public float maxSpeed;
    }

    /// <summary>
    /// One quest row as shown: uid is the DT_QuestData ID, titleName the localised name.
    /// </summary>
    public class QuestInfo
    {
        public int uid;
        public string titleName;
        public int curCount;
        public int maxCount;
        public LobbyEnum.RewardType rewardType;
        public int rewardAmount;
    }
}
