/*
 * Serializable save record. A new instance starts at unlocked level 1 with an empty, non-null
 * vehicle list.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;


[System.Serializable]

public class PlayerData

{

    public float totalEarning;

    [Range(0, 10)]

    public int totalBoost;

    public int unlockedLevel = 1;

    public List<VehiclesData> vehiclesData = new List<VehiclesData>();



}
