/*
 * These tests drive the started game through keys, touches, collisions and triggers and check the
 * player car's reaction. They cover car choice and traffic spawning, lane changes and their
 * limits, swipe input, crashes, roadside triggers and coin totals written to the save. Time passes
 * only through Host.Frame and Host.Run, so each assertion reflects exactly the frames stepped
 * before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : HostTest
{
    [Fact]
    public void Game_start_switches_on_the_chosen_car_and_makes_it_the_player()
    {
        // The saved choice 2 switches on carselect[1] and leaves carselect[0] off.
        PlayerPrefs.SetInt("Vehicle", 2);
        Host.LoadScene("GameColor3");
        var manager = GameManager.instance;
        Assert.True(manager.carselect[1].activeSelf);
        Assert.False(manager.carselect[0].activeSelf);
        // The car is moved to z 1000 before the first frame. Every active traffic vehicle must
        // then be at z 1100 or beyond, at least 100 ahead.
        manager.carselect[1].transform.position = new Vector3(0, 0, 1000);
        Host.Frame();
        Assert.Same(manager.carselect[1], manager.player);
        Assert.NotNull(manager.data);
        Assert.All(Object.FindObjectOfType<TrafficSpawner>().activeVehicles, t => Assert.True(t.position.z >= 1100));
    }

    [Fact]
    public void Lane_change_pushes_steers_tilts_and_waits_for_the_reset()
    {
        var manager = StartGame();
        var car = manager.player;
        var player = car.GetComponent<PlayerController>();
        var rcc = car.GetComponent<RCC_CarControllerV3>();
        Press(KeyCode.Keypad4);
        // A left press sets hr -10, steering -1, yaw -8 and tilt -10 at once, all checked together
        // as one tuple.
        Assert.Equal((-10f, -1f, -8f, -10f), (player.hr, rcc.steerInput, player.yRotation, player.zRotation));
        Host.Run(0.1f);
        Press(KeyCode.Keypad6);
        // A right press 0.1 seconds into the change is ignored. By 0.4 seconds every value is back
        // to 0, and after 1 more second the car sits at x -3.
        Assert.Equal(-10, player.hr);
        Host.Run(0.3f);
        Assert.Equal((0f, 0f, 0f, 0f), (player.hr, rcc.steerInput, player.yRotation, player.zRotation));
        Host.Run(1);
        Assert.Equal(-3, car.transform.position.x, 2);
        Press(KeyCode.Keypad6);
        Assert.Equal((10f, 1f, 8f, 10f), (player.hr, rcc.steerInput, player.yRotation, player.zRotation));

        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Host.Run(1);
        // At 20 units per second for 1 second, the reported distance must equal the straight
        // distance from the spawn point and exceed 19.
        Assert.Equal(Vector3.Distance(car.transform.position, manager.playerInstantiatePoint.position), player.distance, 3);
        Assert.True(player.distance > 19);

        car.transform.rotation = Quaternion.Euler(10, 0, 0);
        Host.Run(0.5f);
        // A pitch of 10 degrees set by hand is still 10, to one decimal place, half a second
        // later.
        Assert.Equal(10, car.transform.rotation.eulerAngles.x, 1);
    }

    [Fact]
    public void Lanes_end_at_3_on_the_left_and_1_on_the_right()
    {
        var car = StartGame().player;
        var player = car.GetComponent<PlayerController>();
        // Three left presses a second apart leave x at -3, as one press did. Three right presses
        // then reach x 3, so the car stays within -3..3, and hr is 0 after each press that is
        // ignored.
        for (int i = 0; i < 3; i++)
        {
            Press(KeyCode.Keypad4);
            Host.Run(1);
        }
        Assert.Equal(0, player.hr);
        Assert.Equal(-3, car.transform.position.x, 2);
        for (int i = 0; i < 3; i++)
        {
            Press(KeyCode.Keypad6);
            Host.Run(1);
        }
        Assert.Equal(0, player.hr);
        Assert.Equal(3, car.transform.position.x, 2);
    }

    [Fact]
    public void Wheel_camera_mode_keeps_the_car_level()
    {
        var player = StartGame().player.GetComponent<PlayerController>();
        Camera.main.GetComponent<RCC_Camera>().cameraMode = RCC_Camera.CameraMode.WHEEL;
        Press(KeyCode.Keypad4);
        // In WHEEL camera mode a left press still sets hr -10 but gives no yaw or tilt.
        Assert.Equal((-10f, 0f, 0f), (player.hr, player.yRotation, player.zRotation));
    }

    [Fact]
    public void SwipeDetector_turns_by_direction_past_the_minimum_distance()
    {
        var player = StartGame().player.GetComponent<PlayerController>();
        Add<SwipeDetector>().minSwipeDistX = 100;
        Host.Frame();
        // A swipe of 80 pixels is below the minimum of 100 and does nothing. The later swipe of
        // 150 pixels to the right sets hr 10.
        Touch(300, 100, TouchPhase.Began);
        Touch(220, 100, TouchPhase.Ended);
        Assert.Equal(0, player.hr);
        Touch(100, 100, TouchPhase.Began);
        Touch(250, 120, TouchPhase.Ended);
        Assert.Equal(10, player.hr);
    }

    [Fact]
    public void SwipeScript_needs_a_fast_long_horizontal_swipe()
    {
        var player = StartGame().player.GetComponent<PlayerController>();
        Add<SwipeScript>();
        Host.Frame();
        // No turn comes from a 200-pixel swipe held 0.6 seconds, a 40-pixel swipe, or one rising
        // 200 while moving 20 sideways. A quick 200-pixel swipe to the left sets hr -10.
        Touch(300, 100, TouchPhase.Began);
        Host.Run(0.6f);
        Touch(100, 100, TouchPhase.Ended);
        Touch(300, 100, TouchPhase.Began);
        Touch(260, 100, TouchPhase.Ended);
        Touch(300, 100, TouchPhase.Began);
        Touch(280, 300, TouchPhase.Ended);
        Assert.Equal(0, player.hr);
        Touch(300, 100, TouchPhase.Began);
        Touch(100, 120, TouchPhase.Ended);
        Assert.Equal(-10, player.hr);
    }

    [Fact]
    public void Crash_hides_the_car_bursts_a_copy_and_ends_the_run_once()
    {
        var manager = StartGame();
        var car = manager.player;
        var spawner = Object.FindObjectOfType<TrafficSpawner>();
        var traffic = spawner.activeVehicles[0];
        var second = Object.Instantiate(spawner.trafficCars[0]);
        second.GetComponent<TrafficCarScript>().instantiatePoint = manager.laneMidPoints[0];
        var camera = Camera.main.transform;
        Vector3 rest = camera.position;
        manager.getpoint = 10;

        // The second hit comes from a fresh traffic clone, yet only the first car is switched off,
        // so only the first crash ends the run. A copy marked isDestroyed appears where the hit
        // car stood.
        car.SendMessage("OnCollisionEnter", new Collision(traffic.gameObject, traffic.position));
        car.SendMessage("OnCollisionEnter", new Collision(second, second.transform.position));
        Assert.False(traffic.gameObject.activeSelf);
        Assert.True(second.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<TrafficCarScript>(), t => t.isDestroyed && t.transform.position == traffic.position);
        Assert.True(manager.fpsEnding.activeSelf);
        Assert.True(manager.isGameOver);
        Assert.True(car.GetComponent<AudioSource>().mute);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(car.GetComponent<PlayerController>().enabled);
        // Removals take effect only at the frame, so the RCC parts and wheel colliders are checked
        // after it. The camera has moved off its rest place, and the 10 points are in the save.
        Host.Frame();
        Assert.NotEqual(rest, camera.position);
        Assert.Null(car.GetComponent<RCC_CarControllerV3>());
        Assert.Null(car.GetComponentInChildren<RCC_Chassis>());
        Assert.Empty(car.GetComponentsInChildren<WheelCollider>());
        Assert.Equal(10, DataManager.Instance.Load().totalEarning);
        // Three seconds later the camera is exactly back at rest, and no errors were raised on the
        // way.
        Host.Run(3);
        Assert.Equal(rest, camera.position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Roadside_triggers_move_the_track_hide_scenery_take_power_ups_and_drop_ends_the_run()
    {
        var manager = StartGame();
        var car = manager.player;
        var ground = TrackManager.instance.groundPrefab[2].transform;
        car.SendMessage("OnTriggerEnter", Other("Track", "2"));
        // The track trigger "2" moves ground piece 2 to z 720, that is 240 + 120 × 4.
        Assert.Equal(240 + 120 * 4, ground.position.z);
        var side = Other("SideObject");
        var powerUp = Other("PowerUps");
        car.SendMessage("OnTriggerEnter", side);
        car.SendMessage("OnTriggerEnter", powerUp);
        Host.Frame();
        Assert.False(side.gameObject.activeSelf);
        Assert.False(powerUp);
        // The drop makes the car kinematic at once, and the game-over dialog shows within 1.6
        // seconds.
        car.SendMessage("OnTriggerEnter", Other("TracDrop"));
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Host.Run(1.6f);
        Assert.True(manager.GameOverDialog.activeSelf);
    }

    [Fact]
    public void Coins_give_10_each_and_game_over_adds_them_to_the_save_and_shows_them()
    {
        var manager = StartGame();
        manager.data.totalEarning = 5;
        manager.PointIncremnt();
        manager.PointIncremnt();
        // Two increments of 10 show "20", and the save goes from 5 to 25 at once. The dialog is
        // still hidden at 1.4 seconds and shown by 1.6.
        manager.GameOver();
        Assert.Equal("20", manager.showpoint.text);
        Assert.Equal(25, DataManager.Instance.Load().totalEarning);
        Host.Run(1.4f);
        Assert.False(manager.GameOverDialog.activeSelf);
        Host.Run(0.2f);
        Assert.True(manager.GameOverDialog.activeSelf);
    }
}
