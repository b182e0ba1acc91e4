/*
 * These tests check coin groups, the coin magnet, coin and power-up disablers, colour gates,
 * coloured balls, ball effects and random patches. Each test builds a scene with the HostTest
 * helpers, fires trigger messages by hand through SendMessage, and steps time with Host.Frame or
 * Host.Run. Destroyed objects convert to false, so Assert.False on a component or object checks
 * that it has been removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinsAndColourTests : HostTest
{
    /// <summary>
    /// FindObjectOfType finds the spawner only once a game has started; without one it gives null
    /// and the field access throws. The group is a clone of the first coin prefab, placed at x 0
    /// and the given z.
    /// </summary>
    static CoinsScript Group(float z) => Object.Instantiate(Object.FindObjectOfType<TrafficSpawner>().coinsPrefabs[0], new Vector3(0, 0, z), Quaternion.identity).GetComponent<CoinsScript>();

    [Fact]
    public void Coin_groups_appear_200_ahead_in_a_lane_at_height_1_8()
    {
        var manager = StartGame();
        // Groups are spawned during these 4.1 seconds of frames. Each one must sit at y 1.8 and z
        // 200, with an x exactly equal to one lane midpoint's x.
        Host.Run(4.1f);
        var groups = Object.FindObjectsOfType<CoinsScript>();
        Assert.NotEmpty(groups);
        Assert.All(groups, g => Assert.Equal((1.8f, 200f), (g.transform.position.y, g.transform.position.z)));
        Assert.All(groups, g => Assert.Contains(manager.laneMidPoints, l => l.position.x == g.transform.position.x));
    }

    [Fact]
    public void Magnet_pulls_flagged_coins_to_the_player_until_they_arrive()
    {
        StartGame();
        var group = Group(1);
        var coins = group.GetComponentsInChildren<CoinsMoveScript>();
        var magnet = Add<CoinsMagnetScript>("Magnet");
        // This frame lets the magnet's start-up messages run before it gets a trigger.
        Host.Frame();
        magnet.gameObject.SendMessage("OnTriggerEnter", coins[0].GetComponent<Collider>());
        Assert.True(coins[0].isInRange);
        Host.Frame();
        // Only coin 0 was flagged. One frame later it has moved to z 0.5, and a frame after that
        // it is switched off, while unflagged coin 1 stays at z 5.
        Assert.Equal(0.5f, coins[0].transform.position.z, 3);
        Host.Frame();
        Assert.False(coins[0].gameObject.activeSelf);
        Assert.Equal(5, coins[1].transform.position.z);

        coins[1].isInRange = true;
        // Coin 1 is flagged first, yet it doesn't move in the next frame, so ChangeRangevalue
        // stops flagged coins from being pulled.
        group.ChangeRangevalue();
        Host.Frame();
        Assert.Equal(5, coins[1].transform.position.z);
        // Switching the group off turns its collected coin back on. activeSelf reads the coin's
        // own flag, even though its parent is now inactive.
        group.gameObject.SetActive(false);
        Assert.True(coins[0].gameObject.activeSelf);
    }

    [Fact]
    public void Coin_at_Colldier_scores_10_and_disablers_remove_groups_and_power_ups()
    {
        var manager = StartGame();
        var group = Group(50);
        var coin = group.GetComponentInChildren<CoinsMoveScript>();
        // Single requires that exactly one collider under the player carries this name.
        coin.gameObject.SendMessage("OnTriggerEnter", manager.player.GetComponentsInChildren<Collider>().Single(c => c.name == "Colldier"));
        var disabler = Add<CoinsDiablerScript>("CoinsDisabler");
        var other = Group(80);
        var powerUp = Other("PowerUps");
        disabler.gameObject.SendMessage("OnTriggerEnter", other.GetComponentInChildren<Collider>());
        disabler.gameObject.SendMessage("OnTriggerEnter", powerUp);
        group.gameObject.SendMessage("OnTriggerEnter", Other("CoinDisabler"));
        // Destroy takes effect only at the frame, so the four removals are checked after it, along
        // with the 10 points for one coin.
        Host.Frame();
        Assert.Equal(10, manager.getpoint);
        Assert.False(coin);
        Assert.False(other);
        Assert.False(powerUp);
        Assert.False(group);
    }

    [Fact]
    public void Colour_gates_paint_the_car_and_retag_it()
    {
        var paint = new Material();
        Scene(() =>
        {
            var change = Scenes.Make("Car").AddComponent<ColorChange>();
            change.PaintCar = paint;
            change.player = change.gameObject;
        });
        var car = Object.FindObjectOfType<ColorChange>().gameObject;
        // The car already shows red before any gate. The stub's GetColor throws for a name that
        // was never set, so this also proves the colour was written at start.
        Assert.Equal(("red", Color.red), (car.tag, paint.GetColor("_EmissionColor")));
        car.SendMessage("OnTriggerEnter", Other("BlueCar"));
        Assert.Equal(("blue", Color.blue), (car.tag, paint.GetColor("_EmissionColor")));
        car.SendMessage("OnTriggerEnter", Other("YellowCar"));
        Assert.Equal(("yellow", Color.yellow), (car.tag, paint.GetColor("_EmissionColor")));
    }

    [Fact]
    public void Ball_of_the_cars_colour_breaks_and_scores_and_another_colour_is_left_alone()
    {
        PlayerPrefs.SetInt("Vehicle", 1);
        Scene(() =>
        {
            Scenes.Game();
            var balls = Scenes.Make("Car", tag: "blue").AddComponent<DestroyBalls>();
            balls.redpart = Scenes.Make("RedParticles", active: false).AddComponent<ParticleSystem>();
            balls.bluepart = Scenes.Make("BlueParticles", active: false).AddComponent<ParticleSystem>();
            balls.yellowpart = Scenes.Make("YellowParticles", active: false).AddComponent<ParticleSystem>();
            balls.glassbreak = Scenes.Make("Glass").AddComponent<AudioSource>();
        });
        var car = Object.FindObjectOfType<DestroyBalls>();
        // The car is tagged blue, so the red ball sends no sound and leaves the particles off. The
        // blue ball plays the glass sound and switches on and plays the blue particles at its own
        // spot, (3, 1, 40). It scores 1 point, shown as "1".
        var ball = Other("blue");
        ball.transform.position = new Vector3(3, 1, 40);
        car.gameObject.SendMessage("OnTriggerEnter", Other("red"));
        Assert.False(car.redpart.gameObject.activeSelf || car.glassbreak.isPlaying);
        car.gameObject.SendMessage("OnTriggerEnter", ball);
        Assert.True(car.glassbreak.isPlaying && car.bluepart.isPlaying && car.bluepart.gameObject.activeSelf);
        Assert.Equal(ball.transform.position, car.bluepart.transform.position);
        Assert.Equal(1, GameManager.instance.getpoint);
        Assert.Equal("1", GameManager.instance.showpoint.text);
    }

    [Fact]
    public void MyParticle_swaps_a_same_colour_ball_for_an_effect_and_another_colour_ends_the_level()
    {
        var manager = StartGame();
        var particle = Add<MyParticle>("Car", "yellow");
        // Host.Prefab makes the effect a prefab, so the trigger produces clones named
        // "YellowEffect(Clone)".
        particle.yellowball = Host.Prefab(Scenes.Make("YellowEffect"));
        var ball = Other("yellow");
        ball.transform.position = new Vector3(1, 2, 10);
        particle.gameObject.SendMessage("OnTriggerEnter", ball);
        Host.Frame();
        Assert.False(ball);
        var effect = Object.FindObjectsOfType<Transform>().Single(t => t.name == "YellowEffect(Clone)");
        // The ball was at (1, 2, 10) and the effect appears at (1, 3, 5), that is 1 higher and 5
        // nearer.
        Assert.Equal(new Vector3(1, 3, 5), effect.position);
        particle.gameObject.SendMessage("OnTriggerEnter", Other("yellow"));
        // After 0.55 seconds neither the first effect nor the one from the second yellow ball is
        // left.
        Host.Run(0.55f);
        Assert.False(effect);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "YellowEffect(Clone)");

        manager.pausePanel.SetActive(true);
        particle.gameObject.SendMessage("OnTriggerEnter", Other("red"));
        // With the pause panel open, a red ball on a yellow car shows game over within 0.12
        // seconds, closes the pause panel and sets timeScale to 0.
        Host.Run(0.12f);
        Assert.True(manager.GameOverDialog.activeSelf);
        Assert.False(manager.pausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Patch_shows_one_of_its_first_three_colours()
    {
        var patch = Add<Patch>();
        patch.RandomColor = Enumerable.Range(0, 4).Select(i => Scenes.Make("Colour" + i, active: false)).ToArray();
        Host.Frame();
        // All four colours start inactive. After a frame exactly one of the first three is on, and
        // the fourth never is.
        Assert.Single(patch.RandomColor.Take(3), c => c.activeSelf);
        Assert.False(patch.RandomColor[3].activeSelf);
    }
}
