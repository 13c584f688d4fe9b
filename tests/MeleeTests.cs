/*
 * Drives the melee enemy through its states on a fresh Stage, stepping frames with Engine.Run and
 * asserting its state, position, agent speed and animator clip. Covers wander points, sight
 * blocked by walls but not by "Hole" colliders, chasing at 3.5, losing the player, the look-around
 * sweep, the sixteen facing sectors, PowerFull contact, the move-off freeze and InitializeStart's
 * reset.
 */
using System;
using UnityEngine;
using Xunit;
using State = Attack_melee.ENEMY_STATE;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MeleeTests
{
    static readonly Vector2 spawn = new Vector2(-6, 0);

    /// <summary>
    /// Checks done before each 0.02 s frame and stops after 1000 frames (20 s), so a condition that
    /// never holds ends the loop; callers assert the outcome themselves.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 1000 && !done(); frame++)
        {
            Engine.Run(0.02f);
        }
    }

    static bool Playing(Stage stage, string clip) => stage.enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(clip);

    /// <summary>A stage in Play with the player 3 units right of the enemy, who has just seen him.</summary>
    static Stage Chase()
    {
        // The fixed seed makes the enemy's random choices repeat, so the timings asserted after
        // Chase hold on every run.
        UnityEngine.Random.InitState(7);
        Stage stage = new Stage();
        stage.game.GS = GameState.Play;
        stage.player.transform.position = new Vector3(-3, 0, 0);
        Engine.Run(0.04f);
        return stage;
    }

    /// <summary>The player runs off and, once lost, goes far away: the enemy reaches his last place and starts to look around.</summary>
    static void LookAround(Stage stage)
    {
        stage.player.transform.position = new Vector3(8, 0, 0);
        RunUntil(() => stage.enemy.ENEMY_state == State.LOSTTARGET);
        // Once the target is lost, moving him far away keeps him unseen, so the wait ends when the
        // 3.5 chase speed drops, to 2 where tests check it.
        stage.player.transform.position = new Vector3(30, 30, 0);
        RunUntil(() => stage.agent.maxSpeed < 3);
    }

    [Fact]
    public void WandersToPointsInsideMoveRangeAndOutsideObstacles()
    {
        UnityEngine.Random.InitState(7);
        Stage stage = new Stage();
        // With the director off, the game state stays wherever the test sets it: Intro keeps the
        // enemy still, and one Play frame starts each wander leg.
        stage.director.enabled = false;
        Transform obstacle = Singleton<PolyNav2D>.Instance.navObstacles[0].transform;
        obstacle.localPosition = new Vector3(-6, 0, 0);
        obstacle.localScale = new Vector3(4, 3, 1);
        Engine.Run(1);
        Assert.Equal(0, Vector2.Distance(stage.enemy.transform.position, spawn));

        Vector2 last = spawn;
        for (int leg = 0; leg < 4; leg++)
        {
            stage.game.GS = GameState.Play;
            Engine.Run(0.02f);
            Assert.Equal(State.MOVE, stage.enemy.ENEMY_state);
            stage.game.GS = GameState.Intro;
            RunUntil(() => stage.enemy.ENEMY_state == State.IDLE);
            Vector2 point = stage.enemy.transform.position;
            // Each point lies within 4 units of spawn.x and 3 to 4 units above or below it, clear
            // of the obstacle stretched over the spawn, and at least 2 units from the previous
            // point.
            Assert.InRange(point.x, -10, -2);
            Assert.InRange(Math.Abs(point.y), 3, 4);
            if (leg > 0)
            {
                Assert.True(Vector2.Distance(point, last) >= 2);
            }
            last = point;
        }
    }

    [Fact]
    public void SeesThePlayerThroughHolesButNotWallsChasesAndLosesHim()
    {
        Stage stage = new Stage();
        stage.game.GS = GameState.Play;
        stage.player.transform.position = new Vector3(-3, 0, 0);
        GameObject wall = Stage.Make("Wall", -4.5f, 0);
        wall.transform.localScale = new Vector3(1, 3, 1);
        wall.AddComponent<BoxCollider2D>();
        Engine.Run(0.1f);
        Assert.Equal(State.MOVE, stage.enemy.ENEMY_state);
        Assert.False(stage.enemy.TargetOn);

        // The wall between x -6 and x -3 hid the player; retagged "Hole", the same collider lets
        // sight through, so the next frame switches to ATTACK.
        wall.tag = "Hole";
        Engine.Run(0.02f);
        Assert.Equal(State.ATTACK, stage.enemy.ENEMY_state);
        Assert.True(stage.enemy.TargetOn);
        Assert.Equal(3.5f, stage.agent.maxSpeed);
        float before = Vector2.Distance(stage.enemy.transform.position, stage.player.transform.position);
        Engine.Run(0.2f);
        // 0.2 s at 3.5 units per second closes 0.7 units, compared to two decimals.
        Assert.Equal(before - 0.7f, Vector2.Distance(stage.enemy.transform.position, stage.player.transform.position), 2);

        stage.player.transform.position = new Vector3(8, 0, 0);
        // The enemy stays in ATTACK for at least 1 s after the player leaves and is in LOSTTARGET
        // by 1.4 s; it then leaves that state by finding him again within 5.5 units.
        Engine.Run(1);
        Assert.Equal(State.ATTACK, stage.enemy.ENEMY_state);
        Engine.Run(0.4f);
        Assert.Equal(State.LOSTTARGET, stage.enemy.ENEMY_state);
        RunUntil(() => stage.enemy.ENEMY_state != State.LOSTTARGET);
        Assert.Equal(State.ATTACK, stage.enemy.ENEMY_state);
        Assert.True(Vector2.Distance(stage.enemy.transform.position, stage.player.transform.position) <= 5.5f);
    }

    [Fact]
    public void LooksAroundOnArrivalThenWandersAgain()
    {
        Stage stage = Chase();
        // Starting from sector 15 shows the sweep wrapping: 15, 0, 14, then 15 again, one step per
        // 0.5 s, with TargetOn still set.
        stage.enemy.spriteNum = 15;
        LookAround(stage);
        Assert.Equal(2, stage.agent.maxSpeed);
        Engine.Run(0.24f);
        Assert.True(Playing(stage, "attacker_R_15"));
        Engine.Run(0.5f);
        Assert.True(Playing(stage, "attacker_R_0"));
        Engine.Run(0.5f);
        Assert.True(Playing(stage, "attacker_R_14"));
        Engine.Run(0.5f);
        Assert.True(Playing(stage, "attacker_R_15"));
        Assert.True(stage.enemy.TargetOn);
        // During the sweep SpriteSet leaves the clip alone, even for a direction that maps to
        // sector 4; afterwards the enemy wanders with TargetOn cleared.
        stage.enemy.SpriteSet(-1, 0);
        Assert.True(Playing(stage, "attacker_R_15"));
        Engine.Run(0.5f);
        Assert.Equal(State.MOVE, stage.enemy.ENEMY_state);
        Assert.False(stage.enemy.TargetOn);
    }

    [Fact]
    public void FacesOneOfSixteenSectorsAnticlockwiseFromUp()
    {
        Stage stage = new Stage();
        // Sector k is centred k × 22.5° anticlockwise from up; an entry such as (-1, 2), about
        // 26.6°, lies inside sector 1 rather than on a border.
        float[,] directions = { { 0, 1 }, { -1, 2 }, { -1, 1 }, { -2, 1 }, { -1, 0 }, { -2, -1 }, { -1, -1 }, { -1, -2 },
                                { 0, -1 }, { 1, -2 }, { 1, -1 }, { 2, -1 }, { 1, 0 }, { 2, 1 }, { 1, 1 }, { 1, 2 } };
        for (int sector = 0; sector < 16; sector++)
        {
            stage.enemy.SpriteSet(directions[sector, 0], directions[sector, 1]);
            Assert.True(Playing(stage, "attacker_N_" + sector), "sector " + sector);
        }
        // TargetOn switches the clip prefix to attacker_R_; (-3, 1), about 71.6° from up, falls in
        // sector 3 (56.25° to 78.75°), and a zero vector keeps the last clip.
        stage.enemy.TargetOn = true;
        stage.enemy.SpriteSet(-3, 1);
        Assert.True(Playing(stage, "attacker_R_3"));
        stage.enemy.SpriteSet(0, 0);
        Assert.True(Playing(stage, "attacker_R_3"));
    }

    [Fact]
    public void ContactKillsThePlayerUnlessPowerFullAndMoveOffStopsTheEnemy()
    {
        Stage stage = Chase();
        // Without PowerFull, the chase ends with the enemy idle at spawn at speed 2; with it, the
        // enemy is still attacking within 1 unit after 3.2 s, also at speed 2.
        RunUntil(() => stage.enemy.ENEMY_state == State.IDLE);
        Assert.Equal(State.IDLE, stage.enemy.ENEMY_state);
        Assert.Equal(0, Vector2.Distance(stage.enemy.transform.position, spawn));
        Assert.Equal(2, stage.agent.maxSpeed);

        stage = Chase();
        stage.game.PowerFull = true;
        Engine.Run(3.2f);
        Assert.Equal(State.ATTACK, stage.enemy.ENEMY_state);
        Assert.True(Vector2.Distance(stage.enemy.transform.position, stage.player.transform.position) < 1);
        Assert.Equal(2, stage.agent.maxSpeed);

        // The move-off flag is tried both mid-chase and on a fresh stage; in each case the enemy
        // must not move at all over half a second.
        foreach (Func<Stage> start in new Func<Stage>[] { Chase, () => new Stage() })
        {
            stage = start();
            stage.game.GS = GameState.Play;
            stage.game.PlayerAndMeleeAttackerMoveOff = true;
            Engine.Run(0.04f);
            Vector2 at = stage.enemy.transform.position;
            Engine.Run(0.5f);
            Assert.Equal(0, Vector2.Distance(stage.enemy.transform.position, at));
        }
    }

    [Fact]
    public void InitializeStartPutsItBackAndStopsTheLookAround()
    {
        Stage stage = Chase();
        LookAround(stage);
        stage.enemy.transform.rotation = Quaternion.Euler(0, 0, 45);
        stage.enemy.gameObject.SetActive(false);
        stage.enemy.InitializeStart();
        Assert.True(stage.enemy.gameObject.activeSelf);

        LookAround(stage);
        stage.enemy.InitializeStart();
        Assert.Equal(0, Vector2.Distance(stage.enemy.transform.position, spawn));
        Assert.Equal(0, stage.enemy.transform.eulerAngles.z);
        Assert.Equal(2, stage.agent.maxSpeed);
        Assert.Equal(State.IDLE, stage.enemy.ENEMY_state);
        Assert.False(stage.enemy.TargetOn);
        Assert.True(Playing(stage, "attacker_N_0"));
        // 2.5 s spans several 0.5 s sweep steps, so an unchanged attacker_N_0 shows that the
        // look-around stopped rather than restarted.
        Engine.Run(2.5f);
        Assert.True(Playing(stage, "attacker_N_0"));
    }
}
