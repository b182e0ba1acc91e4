/*
 * Tests of the traffic side of the game scene. They check how TrafficSpawner pools cars, trees and
 * stones and keeps a list of active cars, how it places and spaces spawned cars, and how scenery
 * and power-ups come back ahead. They also cover TrafficCarScript's driving, lane changes, hiding
 * and destruction into pieces, and BulletsScript's flight, damage and disabling. The helpers find
 * objects by name: Named needs exactly one match, Roots counts only top-level objects, so detached
 * pieces and spawned clones are found, and Children lists a holder's direct children.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : HostTest
{
    static TrafficSpawner Spawner() => Object.FindObjectOfType<TrafficSpawner>();
    static Transform Named(string name) => Object.FindObjectsOfType<Transform>().Single(t => t.name == name);
    static Transform[] Roots(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name && t.parent == null).ToArray();
    static Transform[] Children(Transform holder) => Enumerable.Range(0, holder.childCount).Select(holder.GetChild).ToArray();

    [Fact]
    public void Spawner_pools_cars_and_scenery_and_seeds_traffic_ahead()
    {
        StartGame();
        var cars = Children(Named("TrafficCarHolder"));
        // The pools hold 30 cars and 60 trees and 60 stones. At the start only some are active,
        // and the active list matches the cars actually shown.
        Assert.Equal(30, cars.Length);
        Assert.Equal(60, Named("Tree Holder").childCount);
        Assert.Equal(60, Named("Stone Holder").childCount);
        var active = Spawner().activeVehicles;
        Assert.InRange(active.Count, 1, 5);
        Assert.Equal(active.Count, cars.Count(c => c.gameObject.activeSelf));
        Assert.All(active, t => Assert.True(t.position.z >= 100));
        Assert.InRange(Children(Named("Tree Holder")).Count(t => t.gameObject.activeSelf), 1, 40);
    }

    [Fact]
    public void Spawner_sends_a_pooled_car_180_or_190_ahead_in_its_own_lane_each_second()
    {
        var manager = StartGame();
        var spawner = Spawner();
        // The list is copied first because hiding a car removes it from activeVehicles, as the
        // empty check right after shows.
        spawner.activeVehicles.ToList().ForEach(t => t.gameObject.SetActive(false));
        Assert.Empty(spawner.activeVehicles);
        // Up to 150 frames are run, stopping at the first spawn, so exactly one new car is
        // checked.
        for (int i = 0; i < 150 && spawner.activeVehicles.Count == 0; i++)
        {
            Host.Frame();
        }
        var car = spawner.activeVehicles.Single();
        var traffic = car.GetComponent<TrafficCarScript>();
        Assert.Contains(car.position.z, new[] { 180f, 190f });
        Assert.Equal(manager.laneMidPoints[traffic.laneIndex].position.x, car.position.x);
        // A spawned car stands on its lane's midpoint and its health is reset to 100.
        Assert.Equal(100, traffic.enemyHealth);
    }

    [Fact]
    public void Spacing_pushes_a_car_on_for_each_car_near_it_and_hides_one_of_two_touching()
    {
        StartGame();
        var spawner = Spawner();
        spawner.activeVehicles.Add(Scenes.Make("Ahead", z: 1000).transform);
        var near = Scenes.Make("Near", z: 1010).transform;
        var far = Scenes.Make("Far", z: 2000).transform;
        // Near at 1010 lies close to Ahead at 1000 and is pushed on to between 1090 and 1159,
        // while Far at 2000, with no car near it, is left alone.
        spawner.CarSpawnFun(near);
        spawner.CarSpawnFun(far);
        Assert.InRange(near.position.z, 1090, 1159);
        Assert.Equal(2000, far.position.z);

        var a = Scenes.Make("A", z: 5000);
        var b = Scenes.Make("B", z: 5002);
        spawner.activeVehicles.AddRange(new[] { a.transform, b.transform, far });
        // A and B are only 2 units apart, so within 3.1 s exactly one of them is hidden, while
        // Far, far from both, stays.
        Host.Run(3.1f);
        Assert.True(a.activeSelf ^ b.activeSelf);
        Assert.True(far.gameObject.activeSelf);
    }

    [Fact]
    public void Traffic_car_speeds_up_turns_its_wheels_changes_lane_and_stops_at_game_over()
    {
        var manager = StartGame();
        var traffic = Spawner().activeVehicles[0].GetComponent<TrafficCarScript>();
        // No car is spawned or hidden from here on, so no new car can land beside this one.
        Spawner().StopAllCoroutines();
        var wheel = traffic.wheelObjs[0];
        Vector3 start = traffic.transform.position, wheelFacing = wheel.forward;
        // Lane 1 is set by hand so that a change of lane can be seen.
        traffic.laneIndex = 1;
        Host.Run(5);
        // After 5 s the speed has levelled between 12 and 12.1, the car has gone more than 40
        // units and the wheels have turned.
        Assert.InRange(traffic.speed, 12, 12.1f);
        Assert.True(traffic.transform.position.z > start.z + 40);
        Assert.NotEqual(wheelFacing, wheel.forward);
        // Up to 600 frames are run until the car leaves lane 1, and it must end more than 4 units
        // to the side.
        for (int i = 0; i < 600 && traffic.laneIndex == 1; i++)
        {
            Host.Frame();
        }
        Assert.NotEqual(1, traffic.laneIndex);
        Assert.True(Mathf.Abs(traffic.transform.position.x - start.x) > 4);

        // With the game over, speed and wheel facing must stay exactly as they were for a further
        // second.
        manager.isGameOver = true;
        wheelFacing = wheel.forward;
        float speed = traffic.speed;
        Host.Run(1);
        Assert.Equal(speed, traffic.speed);
        Assert.Equal(wheelFacing, wheel.forward);
    }

    [Fact]
    public void A_hidden_car_faces_forward_again_in_its_lane_and_leaves_the_active_list()
    {
        StartGame();
        var spawner = Spawner();
        var car = spawner.activeVehicles[0];
        // The car is tilted and pushed off its lane first, so the test shows that hiding resets
        // both its heading and its x position.
        car.rotation = Quaternion.Euler(0, 20, 5);
        car.position = car.position + new Vector3(2, 0, 0);
        car.gameObject.SendMessage("OnTriggerEnter", Other("TracDrop"));
        Assert.False(car.gameObject.activeSelf);
        Assert.DoesNotContain(car, spawner.activeVehicles);
        Assert.Equal(Vector3.forward, car.forward);
        Assert.Equal(car.GetComponent<TrafficCarScript>().instantiatePoint.position.x, car.position.x);
    }

    [Fact]
    public void Scenery_comes_back_400_to_799_ahead_and_power_ups_200_to_500_ahead()
    {
        var manager = StartGame();
        var scenery = Children(Named("Tree Holder")).Concat(Children(Named("Stone Holder"))).ToArray();
        scenery.ToList().ForEach(t => t.gameObject.SetActive(false));
        // In 0.85 s two pieces of scenery come back, each between 400 and 799 ahead. Eight more
        // seconds bring power-ups onto lane midpoints 200 to 500 ahead.
        Host.Run(0.85f);
        var back = scenery.Where(t => t.gameObject.activeSelf).ToArray();
        Assert.Equal(2, back.Length);
        Assert.All(back, t => Assert.InRange(t.position.z, 400, 799));
        Host.Run(8);
        var powerUps = Roots("PowerUp(Clone)");
        Assert.NotEmpty(powerUps);
        Assert.All(powerUps, t => Assert.InRange(t.position.z, 200, 500));
        Assert.All(powerUps, t => Assert.Contains(manager.laneMidPoints, l => l.position.x == t.position.x));
    }

    static BulletsScript Bullet(float z)
    {
        var bullet = Add<Rigidbody>("Bullet");
        bullet.transform.position = new Vector3(0, 0, z);
        // A test bullet has a Rigidbody and a speed of 2.
        bullet.gameObject.AddComponent<BulletsScript>().speed = 2;
        return bullet.GetComponent<BulletsScript>();
    }

    [Fact]
    public void Bullet_flies_with_the_player_and_a_hit_on_traffic_deals_40()
    {
        var manager = StartGame();
        manager.player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        var bullet = Bullet(0);
        Host.Frame();
        // The expected 42 results from the player's forward velocity of 20 together with the
        // bullet's speed of 2.
        Assert.Equal(new Vector3(0, 0, 42), bullet.GetComponent<Rigidbody>().velocity);
        var traffic = Spawner().activeVehicles[0].GetComponent<TrafficCarScript>();
        bullet.gameObject.SendMessage("OnCollisionEnter", new Collision(traffic.gameObject));
        // One hit takes 40 from the car's 100 health and hides the bullet.
        Assert.Equal(60, traffic.enemyHealth);
        Assert.False(bullet.gameObject.activeSelf);
    }

    [Fact]
    public void Bullet_goes_beyond_150_or_at_a_BulletDisable()
    {
        StartGame();
        var near = Bullet(100);
        var far = Bullet(151);
        // After one frame the bullet at 151 is hidden and the one at 100 is not, so the range
        // limit lies between them.
        Host.Frame();
        Assert.True(near.gameObject.activeSelf);
        Assert.False(far.gameObject.activeSelf);
        near.gameObject.SendMessage("OnTriggerEnter", Other("BulletDisable"));
        Assert.False(near.gameObject.activeSelf);
    }

    [Fact]
    public void Traffic_car_at_zero_health_breaks_into_pieces_that_go_after_3_s()
    {
        StartGame();
        var traffic = Spawner().activeVehicles[0].GetComponent<TrafficCarScript>();
        Vector3 at = traffic.transform.position;
        traffic.TakeDamage(40);
        // Two hits leave 20 health and the car stays. The third takes it below zero, hides it and
        // leaves a copy marked isDestroyed at the same spot, with the same name but untagged.
        traffic.TakeDamage(40);
        Assert.True(traffic.gameObject.activeSelf);
        traffic.TakeDamage(40);
        Assert.False(traffic.gameObject.activeSelf);
        var copy = Object.FindObjectsOfType<TrafficCarScript>().Single(t => t.isDestroyed);
        Assert.Equal(traffic.name, copy.name);
        Assert.Equal("Untagged", copy.tag);
        Assert.Equal(at, copy.transform.position);

        // By 0.12 s the copy's children are detached: the body gets a Rigidbody of mass 10 and a
        // convex MeshCollider, the box collider is off and one explosion appears.
        Host.Run(0.12f);
        Assert.Equal(0, copy.transform.childCount);
        var body = Roots("Body").Single();
        Assert.Equal(10, body.GetComponent<Rigidbody>().mass);
        Assert.True(body.GetComponent<MeshCollider>().convex);
        Assert.False(Roots("Box").Single().GetComponent<BoxCollider>().enabled);
        Assert.Single(Roots("Explosion(Clone)"));
        // The explosion is gone by about 2.2 s while the body stays. A second later the body and
        // the copy are destroyed, and a destroyed object compares as false.
        Host.Run(2.1f);
        Assert.Empty(Roots("Explosion(Clone)"));
        Assert.Single(Roots("Body"));
        Host.Run(1);
        Assert.Empty(Roots("Body"));
        Assert.False(copy);
    }
}
