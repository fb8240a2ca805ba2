/*
 * Checks vehicle behaviour on levels 2 and 3: traffic that stops for the hero, the pick button and
 * its one-time hint, picking up and throwing a vehicle, the explosions and crash sounds it causes,
 * and ground cracks on landing. Vehicles are the active layer-10 objects in Engine.Objects, taken
 * in enumeration order. Camera distance and height are read from the v3rdPersonCamera on the
 * Camera object. Tests move or turn objects directly, then run short waits so the scene's
 * per-frame logic reacts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest
{
    /// <summary>
    /// ElementAt throws if there are fewer than i + 1 active vehicles.
    /// </summary>
    static GameObject Vehicle(int i) => Engine.Objects.Where(o => o.layer == 10 && o.activeInHierarchy).ElementAt(i);
    static v3rdPersonCamera Camera => Find("Camera").GetComponent<v3rdPersonCamera>();

    [Fact]
    public void TrafficStopsWhileTheHeroIsInFrontAndDrivesOnWhenHeLeaves()
    {
        ToLevel(2);
        var bike = Vehicle(0);
        var z = bike.transform.position.z;
        Run("click OkButonfnc", "wait 1");
        // In the first second after OK, the bike moves 6 units toward negative z.
        Assert.Equal(z - 6, bike.transform.position.z, 1);
        Run("wait 2");
        z = bike.transform.position.z;
        Run("wait 1");
        // With the hero in front, the bike holds still and its train2 component is disabled.
        Assert.Equal(z, bike.transform.position.z);
        Assert.False(bike.GetComponent<train2>().enabled);
        // Moving the hero 10 units along x lets the bike move on at 6 units per second.
        Find("Player").transform.position += new Vector3(10, 0, 0);
        Run("wait 1");
        Assert.Equal(z - 6, bike.transform.position.z, 1);
    }

    [Fact]
    public void ThePickButtonShowsWhileAVehicleIsInRangeAndItsHintOnlyOnce()
    {
        ToLevel(2);
        Run("click OkButonfnc", "wait 1");
        Assert.False(Shown("PickUpBtton"));
        // When the button first shows, the hint is output as a text line for TaturialText.
        Assert.Contains("text TaturialText: You Use this Pick Button to Pick object", Run("wait 1"));
        Assert.True(Shown("PickUpBtton") && Shown("TaturialPanel"));
        Run("wait 2");
        Assert.False(Shown("TaturialPanel"));
        // After Restart the hint stays hidden while the button still appears.
        Restart();
        ToLevel(2);
        Assert.DoesNotContain("TaturialText", Run("click OkButonfnc", "wait 3"));
        Assert.True(Shown("PickUpBtton"));
    }

    [Fact]
    public void APickedVehicleIsHeldThrownForCashAndRemoved()
    {
        ToMenu();
        PlayerPrefs.SetInt("MainButtonsTaturial", 1);
        Run("click LevelNoButton 3", "wait 1.04");
        // Deactivating the enemies leaves only the vehicle to change cash and damage.
        foreach (var e in Enemies) e.gameObject.SetActive(false);
        Run("click OkButonfnc", "wait 1.5");
        var bike = Vehicle(0);
        // During the pick the attack buttons are hidden, and by 0.8 seconds the bike is a child of
        // PickUpLocation and the camera sits at 5.52 by 3.32.
        Run("key U", "wait 0.4");
        Assert.False(Shown("Bat") || Shown("Kick") || Shown("BatStrike"));
        Run("wait 0.4");
        Assert.Equal(Find("PickUpLocation").transform, bike.transform.parent);
        Assert.Equal((5.52f, 3.32f), (Camera.defaultDistance, Camera.height));
        // After a 90-degree turn, the held bike stays within 0.5 units of the pick location.
        Find("Player").transform.rotation = Quaternion.Euler(0, 90, 0);
        Run("wait 0.02");
        Assert.True(Vector3.Distance(Find("PickUpLocation").transform.position, bike.transform.position) < 0.5f);
        // Turning back throws the bike within 0.25 seconds: it loses its parent, is tagged Dead,
        // counts as property damage, and total cash reaches 150.
        Find("Player").transform.rotation = Quaternion.identity;
        Run("wait 0.25");
        Assert.Null(bike.transform.parent);
        Assert.Equal("Dead", bike.tag);
        Assert.Equal(1, GameManager.PrpertyDemage);
        Assert.Equal(150, SceneManager.TotalCash);
        // After train2 is re-enabled, the bike moves 29 to 30 units along z in 1.5 seconds, and
        // train2 ends up disabled.
        bike.GetComponent<train2>().enabled = true;
        var z = bike.transform.position.z;
        Run("wait 1.5");
        Assert.InRange(bike.transform.position.z - z, 29, 30);
        Assert.False(bike.GetComponent<train2>().enabled);
        Assert.Equal((2.7f, 1.5f), (Camera.defaultDistance, Camera.height));
        Assert.True(Shown("Bat") && Shown("Kick") && Shown("BatStrike"));
        // The bike is destroyed 18.4 to 18.5 seconds later; Unity's bool conversion returns false
        // once an object is destroyed.
        Run("wait 18.4");
        Assert.True(bike);
        Run("wait 0.1");
        Assert.False(bike);
    }

    [Fact]
    public void AThrownVehicleExplodesWhatItHitsAndEachSoundsOnce()
    {
        ToLevel(3);
        foreach (var e in Enemies) e.gameObject.SetActive(false);
        Run("click OkButonfnc", "wait 1.5", "key U", "wait 1.1");
        var other = Vehicle(1);
        // A single throw outputs two CarCrash sounds and spawns two explosions.
        Assert.Equal(2, Run("wait 0.5").Split("sound CarCrash").Length - 1);
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "Explosion(Clone)"));
        // Moving the other vehicle near the first and then onto it adds two more explosions but
        // outputs no sound.
        other.transform.position = Vehicle(0).transform.position + new Vector3(0, 0, 5);
        Run("wait 0.1");
        other.transform.position = Vehicle(0).transform.position;
        Assert.DoesNotContain("sound", Run("wait 0.1"));
        Assert.Equal(4, Engine.Objects.Count(o => o.name == "Explosion(Clone)"));
    }

    [Fact]
    public void LandingCracksTheGroundOnceASecondAndPushesNearbyProps()
    {
        ToLevel(2);
        var crate = Find("Crate");
        // A landing plays AfterJumpSound, spawns one crack and pushes the crate toward positive z,
        // and the barrel gets the same velocity.
        Assert.Contains("sound AfterJumpSound", Run("click OkButonfnc", "key Space", "wait 0.66"));
        Assert.Equal(1, Engine.Objects.Count(o => o.name == "CrackImage(Clone)"));
        Assert.True(crate.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.Equal(Find("Barrel").GetComponent<Rigidbody>().velocity, crate.GetComponent<Rigidbody>().velocity);
        // A second landing within the same second plays no sound, and the crate's z velocity is
        // then 2 × 250 × 0.02 = 10.
        Assert.DoesNotContain("sound AfterJumpSound", Run("key Space", "wait 0.66"));
        Assert.Equal(2 * 250 * 0.02f, crate.GetComponent<Rigidbody>().velocity.z, 3);
        // The crack is gone 0.82 seconds later, and the next landing plays the sound again.
        Run("wait 0.82");
        Assert.Equal(0, Engine.Objects.Count(o => o.name == "CrackImage(Clone)"));
        Assert.Contains("sound AfterJumpSound", Run("key Space", "wait 0.66"));
    }
}
