using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CinematicEffects;
using EZCameraShake;

/// <summary>
/// The game's three scenes in build order, built in code with the objects and inspector values that the
/// scripts expect, as the engine would load them; art is left out. The tests build their scenes from
/// the same parts.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.AddScene("Splash", Splash);
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("GameColor3", Game);
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged", float x = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    static void Splash()
    {
        var splash = Make("Splash").AddComponent<SplashController>();
        splash.sceneName = "MainMenu";
        splash.waitTime = 2;
    }

    public static Camera MainCamera()
    {
        var camera = Make("Main Camera", tag: "MainCamera", z: -8);
        camera.AddComponent<RCC_Camera>();
        camera.AddComponent<MotionBlur>();
        camera.AddComponent<CameraShaker>();
        return camera.AddComponent<Camera>();
    }

    public static void MainMenu()
    {
        MainCamera();
        var picker = Make("VehicleSelection").AddComponent<VehicleSelection>();
        picker.vehicleList = new GameObject[3];
        picker.vehicles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            picker.vehicleList[i] = Make("Vehicle" + (i + 1), active: false, x: 10 * i);
            picker.vehicles[i] = Make("VehicleModel" + (i + 1), active: false);
        }
        picker.cameraOffset = new Vector3(0, 1.5f, -5);
        picker.rightButton = Make("RightArrow");
        picker.leftButton = Make("LeftArrow");
        picker.lockedImage = Make("Locked", active: false);
        picker.vehiclepanel = Make("VehiclePanel");
        picker.playpanel = Make("PlayPanel", active: false);
        picker.loading = Make("Loading", active: false);
        picker.exitdialoge = Make("ExitDialog", active: false);
    }

    public static void Game()
    {
        Make("DataManager").AddComponent<DataManager>().playerData = new PlayerData();
        MainCamera();
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.laneMidPoints = new[] { Make("Lane1", x: 3).transform, Make("Lane2").transform, Make("Lane3", x: -3).transform };
        manager.playerInstantiatePoint = Make("PlayerInstantiatePoint").transform;
        manager.loading = Make("Loading", active: false);
        manager.pausePanel = Make("PausePanel", active: false);
        manager.fpsEnding = Make("FpsEnding", active: false);
        manager.GameOverDialog = Make("GameOverDialog", active: false);
        manager.showpoint = Make("Points").AddComponent<Text>();
        manager.carselect = new[] { Car(1), Car(2), Car(3) };

        var spawner = Make("TrafficSpawner").AddComponent<TrafficSpawner>();
        spawner.trafficCars.Add(TrafficCar("1"));
        spawner.trafficCars.Add(TrafficCar("2"));
        spawner.coinsPrefabs.Add(CoinGroup());
        spawner.trees.Add(Host.Prefab(Make("Tree")));
        spawner.stones.Add(Host.Prefab(Make("Stone")));
        spawner.powerUp.Add(Host.Prefab(Make("PowerUp", tag: "PowerUps")));
        spawner.explosion = Host.Prefab(Make("Explosion"));

        var track = Make("TrackManager").AddComponent<TrackManager>();
        track.groundPrefab = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var ground = Make("Ground" + i, track.transform, z: 120 * i);
            Make(i.ToString(), ground.transform, tag: "Track", z: 120 * i + 60).AddComponent<BoxCollider>();
        }
    }

    /// <summary>A player car, switched off until GameManager picks it.</summary>
    public static GameObject Car(int number)
    {
        var car = Make("Car" + number, active: false);
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<PlayerController>();
        car.AddComponent<TriggerController>();
        car.AddComponent<AudioSource>();
        Make("Colldier", car.transform).AddComponent<BoxCollider>();
        Make("Chassis", car.transform).AddComponent<RCC_Chassis>();
        Make("WheelFL", car.transform).AddComponent<WheelCollider>();
        Make("WheelFR", car.transform).AddComponent<WheelCollider>();
        return car;
    }

    /// <summary>A traffic car prefab, named by its number, with a body piece, a boxed piece and a wheel.</summary>
    public static GameObject TrafficCar(string number)
    {
        var car = Make(number, tag: "Traffic");
        car.AddComponent<Rigidbody>();
        var traffic = car.AddComponent<TrafficCarScript>();
        traffic.vehicleMaxSpeed = 12;
        traffic.speed = 8;
        traffic.enemyHealth = 100;
        traffic.wheelTurnSpeed = 300;
        Make("Body", car.transform).AddComponent<MeshCollider>();
        Make("Box", car.transform).AddComponent<BoxCollider>();
        traffic.wheelObjs = new[] { Make("Wheel", car.transform).transform };
        return Host.Prefab(car);
    }

    public static GameObject CoinGroup()
    {
        var group = Make("Coins");
        group.AddComponent<CoinsScript>();
        for (int i = 0; i < 3; i++)
        {
            var coin = Make("Coin", group.transform, tag: "coin", z: 4 * i);
            coin.AddComponent<BoxCollider>();
            coin.AddComponent<CoinsMoveScript>().moveSpeed = 0.5f;
        }
        return Host.Prefab(group);
    }
}
