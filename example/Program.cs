using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part on the stand-in. It loads the splash scene, runs frames, acts as
/// the player in the menu and in the game, and delivers what the engine's physics would report.
/// </summary>
public static class Program
{
    static string shown;

    public static void Main()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-").FullName;
        Scenes.Register();
        Host.LoadScene("Splash");
        RunUntil(() => Host.scene == "MainMenu", 5);

        var picker = VehicleSelection.instance;
        picker.RightFun();
        Host.Frame();
        Say("vehicle " + (picker.activeObjectIdx + 1) + (picker.lockedImage.activeSelf ? " (locked)" : ""));
        picker.LeftFun();
        Host.Frame();
        Say("vehicle " + (picker.activeObjectIdx + 1) + (picker.lockedImage.activeSelf ? " (locked)" : ""));
        picker.NextBtnFun();
        RunUntil(() => Host.scene == "GameColor3" && GameManager.instance.player, 5);
        Say("chosen vehicle " + PlayerPrefs.GetInt("Vehicle"));

        var manager = GameManager.instance;
        var car = manager.player;
        var spawner = UnityEngine.Object.FindObjectOfType<TrafficSpawner>();
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Host.Run(1);
        Input.down.Add(KeyCode.Keypad4);
        Host.Run(1);
        Say("turned left: x " + car.transform.position.x.ToString("F1"));
        Input.down.Add(KeyCode.Keypad6);
        Host.Run(1);
        Say("turned right: x " + car.transform.position.x.ToString("F1"));

        CoinsMoveScript coin = null;
        RunUntil(() => (coin = UnityEngine.Object.FindObjectOfType<CoinsMoveScript>()) && coin.transform.position.z < car.transform.position.z + 1, 30);
        coin.gameObject.SendMessage("OnTriggerEnter", car.GetComponentsInChildren<Collider>().First(c => c.name == "Colldier"));
        Host.Frame();
        Say("coin taken: points " + manager.getpoint);

        var track = TrackManager.instance.groundPrefab[0];
        car.SendMessage("OnTriggerEnter", track.GetComponentInChildren<Collider>());
        Say("passed track 0: ground 0 now at z " + track.transform.position.z);
        Say("distance " + car.GetComponent<PlayerController>().distance.ToString("F0") + ", active traffic " + spawner.activeVehicles.Count);

        var nearest = spawner.activeVehicles.OrderBy(t => Vector3.Distance(t.position, car.transform.position)).First();
        car.SendMessage("OnCollisionEnter", new Collision(nearest.gameObject, nearest.position));
        Say("hit traffic car " + nearest.name + ": game over " + manager.isGameOver + ", active traffic " + spawner.activeVehicles.Count);
        RunUntil(() => manager.GameOverDialog.activeSelf, 5);
        Say("game over dialog shown, points " + manager.showpoint.text);
        Say("saved totalEarning " + DataManager.Instance.Load().totalEarning);
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.02f)
        {
            Host.Frame();
            if (Host.scene != shown)
            {
                Say("scene loaded: " + (shown = Host.scene));
            }
        }
    }

    static void Say(string line) => Console.WriteLine("[" + Time.time.ToString("F2") + "s] " + line);
}
