/*
 * Unity asset holding a name, color, flag and spawn points, without behavior.
 */
using UnityEngine;

/// <summary>
/// New assets default to the file name "Data".
/// </summary>
[CreateAssetMenu(fileName = "Data", menuName = "Inventory/List", order = 3)]
public class MyFirstScriptableClass : ScriptableObject
{
    public string objectname = "New Scriptable Object";
    public Color thisColor = Color.white;


    public bool colorIsandom;
    public Vector3[] spawnPoints;
}
