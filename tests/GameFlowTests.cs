/*
 * Tests of the game scene's flow: pausing and resuming, the timed restart and the menu load, the
 * single data manager and its save file, engine upgrades round-tripped through the save, the orbit
 * camera, the look-at controller and the ragdoll. Each test starts from HostTest's reset state,
 * loads scenes through Host and advances time with Host.Frame or Host.Run, so each assertion sees
 * the state after whole frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GameFlowTests : HostTest
{
    [Fact]
    public void Pause_stops_time_and_mutes_and_resume_undoes_it()
    {
        var manager = StartGame();
        // The game-over dialog is switched on first so the test can show that pausing hides it.
        manager.GameOverDialog.SetActive(true);
        manager.PauseButtonClick();
        // One tuple checks the three effects of a pause together: silenced audio, frozen time and
        // the ispause flag.
        Assert.Equal((0f, 0f, true), (AudioListener.volume, Time.timeScale, manager.ispause));
        Assert.True(manager.pausePanel.activeSelf);
        Assert.False(manager.GameOverDialog.activeSelf);
        manager.ResumeButton();
        // Resume sets volume and time scale back to 1, the values the game starts with.
        Assert.Equal((1f, 1f, false), (AudioListener.volume, Time.timeScale, manager.ispause));
        Assert.False(manager.pausePanel.activeSelf);
    }

    [Fact]
    public void Restart_reloads_the_level_after_half_a_second_and_menu_loads_the_menu()
    {
        var manager = StartGame();
        manager.PauseButtonClick();
        manager.RestartButton();
        // At 0.4 s the half-second delay has not passed, so the old manager is still the instance.
        // The next 0.2 s takes the total to 0.6 s and crosses it.
        Host.Run(0.4f);
        Assert.Same(manager, GameManager.instance);
        Host.Run(0.2f);
        Assert.Equal("GameColor3", Host.scene);
        // The reload makes a new GameManager, and a volume of 1 shows the pause's mute does not
        // outlive the restart.
        Assert.NotSame(manager, GameManager.instance);
        Assert.Equal(1, AudioListener.volume);

        manager = GameManager.instance;
        // One frame runs in the reloaded scene before the new manager is paused again.
        Host.Frame();
        manager.PauseButtonClick();
        manager.MEnu();
        // The loading panel and a time scale of 1 are set at once, despite the pause, while the
        // scene change shows only after the next frame.
        Assert.True(manager.loading.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void One_data_manager_lives_on_and_writes_loads_and_keeps_the_save()
    {
        StartGame();
        var data = DataManager.Instance;
        // Starting the game alone creates the save file, named after the application identifier in
        // persistentDataPath.
        string path = Path.Combine(Application.persistentDataPath, Application.identifier + ".txt");
        Assert.True(File.Exists(path));
        Host.LoadScene("GameColor3");
        Host.Frame();
        // After the game scene is reloaded the same DataManager is still the instance and no
        // second one exists.
        Assert.Same(data, DataManager.Instance);
        Assert.Single(Object.FindObjectsOfType<DataManager>());

        data.Save(new PlayerData { totalEarning = 75 });
        // CreateSave after Save must leave the written save in place, since Load still returns 75.
        data.CreateSave();
        Assert.Equal(75, data.Load().totalEarning);
        File.Delete(path);
        // With the file gone Load returns null, and LoadDataResources gives the defaults of zero
        // earnings and level 1 unlocked.
        Assert.Null(data.Load());
        var defaults = data.LoadDataResources();
        Assert.Equal((0f, 1), (defaults.totalEarning, defaults.unlockedLevel));
    }

    [Fact]
    public void Engine_upgrades_go_into_the_save_and_come_back()
    {
        var engine = new Engine();
        engine.UpgradeEngine(150);
        engine.UpgradeRPM(1000);
        // RPM upgrades add up: 1000 and then 200 leave minRPM at 1200.
        engine.UpgradeRPM(200);
        engine.UpgrademaxSpeed(30);
        Assert.Equal((150f, 1200f, 8400f, 30f), (engine.maxEngineTorque, engine.minRPM, engine.maxRpm, engine.maxSpeed));

        StartGame();
        var saved = new PlayerData();
        saved.vehiclesData.Add(new VehiclesData { engineValues = engine, isUnlocked = true, specsBarSize = new[] { 0.5f } });
        DataManager.Instance.Save(saved);
        var back = DataManager.Instance.Load().vehiclesData[0];
        Assert.True(back.isUnlocked);
        Assert.Equal(0.5f, back.specsBarSize[0]);
        // Only torque, max RPM and max speed are compared after the save and load.
        Assert.Equal((150f, 8400f, 30f), (back.engineValues.maxEngineTorque, back.engineValues.maxRpm, back.engineValues.maxSpeed));
    }

    [Fact]
    public void Orbit_camera_circles_when_idle_and_follows_a_ui_drag_within_its_pitch_limits()
    {
        Scene(() =>
        {
            var orbit = Scenes.MainCamera().gameObject.AddComponent<MouseOrbitScript>();
            orbit.target = Scenes.Make("Target", x: 5).transform;
            Scenes.Make("Canvas").AddComponent<EventSytemTest>();
        });
        var orbit = Object.FindObjectOfType<MouseOrbitScript>();
        Host.Frame();
        // One idle frame turns the camera to a yaw of 1 degree, and it sits 10 units behind the
        // target along its own rotation.
        Assert.Equal(1, orbit.transform.eulerAngles.y, 3);
        Assert.Equal(orbit.transform.rotation * new Vector3(0, 0, -10) + orbit.target.position, orbit.transform.position);

        var trigger = Object.FindObjectOfType<EventSytemTest>();
        // A drag on the canvas handler sets isDrag, which moves the camera by the mouse axes
        // instead of the idle circling.
        trigger.OnDrag(new PointerEventData());
        Assert.True(orbit.isDrag);
        Input.axes["Mouse X"] = 1;
        Input.axes["Mouse Y"] = -10;
        Host.Run(0.1f);
        // In 0.1 s Mouse X of 1 takes yaw from 1 to 26, and Mouse Y of -10 leaves pitch at its
        // limit of 80.
        Assert.Equal(26, orbit.transform.eulerAngles.y, 3);
        Assert.Equal(80, orbit.transform.eulerAngles.x, 3);
        trigger.OnEndDrag(new PointerEventData());
        Assert.False(orbit.isDrag);
    }

    [Fact]
    public void Look_at_turns_toward_the_target_eased_or_at_once_and_not_without_one()
    {
        Scene(() => Scenes.Make("Looker").AddComponent<LookAtTargetController>().Target = Scenes.Make("Target", x: 10).transform);
        var look = Object.FindObjectOfType<LookAtTargetController>();
        // With easing on, the first frame turns 12% of the 90 degrees toward a target on the x
        // axis, which is 10.8 degrees.
        Assert.Equal(90 * 0.12f, look.transform.eulerAngles.y, 2);
        look.smooth = false;
        Host.Frame();
        // With smooth off, one frame faces the target fully.
        Assert.Equal(new Vector3(1, 0, 0), look.transform.forward);
        look.Target = null;
        look.transform.rotation = Quaternion.identity;
        Host.Frame();
        // With no target the rotation set just before is kept.
        Assert.Equal(Vector3.forward, look.transform.forward);
    }

    [Fact]
    public void Ragdoll_drops_its_animator_on_a_TracDrop_collision()
    {
        var animator = Add<Animator>("Ragdoll");
        animator.gameObject.AddComponent<RagdollScript>();
        // A contact with a Traffic-tagged object leaves the animator on, so only TracDrop disables
        // it.
        animator.gameObject.SendMessage("OnCollisionEnter", new Collision(Other("Traffic").gameObject));
        Assert.True(animator.enabled);
        animator.gameObject.SendMessage("OnCollisionEnter", new Collision(Other("TracDrop").gameObject));
        Assert.False(animator.enabled);
    }
}
