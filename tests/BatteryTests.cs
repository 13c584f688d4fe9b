/*
 * Checks how the stage's battery reacts to tagged colliders: a "Rock" leaves it whole and silent,
 * while a "Bullet" is destroyed, breaks it, plays the stage sound and switches the tower off. The
 * player's death makes the battery whole again so that a later bullet can break it once more.
 */
using UnityEngine;
using Xunit;

public class BatteryTests
{
    /// <summary>
    /// Spawns a collider at (6, -4) with the given tag and runs one 0.02 s frame, so the contact is
    /// handled before the caller asserts.
    /// </summary>
    static GameObject Shoot(string tag)
    {
        GameObject shot = Stage.Make(tag, 6, -4);
        shot.tag = tag;
        shot.AddComponent<BoxCollider2D>();
        Engine.Run(0.02f);
        return shot;
    }

    /// <summary>
    /// The whole and broken states differ in four ways at once: sprite name, collider enabled, and
    /// whether the first two children are active.
    /// </summary>
    static void AssertWhole(Stage stage, bool whole)
    {
        Assert.Equal(whole ? "Turret_battery" : "Turret_battery_break", stage.battery.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(whole, stage.battery.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(whole, stage.battery.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(whole, stage.battery.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ABulletBreaksTheBatteryAndTurnsItsTowerOff()
    {
        Stage stage = new Stage();
        GameObject rock = Shoot("Rock");
        AssertWhole(stage, true);
        Assert.True(rock);
        Assert.False(stage.sound.isPlaying);

        GameObject bullet = Shoot("Bullet");
        AssertWhole(stage, false);
        Assert.True(bullet == null);
        Assert.True(stage.sound.isPlaying);
        Assert.False(stage.tower.activeSelf);
    }

    [Fact]
    public void ThePlayersDeathRestoresTheBatteryForAnotherShot()
    {
        Stage stage = new Stage();
        Shoot("Bullet");
        stage.player.Playerdie();
        AssertWhole(stage, true);
        Shoot("Bullet");
        AssertWhole(stage, false);
    }
}
