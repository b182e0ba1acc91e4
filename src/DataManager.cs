/*
 * Keeps one persistent manager that stores PlayerData with BinaryFormatter in a file under the
 * persistent data folder, named from the application identifier. Awake builds the path, claims the
 * shared instance if it is free, then seeds the file from the inspector's playerData. Save and
 * Load then overwrite or read that file, and LoadDataResources reads a separate bundled "database"
 * asset.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    public PlayerData playerData;
    PlayerData dataResources;
    string path;

	// Use this for initialization
	void Awake ()
    {
        // The path must be set before CreateSave runs below, since every file method reads it.
        path = Application.persistentDataPath + "/" + Application.identifier + ".txt";

        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        CreateSave();
    }

    public static DataManager Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    public PlayerData LoadDataResources()
    {
        TextAsset file = Resources.Load("database") as TextAsset;
        Stream stream = new MemoryStream(file.bytes);

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        dataResources = binaryFormatter.Deserialize(stream) as PlayerData;
        
        return dataResources;
    }

    public void CreateSave()
    {
        // An existing save is never replaced here, so the inspector defaults are only written on a
        // first run.
        if(File.Exists(path))
        {
            return;
        }

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream file = new FileStream(path, FileMode.Create);

        binaryFormatter.Serialize(file, playerData);
        file.Close();

        Debug.Log("File created");
    }
	
	public void Save(PlayerData data)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // File.Create truncates any existing file, so each call replaces the whole previous save.
        FileStream file = File.Create(path);

        binaryFormatter.Serialize(file, data);
        file.Close();
    }

    public PlayerData Load()
    {
        if (File.Exists(path))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using FileStream file = File.Open(path, FileMode.Open);

            PlayerData playerData = (PlayerData)binaryFormatter.Deserialize(file);
            file.Close();

            return playerData;
        }
        else
        {
            Debug.Log("No file is Saved");
            // Callers get null instead of an exception when nothing has been saved yet.
            return null;
        }
    }
}
