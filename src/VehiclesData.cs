/*
 * Serializable per-vehicle record of engine values, unlock state, price, color and upgrade counts.
 */
using UnityEngine;

[System.Serializable]
public class VehiclesData {

    public Engine engineValues;
    public bool isUnlocked;
    public float price;
    public string colorHex;
    public float engineUpgradeCount;
    public float speedUpgradeCount;
    public float _RPMUpgradeCount;
    public float[] specsBarSize;

}
