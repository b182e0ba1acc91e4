/*
 * Tests of the splash screen and the main menu. They cover the splash's timed load, the
 * VehicleSelection picker's wrap-around stepping, its arrows, lock marker and camera, the load of
 * the game, the panels, exit dialog, reward and store links, and the separate
 * VehicleSelectionScript play screen. Picker loads MainMenu and runs one frame before it reads the
 * picker's instance, and every picker test begins there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void Splash_loads_its_scene_after_the_wait_in_scaled_time()
    {
        Host.LoadScene("Splash");
        // The splash is still shown at 1.9 s and has moved on by 2.1 s, so its wait ends between
        // the two.
        Host.Run(1.9f);
        Assert.Equal("Splash", Host.scene);
        Host.Run(0.2f);
        Assert.Equal("MainMenu", Host.scene);
    }

    static VehicleSelection Picker()
    {
        Host.LoadScene("MainMenu");
        Host.Frame();
        return VehicleSelection.instance;
    }

    static void AssertOnlyShown(VehicleSelection picker, int index)
    {
        // vehicleList and vehicles are read as parallel arrays: the chosen index must be shown in
        // both and every other entry hidden.
        for (int i = 0; i < picker.vehicleList.Length; i++)
        {
            Assert.Equal(i == index, picker.vehicleList[i].activeSelf);
            Assert.Equal(i == index, picker.vehicles[i].activeSelf);
        }
    }

    [Fact]
    public void Picker_steps_with_wrap_around_and_shows_only_the_chosen_vehicle()
    {
        var picker = Picker();
        Assert.True(picker.vehicleList[0].activeSelf);
        // Opening the menu marks the first vehicle unlocked under the key Vehicle1.
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle1"));
        picker.RightFun();
        AssertOnlyShown(picker, 1);
        picker.RightFun();
        // With three vehicles, two steps right from index 1 wrap to 0, and one step left from 0
        // wraps to 2.
        picker.RightFun();
        AssertOnlyShown(picker, 0);
        picker.LeftFun();
        AssertOnlyShown(picker, 2);
        picker.LeftFun();
        AssertOnlyShown(picker, 1);
    }

    [Fact]
    public void Picker_arrows_lock_marker_and_camera_follow_the_choice()
    {
        var picker = Picker();
        // At the first vehicle only the right arrow shows and no lock marker does.
        Assert.False(picker.leftButton.activeSelf);
        Assert.True(picker.rightButton.activeSelf);
        Assert.False(picker.lockedImage.activeSelf);
        picker.RightFun();
        Host.Frame();
        Assert.True(picker.leftButton.activeSelf && picker.rightButton.activeSelf);
        Assert.True(picker.lockedImage.activeSelf);
        // The marker hides on the next frame once Vehicle2 is set to 1, so the lock is read from
        // PlayerPrefs each frame.
        PlayerPrefs.SetInt("Vehicle2", 1);
        Host.Frame();
        Assert.False(picker.lockedImage.activeSelf);
        picker.RightFun();
        // The last vehicle is turned to 30 degrees so that the camera's matching yaw shows it
        // follows the vehicle's rotation. Within a second it also closes in by more than 5 units.
        picker.vehicleList[2].transform.rotation = Quaternion.Euler(0, 30, 0);
        Host.Frame();
        Assert.True(picker.leftButton.activeSelf);
        Assert.False(picker.rightButton.activeSelf);
        var camera = Camera.main.transform;
        Assert.Equal(30, camera.eulerAngles.y, 2);
        float before = Vector3.Distance(camera.position, picker.vehicleList[2].transform.position);
        Host.Run(1);
        Assert.True(Vector3.Distance(camera.position, picker.vehicleList[2].transform.position) < before - 5);
    }

    [Fact]
    public void Picker_next_stores_the_vehicle_and_loads_the_game()
    {
        var picker = Picker();
        picker.RightFun();
        // Time is frozen first to show that loading the game sets the time scale back to 1.
        Time.timeScale = 0;
        picker.NextBtnFun();
        Assert.False(picker.vehicleList[1].activeSelf);
        Host.Frame();
        // The stored Vehicle number is one-based: the picker's index 1 is saved as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Vehicle"));
        Assert.True(picker.loading.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GameColor3", Host.scene);
    }

    [Fact]
    public void Picker_buttons_back_panels_exit_reward_and_store_pages()
    {
        var picker = Picker();
        picker.BackButtonFun();
        // Back reloads the menu after about a second: the same instance remains at 0.9 s and a new
        // one exists by 1.1 s.
        Host.Run(0.9f);
        Assert.Same(picker, VehicleSelection.instance);
        Host.Run(0.2f);
        Assert.Equal("MainMenu", Host.scene);
        // The assignment inside the assertion moves picker to the new instance for the rest of the
        // test.
        Assert.NotSame(picker, picker = VehicleSelection.instance);

        picker.BackBtn();
        Assert.True(picker.playpanel.activeSelf && !picker.vehiclepanel.activeSelf);
        picker.PlaytheMod();
        Assert.True(picker.vehiclepanel.activeSelf && !picker.playpanel.activeSelf);

        Press(KeyCode.Escape);
        Assert.True(picker.exitdialoge.activeSelf);
        picker.ExitNoButton();
        Assert.False(picker.exitdialoge.activeSelf);
        picker.ExitYesButton();
        Assert.True(Application.quitRequested);

        picker.givereward();
        // Two rewards from empty prefs total 100, 50 each.
        picker.givereward();
        Assert.Equal(100, PlayerPrefs.GetInt("TotalEarning"));
        picker.RateUs();
        picker.MoreAppsButton();
        // Rate Us and More Apps must open two different URLs.
        Assert.Equal(2, Application.openedURLs.Distinct().Count());
    }

    [Fact]
    public void Play_screen_exit_dialog_store_pages_and_play()
    {
        // The play screen is built on a bare object, with its exit and loading panels created
        // inactive.
        var play = Add<VehicleSelectionScript>();
        play.Exit = Scenes.Make("Exit", active: false);
        play.loading = Scenes.Make("Loading", active: false);
        Host.Frame();
        Press(KeyCode.Escape);
        Assert.True(play.Exit.activeSelf);
        play.ExitNo();
        Assert.False(play.Exit.activeSelf);
        play.ExitYes();
        Assert.True(Application.quitRequested);
        play.RateUS();
        play.MoreApp();
        Assert.Equal(2, Application.openedURLs.Distinct().Count());

        PlayerPrefs.SetInt("Vehicle", 1);
        // Play shows the loading panel at once, and the game scene follows one frame later.
        play.PlayButtonClick();
        Assert.True(play.loading.activeSelf);
        Host.Frame();
        Assert.Equal("GameColor3", Host.scene);
    }
}
