/*
 * Times the stage director's sequence on a fresh Stage per test: the achievements panel, the intro
 * titles and fades up to the switch from Intro to Play, skipping by key, what Play hides and
 * shows, level-specific tutorials with their camera moves, the 1 vs 1 start and result, and the
 * reset on the player's death.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MsgDirectorTests
{
    static string Panel(Stage stage, string name) => stage.director.AchievementsDesc.transform.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Builds a stage of the given level that is already in Play, skipping the intro.
    /// </summary>
    static Stage Playing(int level)
    {
        Stage stage = new Stage(level);
        stage.game.GS = GameState.Play;
        return stage;
    }

    [Fact]
    public void TheAchievementsPanelShowsTheSetConditions()
    {
        Stage stage = new Stage();
        AchievementsManager achievements = Stage.Make("AchievementsManager", 0, 0).AddComponent<AchievementsManager>();
        // Only the first condition is set, so the second title and value stay empty; a stage
        // without a manager hides the panel.
        achievements.AchievementsCondition1.condition = AchievementsCondition.ClearTime;
        achievements.AchievementsCondition1.value = 90;
        Engine.Run(0.02f);
        Assert.True(stage.director.AchievementsDesc.activeSelf);
        Assert.Equal("Clear Time", Panel(stage, "Achievement1Title"));
        Assert.Equal("90", Panel(stage, "Achievement1Value"));
        Assert.Equal("", Panel(stage, "Achievement2Title"));
        Assert.Equal("", Panel(stage, "Achievement2Value"));

        stage = new Stage();
        Engine.Run(0.02f);
        Assert.False(stage.director.AchievementsDesc.activeSelf);
    }

    [Fact]
    public void TheIntroShowsTheStageThenPlays()
    {
        Stage stage = new Stage(12, GameMode.SINGLE, 2);
        Engine.Run(0.7f);
        // Level 12 shows "11" and takes its description from stage_num_texts[10]. At 0.7 s the
        // title is still fading in, and IntroAni is set between 0.7 and 0.9 s.
        Assert.Equal("11", stage.stageNum.text);
        Assert.Equal(stage.director.stage_num_texts[10], stage.stageDesc.text);
        Assert.InRange(stage.stage.color.a, 0.5f, 0.99f);
        Assert.False(stage.animation.GetBool("IntroAni"));
        Engine.Run(0.2f);
        Assert.True(stage.animation.GetBool("IntroAni"));
        // By 2.5 s the description has faded out and the black screen is mid-fade; the state is
        // still Intro at 2.9 s and Play by 3.1 s.
        Engine.Run(1.6f);
        Assert.Equal(0, stage.stageDesc.color.a);
        Assert.InRange(stage.director.blackScreen.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
        Engine.Run(0.4f);
        Assert.Equal(GameState.Intro, stage.game.GS);
        Engine.Run(0.2f);
        Assert.Equal(GameState.Play, stage.game.GS);

        // Output is captured to find the message logged for level 30, which has no description
        // text. It is restored before the asserts, so a failure cannot leave the console
        // redirected.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        stage = new Stage(30);
        stage.stageDesc.text = "old";
        Engine.Run(0.02f);
        Console.SetOut(console);
        Assert.Equal("old", stage.stageDesc.text);
        Assert.Contains("텍스트 에러 고치길", log.ToString());
    }

    [Fact]
    public void AKeyMakesTheTitlesTransparentAndEndsTheIntroSooner()
    {
        Stage stage = new Stage();
        Engine.Run(1);
        // A key press drops the titles' alpha near 0 at once and zeroes fOpeningtime, so Play
        // follows within 1.8 s.
        Input.Press();
        Engine.Run(0.02f);
        Assert.InRange(stage.stage.color.a, 0, 0.1f);
        Assert.InRange(stage.stageNum.color.a, 0, 0.1f);
        Assert.Equal(0, stage.director.fOpeningtime);
        Engine.Run(1.8f);
        Assert.Equal(GameState.Play, stage.game.GS);

        stage = new Stage();
        // With bIntrofirstplay cleared, the very first frame is already Play.
        stage.director.bIntrofirstplay = false;
        Engine.Run(0.02f);
        Assert.Equal(GameState.Play, stage.game.GS);
    }

    [Fact]
    public void PlayHidesTheIntroShowsTheTipAndEndsTheIntroAnimation()
    {
        Stage stage = Playing(12);
        // With a BigPress and a "TipBox4" object present, the first Play frame hides the intro
        // objects and shows the tip, which hides within 2 s.
        stage.director.BigPress = Stage.Make("BigPress", 0, 0).AddComponent<BigPress>();
        GameObject tip = Stage.Make("TipBox4", 0, 0);
        Engine.Run(0.02f);
        Assert.False(stage.director.blackScreen.activeSelf);
        Assert.False(stage.stage.gameObject.activeSelf);
        Assert.False(stage.director.AchievementsDesc.activeSelf);
        Assert.True(tip.activeSelf);
        Engine.Run(2);
        Assert.False(tip.activeSelf);

        stage = new Stage(12, GameMode.SINGLE, 2);
        Engine.Run(3.1f);
        // The player is not playable for the whole 23 s intro; by 23.2 s the intro animation
        // object is off and control returns.
        Assert.False(Player.bPlayable);
        Engine.Run(19.9f);
        Assert.False(Player.bPlayable);
        Engine.Run(0.2f);
        Assert.False(stage.animation.gameObject.activeSelf);
        Assert.False(stage.animation.GetBool("IntroAni"));
        Assert.True(Player.bPlayable);
    }

    [Fact]
    public void TutorialsRunByLevel()
    {
        Stage stage = Playing(10);
        Engine.Run(0.1f);
        Assert.True(stage.director.Tuto_msg1.activeSelf);
        // On level 10, a bullet count of 1 hides the first message. Two seconds later the second
        // one appears, with player and camera control off, while the camera closes in on (-6, 0.5)
        // at size about 3.
        stage.player.GetComponent<Gunner>().nBullet_cnt = 1;
        Engine.Run(0.02f);
        Assert.False(stage.director.Tuto_msg1.activeSelf);
        Engine.Run(2);
        Assert.True(stage.director.Tuto_msg2.activeSelf);
        Assert.False(Player.bPlayable);
        Assert.False(CameraScript.CameraToPlayerActive);
        Engine.Run(3.8f);
        Assert.True(Vector2.Distance(stage.camera.transform.position, new Vector2(-6, 0.5f)) < 0.1f);
        Assert.Equal(3, stage.camera.orthographicSize, 1);
        // The third message gives the player control but not the camera, which returns to (-10, 0)
        // at size 5.1 and follows the player again once the message hides.
        Engine.Run(0.2f);
        Assert.True(stage.director.Tuto_msg3.activeSelf);
        Assert.False(stage.director.Tuto_msg2.activeSelf);
        Assert.True(Player.bPlayable);
        Assert.False(CameraScript.CameraToPlayerActive);
        Engine.Run(5.1f);
        Assert.True(Vector2.Distance(stage.camera.transform.position, new Vector2(-10, 0)) < 0.1f);
        Assert.Equal(5.1f, stage.camera.orthographicSize, 1);
        Assert.False(stage.director.Tuto_msg3.activeSelf);
        Assert.True(CameraScript.CameraToPlayerActive);

        stage = Playing(13);
        // Level 13 keeps its message up while an "ElecHole" exists; two frames after that object
        // is destroyed, the message is gone.
        GameObject hole = Stage.Make("ElecHole", 0, 0);
        Engine.Run(1);
        Assert.True(stage.director.Tuto_msg1.activeSelf);
        UnityEngine.Object.Destroy(hole);
        Engine.Run(0.04f);
        Assert.False(stage.director.Tuto_msg1.activeSelf);

        stage = Playing(14);
        Engine.Run(6.9f);
        Assert.True(stage.director.Tuto_msg1.activeSelf);
        Engine.Run(0.2f);
        Assert.False(stage.director.Tuto_msg1.activeSelf);

        // Levels 24 and 39 swap the first message for the second between 14.6 and 14.8 s; only
        // level 24 plays a sound, the "Dawn_small" clip.
        foreach (int level in new[] { 24, 39 })
        {
            stage = Playing(level);
            Engine.Run(14.6f);
            Assert.True(stage.director.Tuto_msg1.activeSelf);
            Assert.False(stage.director.Tuto_msg2.activeSelf);
            Engine.Run(0.2f);
            Assert.False(stage.director.Tuto_msg1.activeSelf);
            Assert.True(stage.director.Tuto_msg2.activeSelf);
            Assert.Equal(level == 24, stage.sound.isPlaying);
            Assert.Equal(level == 24 ? "Dawn_small" : null, stage.sound.clip?.name);
        }
    }

    [Fact]
    public void OneVersusOnePlaysAfterASecondAndShowsTheResult()
    {
        Stage stage = new Stage(12, GameMode.MULTI1vs1);
        Engine.Run(0.98f);
        Assert.Equal(GameState.Intro, stage.game.GS);
        Engine.Run(0.04f);
        Assert.Equal(GameState.Play, stage.game.GS);
        Assert.False(stage.director.whiteScreen.activeSelf);

        // StageOpening is sent by name; it shows the white screen and the multiplayer result,
        // whose alpha is about halfway after 3 s.
        stage.director.SendMessage("StageOpening");
        Assert.True(stage.director.whiteScreen.activeSelf);
        Assert.True(stage.director.Result_Multi.activeSelf);
        Engine.Run(3);
        Assert.InRange(stage.director.Result_Multi.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
    }

    [Fact]
    public void InitializeStartBringsBackTheBlackScreenAndTheControls()
    {
        Stage stage = Playing(10);
        Engine.Run(0.1f);
        // The flags are cleared and the director deactivated first, so the asserts show that the
        // player's death restores them, and the black screen, even then.
        Player.bPlayable = false;
        CameraScript.CameraToPlayerActive = false;
        MsgDirector.nStage_count = 3;
        stage.director.gameObject.SetActive(false);
        stage.player.Playerdie();
        Assert.True(stage.director.blackScreen.activeSelf);
        Assert.Equal(0, stage.director.fDtime);
        Assert.True(Player.bPlayable);
        Assert.True(CameraScript.CameraToPlayerActive);
        Assert.False(stage.director.Tuto_msg1.activeSelf);
    }
}
