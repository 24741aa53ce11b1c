/*
 * Drives the title scene, the fade demo, the test scene and two helper types. Each fact restarts
 * through Game.Start and advances frames with Game.Run lines or Host.Step. It reads the results
 * from objects or from Play.Show dumps, whose lines look like a name, " (", details and a trailing
 * "playing" for sounds. Records are written in the test scene and carried into the title by
 * keeping the prefs file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

public class TitleTests
{
    /// <summary>
    /// Looked up on each access, so it becomes null once the title scene is gone, as T5 checks.
    /// </summary>
    static TitleController Title { get { return Object.FindObjectOfType<TitleController>(); } }
    static List<GameObject> Bugs() { return Host.Objects.Where(g => g.GetComponent<TitleDangomusi>() != null).ToList(); }
    /// <summary>
    /// Returns texts in Host.Objects order; it throws if any matching object lacks a Text
    /// component.
    /// </summary>
    static string[] Texts(string prefix) { return Host.Objects.Where(g => g.name.StartsWith(prefix)).Select(g => g.GetComponent<Text>().text).ToArray(); }

    /// <summary>
    /// Matching name + " (" keeps SelectSE from matching longer names; First throws if no line
    /// matches.
    /// </summary>
    static string Line(string shown, string name) { return shown.Split('\n').First(l => l.StartsWith(name + " (")); }

    static string Logged(Action run)
    {
        var log = new StringWriter();
        var old = Console.Out;
        Console.SetOut(log);
        // The finally block restores the console even when an assertion inside run throws.
        try { run(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    static void StartTitleWith(Action saveRecords)
    {
        // The test scene starts with a fresh records file, and the title then keeps what was
        // saved.
        Game.Start("test");
        saveRecords();
        Game.Start("title", 1, keepRecords: true);
    }

    [Fact]
    public void T1_TitleShowsTheSavedRecords()
    {
        StartTitleWith(() =>
        {
            PlayerPrefExtend.SetBigInteger(GameConstant.highScoreSaveKey, 12345);
            PlayerPrefExtend.SetULong(GameConstant.maxComboSaveKey, 67);
            PlayerPrefs.SetInt(GameConstant.totalDestroyCountSaveKey, 890);
            PlayerPrefs.SetInt(GameConstant.totalDeadDangomusiCountSaveKey, 12);
            PlayerPrefs.SetFloat(GameConstant.maxSurviveTimeSaveKey, 83.4f);
        });
        var shown = Game.Run("wait 1", "show Record");
        foreach (var text in new[] { "\"12345\"", "\"67\"", "\"890匹\"", "\"12匹\"", "\"83.4秒\"" }) Assert.Contains(text, shown);
    }

    [Fact]
    public void Records_ReadInTheirStoredForms_BeyondLong_OrZeroWhenNone()
    {
        Game.Start("title");
        Game.Run("wait 1");
        // With nothing saved, all five records show zero in their formatted forms.
        Assert.Equal(new[] { "0", "0", "0匹", "0匹", "0.0秒" }, Texts("Record"));
        StartTitleWith(() =>
        {
            // The values are hex strings under prefixed keys: "1" plus 25 zeros is 16^25 = 2^100,
            // and sixteen f's is 2^64 - 1, beyond long.
            PlayerPrefs.SetString("BigInteger_normal_mode_high_score", "1" + new string('0', 25));
            PlayerPrefs.SetString("ulong_normal_mode_max_combo", "ffffffffffffffff");
        });
        var shown = Game.Run("wait 1", "show Record");
        Assert.Contains("\"" + BigInteger.Pow(2, 100) + "\"", shown);
        Assert.Contains("\"18446744073709551615\"", shown);
    }

    [Fact]
    public void T2_CrowdWandersCurlsShedsNoticesAndIsKeptInTheField()
    {
        Game.Start("title", 3);
        Game.Run("wait 60");
        // Only the pill bug tagged Player is noticed, not the OuterArea trigger each bug starts in.
        var facingCentre = Bugs().Where(b => b.transform.position.magnitude > 3).Count(b => Mathf.Abs(((b.transform.eulerAngles.z
            - Mathf.Atan2(-b.transform.position.y, -b.transform.position.x) * Mathf.Rad2Deg) % 360 + 540) % 360 - 180) < 5);
        // The expression wraps each heading difference into -180..180; fewer than a quarter of the
        // outer bugs may face the centre within 5 degrees.
        Assert.True(facingCentre < Bugs().Count / 4, facingCentre + " face the centre");
        // Steps up to 600 frames until the round body plays.
        for (int f = 0; f < 600 && !Play.Show("RoundBody").Contains("playing"); f++) Host.Step();
        Game.Run("tap Z");
        var bugs = Bugs();
        Assert.InRange(bugs.Count, 50, 200);
        Assert.Contains(bugs, b => b.name.StartsWith("RareDangomusi"));
        Assert.True(bugs.Select(b => b.transform.localScale.x).Distinct().Count() > bugs.Count / 2);
        foreach (var b in bugs)
            Assert.Equal(b.name.StartsWith("Rare") ? 2 : 1, b.GetComponent<Rigidbody2D>().mass / Mathf.Pow(b.transform.localScale.x, 3), 3);
        Assert.Contains("[is_round]", Play.Show("Dangomusi"));
        Assert.Contains("playing", Play.Show("RoundBody"));

        var bug = bugs.First(b => b.GetComponent<FreeWalk>().enabled);
        var player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = bug.transform.position + new Vector3(0, -0.6f, 0);
        var away = bugs.Last(b => b != bug);
        away.transform.position = new Vector3(45, 0, 0);
        Host.Step();
        // A bug moved to x = 45 is brought back to the origin on the next step.
        Assert.Equal(0, away.transform.position.magnitude, 3);
        Host.Step(59);
        // After 59 steps the bug heads about 270 degrees, toward the player placed below it.
        Assert.InRange(bug.transform.eulerAngles.z, 265, 275); // toward the player, who walks on

        var start = bugs.Select(b => b.transform.position).ToList();
        bool shook = false;
        // Steps up to 3000 frames until a shell appears, noting whether any shake sound played.
        for (int f = 0; f < 3000 && Play.Show("Kara").Length == 0; f++)
        {
            Host.Step();
            shook |= Bugs().Any(b => b.GetComponent<TitleDangomusi>().buruburuSE.isPlaying);
        }
        Assert.True(shook);
        Assert.NotEmpty(Play.Show("Kara"));
        // More than half of the bugs end over one unit from where they started.
        Assert.True(bugs.Where((b, i) => (b.transform.position - start[i]).magnitude > 1).Count() > bugs.Count / 2);
    }

    [Fact]
    public void T3_BackCameraOrbitsAndTurns_ZWalksOnePillBugAndBack()
    {
        Game.Start("title");
        var cam = Title.backCamera;
        Game.Run("wait 60");
        Assert.Equal(70, cam.directionDeg, 0);
        var at = cam.transform.position;
        Game.Run("down LeftArrow", "wait 60", "up LeftArrow");
        // Holding LeftArrow for 60 frames turns the camera 150 degrees, 2.5 a frame, while it
        // stays 20 from the axis.
        Assert.Equal(220, cam.directionDeg, 0);
        Assert.True((cam.transform.position - at).magnitude > 10);
        Assert.Equal(20, new UnityEngine.Vector2(cam.transform.position.x, cam.transform.position.y).magnitude, 1);

        var walker = Title.firstPersonDangomusi;
        Game.Run("tap Z", "down UpArrow", "wait 60", "up UpArrow", "down RightArrow", "wait 60", "up RightArrow");
        Assert.True(walker.gameObject.activeSelf && !cam.gameObject.activeSelf && !Title.mainCamera.gameObject.activeSelf);
        // In first person, 60 frames up then 60 turning right leave the pill bug near x = 5,
        // facing 270–273.
        Assert.InRange(walker.transform.position.x, 4.5f, 5.1f);
        Assert.InRange(walker.transform.eulerAngles.z, 270, 273);
        Game.Run("tap Z");
        Assert.True(!walker.gameObject.activeSelf && cam.gameObject.activeSelf && Title.mainCamera.gameObject.activeSelf);
    }

    [Fact]
    public void CameraZoomStaysWithin001And50()
    {
        Game.Start("title");
        var cam = Title.backCamera;
        Game.Run("down DownArrow", "wait 180", "up DownArrow");
        // Zoom stops at 50 and 0.01 however long the key is held.
        Assert.Equal(50f, cam.radius);
        Game.Run("down UpArrow", "wait 180", "up UpArrow");
        Assert.Equal(0.01f, cam.radius);
    }

    [Fact]
    public void T4_CCopiesTheStoredHighScore()
    {
        StartTitleWith(() => PlayerPrefExtend.SetBigInteger(GameConstant.highScoreSaveKey, 4321));
        Game.Run("wait 1");
        // The stored score is changed after the title starts, and C copies the new value, so it is
        // read at the press.
        PlayerPrefExtend.SetBigInteger(GameConstant.highScoreSaveKey, BigInteger.Parse("98765432109876543210"));
        var shown = Game.Run("tap C", "show Copy");
        Assert.Contains("コピーしました", shown);
        Assert.EndsWith("clipboard: 98765432109876543210\n", shown);
    }

    [Fact]
    public void T5_SpaceOpensTheTutorial_ZClosesIt_SpaceAgainFadesIntoMain()
    {
        Game.Start("title");
        var shown = Game.Run("wait 1", "tap Space", "wait 1", "show SelectSE", "show Tutorial");
        Assert.EndsWith("playing", Line(shown, "SelectSE"));
        Assert.Contains("TutorialText(Clone)", shown);
        shown = Game.Run("tap Z", "wait 1", "show CancelSE", "show Tutorial");
        Assert.EndsWith("playing", Line(shown, "CancelSE"));
        Assert.DoesNotContain("Tutorial", shown);

        var fade = Object.FindObjectOfType<FadeCamera>();
        // The first Space opens the tutorial and the second starts the fade. The same FadeCamera
        // is half covered at 30 frames, the main scene has replaced the title by 70, and the cover
        // clears by 130.
        Game.Run("tap Space", "wait 1", "tap Space", "wait 30");
        Assert.InRange(fade.cover, 0.3f, 0.7f);
        Assert.NotNull(Title);
        Game.Run("wait 40");
        Assert.Null(Title);
        Assert.NotNull(Object.FindObjectOfType<MainModeController>());
        Assert.InRange(fade.cover, 0.5f, 0.95f);
        Game.Run("wait 60");
        Assert.Equal(0, fade.cover);
    }

    [Fact]
    public void T6_ShiftOpensTheCreditAtItsStart_ZClosesIt()
    {
        Game.Start("title");
        var shown = Game.Run("wait 1", "tap LeftShift", "wait 2", "show Credit");
        Assert.Contains("だんごむしプロジェクト", shown);
        // A vertical position of 1 is the top of the scroll view.
        Assert.Equal(1, Object.FindObjectOfType<ScrollRect>().verticalNormalizedPosition);
        Assert.Empty(Game.Run("tap Z", "wait 1", "show Credit"));
    }

    [Fact]
    public void TutorialText_IsCutIntoBlocksOfAtMost2000Characters_WholeLinesInOrder()
    {
        Game.Start("title");
        Game.Run("wait 1", "tap Space", "wait 1");
        var blocks = Texts("TutorialText(Clone)");
        Assert.True(blocks.Length >= 2);
        Assert.All(blocks, b => Assert.InRange(b.Trim('\n').Length, 1, 2000));
        var file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "tutorial.txt")).Replace("\r", "");
        // Joining the blocks with newlines rebuilds the file with carriage returns removed, so no
        // line is split or reordered.
        Assert.Equal(file.Trim('\n'), string.Join("\n", blocks).Trim('\n'));
    }

    [Fact]
    public void TitleStates_SpaceShiftAndZInEachState()
    {
        Game.Start("title");
        var t = Title;
        // After Z switches to first person, Space opens the tutorial with the back camera, not the
        // main one.
        Game.Run("wait 1", "tap Z", "tap Space", "wait 1");
        Assert.True(!t.firstPersonDangomusi.gameObject.activeSelf && t.backCamera.gameObject.activeSelf && !t.mainCamera.gameObject.activeSelf);
        Assert.NotEmpty(Play.Show("TutorialText"));
        Game.Run("tap RightShift", "wait 1", "tap Z", "wait 1");
        Assert.Empty(Play.Show("Credit") + Play.Show("Tutorial"));
        Assert.True(!t.firstPersonDangomusi.gameObject.activeSelf && t.mainCamera.gameObject.activeSelf && t.uiCamera.gameObject.activeSelf);
        Game.Run("tap RightShift", "wait 1", "tap Space", "wait 1");
        Assert.Empty(Play.Show("Tutorial"));
        Assert.NotEmpty(Play.Show("CreditText"));
        Game.Run("tap Z", "wait 1");
        Assert.Empty(Play.Show("Credit"));
        Assert.False(t.firstPersonDangomusi.gameObject.activeSelf);
        // Space pressed in the credit state opened the credit, not the tutorial, and started no
        // fade.
        Assert.Equal(0, Object.FindObjectOfType<FadeCamera>().cover);
    }

    [Fact]
    public void T7_XAndVShowTheirObjectForOneFrame()
    {
        Game.Start("title");
        // X and V work after Z, and each object is gone one frame later.
        var shown = Game.Run("wait 1", "tap Z", "tap X", "show Notice", "tap V", "show Secret");
        Assert.Contains("Notice (", shown);
        Assert.EndsWith("playing", Line(shown, "NoticeSE"));
        Assert.Contains("Secret (", shown);
        shown = Game.Run("wait 1", "show Notice", "show Secret");
        Assert.DoesNotContain("Notice (", shown);
        Assert.DoesNotContain("Secret (", shown);
    }

    [Fact]
    public void F1_FadeDemo()
    {
        var log = Logged(() =>
        {
            Game.Start("fade");
            var fade = Object.FindObjectOfType<FadeCamera>();
            Game.Run("wait 1");
            Assert.True(fade.cover > 0.9f && fade.texture.name == "FadeTexture" && fade.maskTexture.name == "FadeMask");
            Assert.Equal(720, Screen.height);
            Game.Run("wait 121", "click switch", "wait 61");
            Assert.Equal(1, fade.cover);
            // A 0.5-second fade finishes within 31 frames, and each finished switch logs one
            // "finished" line.
            Game.Run("slide 0.5", "click switch", "wait 31");
            Assert.Equal(0.5f, FadeSwitch.FadeTime);
            Assert.Equal(0, fade.cover);
            Game.Run("wait 2200");
            var cubes = Host.Objects.Where(g => g.name == "Cube(Clone)").ToList();
            Assert.InRange(cubes.Count, 55, 61);
            // About 58 cubes appear over 2200 frames, each spinning at 1000 on z, and the first
            // has no ConstantForce.
            Assert.All(cubes, c => Assert.Equal(1000, c.GetComponent<Rigidbody>().angularVelocity.z));
            Assert.Null(cubes[0].GetComponent<ConstantForce>());
        });
        Assert.Equal(2, log.Split('\n').Count(l => l == "finished"));
    }

    [Fact]
    public void X1_TestScriptLogsANumberGainingADigitEachFrame()
    {
        // Three frames log 10, 100 and 1000.
        var log = Logged(() => { Game.Start("test"); Game.Run("wait 3"); });
        Assert.Equal(new[] { "10", "100", "1000" }, log.Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void L1_NotificationObjectRaisesOnlyOnChange_DisposeDropsSubscribers()
    {
        var n = new NotificationObject<int>(5);
        var seen = new List<int>();
        // Setting the same 5 or 7 again raises nothing; after Dispose, setting 9 reaches no
        // subscriber.
        n.action += seen.Add;
        n.Value = 5;
        n.Value = 7;
        n.Value = 7;
        n.Dispose();
        n.Value = 9;
        Assert.Equal(new[] { 7 }, seen);
    }

    [Fact]
    public void L2_ScriptSelectorEnablesOnlyTheChosenScript()
    {
        // Starting a scene gives the new GameObject a world to live in.
        Game.Start("test");
        var go = new GameObject("scripts");
        MonoBehaviour a = go.AddComponent<Rotater>(), b = go.AddComponent<Text>();
        var selector = new ScriptSelector<string>();
        selector.Add("a", a);
        selector.Add("b", b);
        Assert.False(a.enabled || b.enabled);
        selector.Switch("a");
        Assert.True(a.enabled && !b.enabled);
        selector.Switch("b");
        Assert.True(!a.enabled && b.enabled);
        // Adding a script disables it, Switch enables only the chosen one, and an unknown key
        // throws.
        Assert.Throws<KeyNotFoundException>(() => selector.Switch("c"));
    }
}
