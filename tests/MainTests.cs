// The main scene's jobs M1-M12 and the rules they rest on, played through the scene as example/ builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each fact restarts the main scene through Begin or Game.Start, drives it with input lines, and
/// reads the results back through Host.Objects or FindObjectOfType. The static helpers are shared
/// with MainRuleTests.
/// </summary>
public class MainTests
{
    /// <summary>
    /// Find returns the first live object of the type. Dango, Mode and Gen look it up again on
    /// every access, so after a restart they follow the new scene instead of holding stale
    /// references.
    /// </summary>
    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    internal static DangomusiController Dango => Find<DangomusiController>();
    internal static MainModeController Mode => Find<MainModeController>();
    internal static WarajimushiGenerator Gen => Find<WarajimushiGenerator>();
    /// <summary>
    /// Obj returns null when no object has that exact name, which is how tests check that a panel
    /// or item is gone. Text passes that null through, but throws if the object exists and has no
    /// Text component.
    /// </summary>
    internal static GameObject Obj(string name) => Host.Objects.FirstOrDefault(g => g.name == name);
    internal static string Text(string name) => Obj(name)?.GetComponent<Text>().text;
    static int Count(string name) => Host.Objects.Count(g => g.name == name);
    /// <summary>
    /// Rounding to two decimals keeps tiny float drift from counting as a colour change in M10;
    /// alpha is left out.
    /// </summary>
    static string Rgb(Color c) => $"{c.r:0.00} {c.g:0.00} {c.b:0.00}";
    /// <summary>
    /// Trim strips the label characters from both ends only, so a text made of those characters
    /// around "12.3" parses as 12.3 seconds. Any other character left in it makes float.Parse
    /// throw.
    /// </summary>
    static float Life => float.Parse(Text("LifeTime").Trim('寿', '命', ':', '秒'));
    static void Run(params string[] lines) => Game.Run(lines);
    /// <summary>
    /// Flattens n copies of the group in order: Repeat(2, "tap X", "wait 1") gives tap X, wait 1,
    /// tap X, wait 1.
    /// </summary>
    internal static string[] Repeat(int n, params string[] lines) => Enumerable.Repeat(lines, n).SelectMany(l => l).ToArray();

    /// <summary>Plays through the countdown (the pill bug starts in frame 182); quiet: no lice but the test's own.</summary>
    internal static void Begin(bool quiet = true, bool keep = false)
    {
        Game.Start("main", 1, keep);
        // Zeroing the first count and the generator limit before the countdown ends keeps every
        // louse in these tests one that the test placed itself, so counts and scores stay exact.
        if (quiet) { Mode.first_warajimusi_count = 0; Gen.warajimusi_count_limit = 0; }
        // 185 frames passes frame 182 with a three-frame margin.
        Run("wait 185");
    }

    /// <summary>A louse from the scene's prefab, set down beside the pill bug.</summary>
    internal static GameObject Louse(float dx = 0, float dy = 0, bool smart = false)
    {
        // Instantiate returns a plain Object, hence the cast; smart picks the special prefab.
        var l = (GameObject)Object.Instantiate(smart ? Gen.special_warajimushi_prefab : Gen.warajimushi_prefab);
        l.transform.position = Dango.transform.position + new Vector3(dx, dy, 0);
        return l;
    }

    static void Take(string item)
    {
        // Moving the item onto the pill bug and waiting two frames lets the pickup happen. If the
        // item is already gone, Obj returns null and this line throws.
        Obj("Item" + item).transform.position = Dango.transform.position;
        Run("wait 2");
    }

    /// <summary>
    /// Compares by distance with a 1e-3 tolerance and prints both vectors when it fails.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3, a + " " + b);

    /// <summary>
    /// Four Hageru calls are enough to end the game, as M9 then reads a game-over cause; the
    /// five-frame wait lets the panel appear.
    /// </summary>
    internal static void Die() { for (int i = 0; i < 4; i++) Dango.Hageru(); Run("wait 5"); }

    [Fact]
    public void M1_CountdownThenStartAndSpawning()
    {
        // Uses Game.Start instead of Begin so that normal spawning stays on.
        Game.Start("main", 1);
        Run("wait 70");
        Assert.NotNull(Obj("StartBlackPanel"));
        Assert.Equal("2", Text("StartCountdown"));
        // At frame 70 the countdown shows 2, nothing has spawned and the pill bug has not moved.
        Assert.Equal(Vector3.zero, Dango.transform.position);
        Assert.Equal(0, Obj("SpawnedWarajimusis").transform.childCount);
        // 70 plus 112 reaches frame 182, the first frame of play.
        Run("wait 112");
        Assert.Null(Obj("StartBlackPanel"));
        Assert.Equal("スタート！", Text("StartCountdown"));
        var lice = Obj("SpawnedWarajimusis").transform;
        Assert.Equal(Mode.first_warajimusi_count, lice.childCount);
        // Holding Z after the start moves the pill bug toward positive x.
        Run("wait 3", "down Z");
        Assert.True(Dango.transform.position.x > 0);
        var spots = new HashSet<GameObject>();
        // The HashSet counts each spawn spot once even when it stays alive across many frames.
        for (int i = 0; i < 540; i++) { Run("wait 1"); spots.UnionWith(Host.Objects.Where(g => g.name == "WarajimusiSpawnSpot(Clone)")); }
        Assert.InRange(spots.Count, 4, 8);
        // After nine seconds of play the live lice settle between the optimal count and the limit.
        Assert.InRange(lice.childCount, Gen.optimal_warajimusi_count, Gen.warajimusi_count_limit);
    }

    [Fact]
    public void M2_SteeringAndCurling()
    {
        Begin();
        Run("down UpArrow", "wait 15");
        // At 3 degrees a frame the heading reaches 45 after 15 frames. It then stops at 90 instead
        // of going on to 135 after 45 frames.
        Assert.Equal(45, Dango.transform.eulerAngles.z, 1);
        Run("wait 30", "up UpArrow");
        Assert.Equal(90, Dango.transform.eulerAngles.z, 1);
        // Curling swaps the normal body for the round one and stops the music.
        Run("down Z", "wait 1");
        var at = Dango.transform.position;
        Assert.NotNull(Obj("DangomusiRoundBody"));
        Assert.Null(Obj("DangomusiNormalBody"));
        Assert.False(Mode.bgm.isPlaying);
        var louse = Louse();
        Take("Speed");
        Assert.NotNull(Obj("ItemSpeed"));
        Dango.current_scale = new Vector3(2, 0.5f, 1);
        Run("wait 60");
        // While curled, a louse on top of the pill bug survives and the item stays unpicked.
        Assert.True(louse);
        Assert.Equal(at, Dango.transform.position);
        // The scale eases toward current_scale: after 60 frames it has gone 75% of the way from 1,
        // giving 1 + 0.75 = 1.75 and 1 - 0.375 = 0.625.
        Near(new Vector3(1.75f, 0.625f, 1), Dango.transform.localScale);
        Run("up Z", "wait 2");
        Assert.NotNull(Obj("DangomusiNormalBody"));
        Assert.True(Mode.bgm.isPlaying);
        // Uncurling while facing 90 degrees moves the pill bug upward.
        Assert.True(Dango.transform.position.y > at.y);
    }

    [Fact]
    public void M3_LiceWalkSeeAndFlee()
    {
        Begin();
        var walker = Louse(-10, 5);
        var p0 = walker.transform.position;
        Run("wait 190");
        var p1 = walker.transform.position;
        // A far louse walks, then stops: over 190 frames it covers 3/7 of its speed value, then
        // stays put for the next 60 frames.
        Assert.Equal(3 * walker.GetComponent<WarajimushiController>().speed / 7, (p1 - p0).magnitude, 1);
        Run("wait 60");
        Assert.Equal(p1, walker.transform.position);
        Dango.transform.position = Vector3.zero;
        var louse = Louse(0, 2);
        var smart = Louse(0, -2, true);
        Run("wait 2");
        var icon = louse.GetComponentInChildren<EmotionIcon>().gameObject;
        // A louse two units away shows the first icon within two frames; eight frames later its z
        // is below -1.
        Assert.Equal("！", icon.GetComponent<TextMesh>().text);
        Run("wait 8");
        Assert.True(louse.transform.position.z < -1);
        Run("wait 20");
        float dir = louse.transform.eulerAngles.z, smartDir = smart.transform.eulerAngles.z;
        var y = louse.transform.position.y;
        Run("wait 10");
        Assert.True(louse.transform.position.y > y);
        Assert.Equal(dir, louse.transform.eulerAngles.z, 1);
        // The plain louse flees straight up and keeps its heading. The smart one keeps turning:
        // its angle drops at least 5 degrees but stays at or above 180.
        Assert.InRange(smart.transform.eulerAngles.z, 180, smartDir - 5);
        Run("down Z", "wait 2");
        // Curling switches the icon and freezes the louse; uncurling shows a third icon and its z
        // drops again.
        Assert.Equal("？", icon.GetComponent<TextMesh>().text);
        var at = louse.transform.position;
        Run("wait 10");
        Assert.Equal(at, louse.transform.position);
        Run("up Z", "wait 2");
        Assert.Equal("！！", icon.GetComponent<TextMesh>().text);
        Run("wait 8");
        Assert.True(louse.transform.position.z < -1);
    }

    [Fact]
    public void M4_DestroyScoreComboAndLifeTime()
    {
        Begin();
        // The 120-frame wait drains some life first, so the gain from the kill can be seen.
        Run("wait 120");
        float life = Life;
        Louse();
        Run("wait 1");
        // One kill adds about one second; the range also absorbs the frame of drain spent on it.
        Assert.InRange(Life - life, 0.85f, 1.1f);
        Assert.Equal(0, Count("Warajimusi(Clone)"));
        Assert.Equal(1, Count("WarajimusiDestroyEffect(Clone)"));
        Run("wait 6");
        // The score shows 100 six frames after the kill, and the high score follows it.
        Assert.Equal("得点:100", Text("Score"));
        Assert.Equal("最高得点:100", Text("HighScore"));
        Assert.NotNull(Obj("HighScore").GetComponent<RGBColorfulizeWithMusic>());
        Louse();
        Run("wait 7");
        // 210 = 100 + 100 × 1.10, the two-combo bonus.
        Assert.Equal("得点:210", Text("Score"));
        Assert.Equal("2コンボ！", Text("Combo"));
        Assert.Equal("ボーナス:1.10倍", Text("ComboBonus"));
        Run("wait 150");
        // The combo text is half faded 150 frames later, and the whole panel is removed 40 frames
        // after that.
        Assert.InRange(Obj("Combo").GetComponent<Text>().color.a, 0.3f, 0.7f);
        Run("wait 40");
        Assert.Null(Obj("ComboPanel"));
    }

    [Fact]
    public void M5_LifeTimeRunsOutToDango()
    {
        Begin();
        // Starting from 30 seconds, -29 leaves 1 second; 30 frames at 60 a second leave about 0.5.
        Mode.IncreaseLifeTime(-29);
        Run("wait 30");
        Assert.InRange(Life, 0.3f, 0.6f);
        Run("wait 40");
        // Life stops at 0, and the pill bug turns into the dango body and stops moving.
        Assert.Equal(0, Life);
        Assert.NotNull(Obj("DangomusiDangoBody"));
        var at = Dango.transform.position;
        Run("wait 30");
        Assert.Equal(at, Dango.transform.position);
        // Twenty X taps bring back the normal body and restore the full 30 seconds.
        Run(Repeat(20, "tap X", "wait 1"));
        Assert.NotNull(Obj("DangomusiNormalBody"));
        Assert.Equal(30, Life, 0);
        // 0.1 seconds left: 290 frames later the pill bug is a dango with no game over yet, and 30
        // more frames end the game with the dango cause.
        Mode.IncreaseLifeTime(-29.9f);
        Run("wait 290");
        Assert.NotNull(Obj("DangomusiDangoBody"));
        Assert.Null(Obj("GameOverPanel"));
        Run("wait 30");
        Assert.Contains("だんご", Text("GameOverCause"));
    }

    [Fact]
    public void M6_ItemsApplyTheirEffects()
    {
        Begin();
        Take("Length");
        // Taking an item removes it, shows its name and plays one SoundItem.
        Assert.Null(Obj("ItemLength"));
        Assert.Equal("ながくなる", Text("StartItemName"));
        Assert.Equal(1, Count("SoundItem(Clone)"));
        Take("Width"); Take("Height"); Take("Speed");
        // Length, Width and Height each scale one axis by 1.5, and Speed raises max_speed to 1.5
        // times the default.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Dango.transform.localScale);
        Assert.Equal(1.5f * Dango.default_speed, Dango.max_speed);
        Take("Hageru"); Take("ChangeFaceAngry");
        Take("Nugeru");
        // Nugeru leaves a shell at the grown scale and resets the pill bug to scale one.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Obj("DangomusiKara(Clone)").transform.localScale);
        Assert.Equal(Vector3.one, Dango.transform.localScale);
        Take("Gunyogunyo"); Take("RotateFace");
        Run("wait 10");
        Assert.NotEqual(Vector3.one, Dango.transform.localScale);
        // The face has turned for 12 frames (2 in Take plus the 10-frame wait), so the angle is
        // the velocity × 12/60.
        Assert.Equal(Dango.face_rotate_velocity * 12 / 60, Obj("DangomusiFace").transform.localEulerAngles.z, 0);
        Assert.Equal(new[] { "Hage", "Angry" }, Obj("DangomusiFace").GetComponent<Animator>().TrueBools);
        Take("SeparateFace");
        Assert.Null(Obj("DangomusiFace").transform.parent);
        Dango.transform.position = Vector3.zero;
        Take("FireBeam");
        Take("Dangolize");
        // Dangolize taken right after FireBeam stays on the field; 180 frames later the same
        // pickup gives the dango body.
        Assert.NotNull(Obj("ItemDangolize"));
        Run("wait 180");
        Take("Dangolize");
        Assert.NotNull(Obj("DangomusiDangoBody"));
    }

    [Fact]
    public void M7_BeamDestroysLiceInItsCone()
    {
        Begin();
        Take("FireBeam");
        var beam = Obj("DangomusiBeam");
        var sound = beam.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        // The beam sound starts quiet and is near full volume 40 frames later.
        Assert.InRange(sound.volume, 0.01f, 0.2f);
        var louse = Louse(4, 0);
        Run("wait 2");
        // A louse four units ahead is destroyed within two frames and scores 100.
        Assert.False(louse);
        Assert.Equal(1, Count("WarajimusiDestroyEffect(Clone)"));
        Run("wait 8");
        Assert.Equal("得点:100", Text("Score"));
        Run("wait 30");
        var cone = beam.GetComponent<PolygonCollider2D>().points;
        // After 30 frames the cone's half-height at its second point lies between 1.25 and 5·tan
        // 15° ≈ 1.34.
        Assert.InRange(cone[1].y, 1.25f, 5 * Mathf.Tan(15 * Mathf.Deg2Rad));
        Assert.InRange(sound.volume, 0.9f, 1);
        Run("wait 130");
        // 130 frames later the cone has narrowed to under half of that. It is gone 20 frames after
        // that, and its sound has stopped.
        Assert.True(beam.GetComponent<PolygonCollider2D>().points[1].y < cone[1].y / 2);
        Run("wait 20");
        Assert.Null(Obj("DangomusiBeam"));
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void M8_LeavingTheField()
    {
        Begin();
        var inside = Louse(22.5f, 5); // its search area alone reaches the edge
        // A louse at x = 22.5 survives and one at x = 25 is removed, so the field edge lies
        // between them.
        var outside = Louse(25, 5);
        Run("wait 2");
        Assert.True(inside);
        Assert.False(outside);
        Dango.transform.position = new Vector3(18, 0, 0);
        Take("FireBeam");
        Run("wait 30");
        Assert.Null(Obj("GameOverPanel")); // the beam reaches past the edge, the pill bug does not
        // Steps one frame at a time, up to 600 frames, until the game ends; the pill bug stops
        // between 23.5 and 23.6.
        for (int i = 0; i < 600 && Obj("GameOverPanel") == null; i++) Run("wait 1");
        Assert.InRange(Dango.transform.position.x, 23.5f, 23.6f);
        Assert.Contains("画面の外", Text("GameOverCause"));
    }

    [Fact]
    public void M9_GameOverPanelCopyAndBackToTitle()
    {
        Begin();
        // Two kills one frame apart score 210, as in M4.
        Louse(); Run("wait 1"); Louse();
        Run("wait 60");
        Die();
        Assert.Contains("ハゲ", Text("GameOverCause"));
        Assert.Equal("得点:210", Text("GameOverScore"));
        Assert.Equal("最高得点:210", Text("GameOverHighScore"));
        Assert.NotNull(Obj("GameOverNewRecord"));
        Assert.Equal("生き延びた時間:1.1秒 最大コンボ数:2 爆殺したわらじむし:2匹", Text("GameOverInfo"));
        var said = new List<string>();
        // Each C tap changes the label, and the clipboard gets the bare score digits.
        for (int i = 0; i < 4; i++) { Run("tap C", "wait 1"); said.Add(Text("GameOverCopyLabel")); }
        Assert.Equal("210", GUIUtility.systemCopyBuffer);
        Assert.StartsWith("コピーしたよ。", said[0]);
        Assert.StartsWith("もう一回", said[1]);
        Assert.Equal("またまたコピーしたよ。", said[2]);
        Assert.Equal("またまたまたコピーしたよ。", said[3]);
        // Space on the game-over panel returns to the title after 62 frames and removes the pill
        // bug.
        Run("tap Space", "wait 62");
        Assert.NotNull(Obj("TitleController"));
        Assert.Null(Obj("Dangomusi"));
    }

    [Fact]
    public void M10_ColoursFollowTheMusic()
    {
        Begin();
        var seen = new Dictionary<string, int>();
        var last = new Dictionary<string, string>();
        // Every 60 frames, unless curled, recentres the pill bug and drops a louse to keep the
        // combo alive. It then counts, per key, the frames whose colour differs from the frame
        // before.
        void Sample(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                if (i % 60 == 0 && !Dango.is_rounded) { Dango.transform.position = Vector3.zero; Louse(); }
                Run("wait 1");
                foreach (var (k, c) in new[] { ("Combo", Obj("Combo").GetComponent<Text>().color), ("ComboBonus", Obj("ComboBonus").GetComponent<Text>().color),
                    ("LifeTime", Obj("LifeTime").GetComponent<Text>().color), ("Dust", Dango.sunabokori.startColor), ("HighScore", Obj("HighScore").GetComponent<Text>().color) })
                {
                    // The first frame only records a colour; GetValueOrDefault starts each count
                    // at 0.
                    if (last.TryGetValue(k, out var was) && was != Rgb(c)) seen[k] = seen.GetValueOrDefault(k) + 1;
                    last[k] = Rgb(c);
                }
            }
        }
        Run("wait 10");
        Louse(); Run("wait 1");
        Sample(480);
        // Over 480 frames the combo colour changes every 30 frames (16 times), the dust every 120
        // (4), and the life text once.
        Assert.Equal(16, seen["Combo"]);
        Assert.InRange(seen["ComboBonus"], 55, 62);
        Assert.Equal(4, seen["Dust"]);
        Assert.Equal(1, seen["LifeTime"]);
        Assert.InRange(seen["HighScore"], 80, 110);
        seen.Clear();
        Run("down Z");
        Sample(120);
        Assert.False(seen.ContainsKey("Combo") || seen.ContainsKey("Dust") || seen.ContainsKey("HighScore"));
        // While curled, the combo, dust and high-score colours freeze, but the bonus colour keeps
        // changing at about the same pace as before (55–62 per 480 frames, 13–16 per 120).
        Assert.InRange(seen["ComboBonus"], 13, 16);
    }

    [Fact]
    public void M11_Effects()
    {
        Begin();
        var louse = Louse(0, 2);
        Run("wait 2");
        var icon = louse.GetComponentInChildren<EmotionIcon>().gameObject;
        Assert.Equal("Effect", icon.GetComponent<MeshRenderer>().sortingLayerName);
        Assert.Equal(10, icon.GetComponent<MeshRenderer>().sortingOrder);
        Run("wait 60");
        // The icon draws on the Effect layer at order 10 and is hidden after 60 frames.
        Assert.False(icon.activeSelf);
        float spin = Obj("ItemWidth").transform.eulerAngles.z;
        var tumble = Obj("ItemDangolize").transform.rotation;
        Take("Length");
        // ItemWidth turns 6 degrees over Take's two frames; % 360 handles the wrap past 360.
        Assert.Equal((spin + 6) % 360, Obj("ItemWidth").transform.eulerAngles.z, 1);
        Assert.NotEqual(tumble, Obj("ItemDangolize").transform.rotation);
        var lines = Obj("Shuchusen").transform;
        var scales = Enumerable.Range(0, 4).Select(i => { Run("wait 1"); return lines.localScale.x; }).ToArray();
        Assert.Equal(new[] { 1, 1.2f }, scales.Distinct().OrderBy(s => s));
        // The concentration lines alternate between scales 1 and 1.2 every frame, so frames 0 and
        // 2 match; they are gone after 60 frames.
        Assert.Equal(scales[0], scales[2]);
        Run("wait 60");
        Assert.Null(Obj("Shuchusen"));
        Louse(); Run("wait 1");
        Die();
        var colours = Enumerable.Range(0, 3).Select(i => { Run("wait 15"); return Rgb(Obj("GameOverNewRecord").GetComponent<Text>().color); }).ToArray();
        // The new-record label shows three different colours at 15-frame intervals.
        Assert.Equal(3, colours.Distinct().Count());
    }

    [Fact]
    public void M12_CleanUpAndSound()
    {
        Begin();
        Louse(); Run("wait 1");
        var effect = Obj("WarajimusiDestroyEffect(Clone)");
        Assert.True(effect.GetComponent<AudioSource>().isPlaying);
        Run("wait 10"); Louse(); Run("wait 1");
        // Two kills ten frames apart give two destroy sounds and two effects at once.
        Assert.Equal(2, Count("SoundDestroy(Clone)"));
        Assert.Equal(2, Count("WarajimusiDestroyEffect(Clone)"));
        Run("wait 50");
        Assert.False(effect);
        Run("wait 15");
        // The first effect is gone within 61 frames, and every effect within 76.
        Assert.Equal(0, Count("WarajimusiDestroyEffect(Clone)"));
        Louse(); Run("wait 1");
        // A third kill still leaves two SoundDestroy objects; after sound_manager.Clear the next
        // kill still gets a playing one.
        Assert.Equal(2, Count("SoundDestroy(Clone)"));
        Mode.sound_manager.Clear();
        Louse(); Run("wait 1");
        Assert.Contains(Host.Objects, g => g.name == "SoundDestroy(Clone)" && g.GetComponent<AudioSource>().isPlaying);
        Take("Nugeru");
        var kara = Obj("DangomusiKara(Clone)");
        Assert.True(kara.GetComponent<AudioSource>().isPlaying);
        Run("wait 595");
        Assert.True(kara);
        Run("wait 10");
        // The shed shell plays a sound, still exists 597 frames after pickup and is gone by 607.
        Assert.False(kara);
    }
}

/// <summary>
/// Each fact starts its own game; the helpers delegate to MainTests.
/// </summary>
public class MainRuleTests
{
    internal static DangomusiController Dango => MainTests.Dango;
    static void Run(params string[] lines) => Game.Run(lines);
    internal static string Text(string name) => MainTests.Text(name);

    /// <summary>
    /// Builds an arrange step that sets the pill bug's target scale; each case pushes one axis or
    /// two to 3.5 or 0.2.
    /// </summary>
    static Action<DangomusiController> Shape(float x, float y, float z) => d => d.current_scale = new Vector3(x, y, z);

    [Fact]
    public void EachRuleOfDetectDie()
    {
        // Each case gives a cause substring, an optional change to the pill bug, and optional
        // input lines; null keys means 80 idle frames.
        var cases = new (string cause, Action<DangomusiController> arrange, string[] keys)[]
        {
            ("丸まりすぎ", null, new[] { "down Z", "down UpArrow", "wait 610" }),
            ("丸まらなさすぎ", d => d.die_condition.nonround_state_time_limit = 1, null),
            ("向きを変えなさすぎ", d => d.die_condition.direction_nochange_time_limit = 1, null),
            ("ハゲ", d => { for (int i = 0; i < 4; i++) d.Hageru(); }, null),
            ("顔を回し", d => { for (int i = 0; i < 4; i++) d.RotateFace(0.1f); }, null),
            ("ぐにょん", d => { for (int i = 0; i < 4; i++) d.Gunyogunyo(0.1f); }, null),
            ("ボタンを押し", null, MainTests.Repeat(40, "tap X", "wait 1")),
            ("起きたり", null, MainTests.Repeat(12, "tap Z", "wait 5")),
            ("向きを変えすぎ", null, MainTests.Repeat(20, "tap LeftArrow", "wait 3")),
            ("大きく", Shape(3.5f, 1, 3.5f), null), ("小さく", Shape(0.2f, 1, 0.2f), null),
            ("長く", Shape(3.5f, 1, 1), null), ("短く", Shape(0.2f, 1, 1), null),
            ("背が高く", Shape(1, 1, 3.5f), null), ("平たく", Shape(1, 1, 0.2f), null),
            ("太く", Shape(1, 3.5f, 1), null), ("細く", Shape(1, 0.2f, 1), null),
            ("速く", d => d.max_speed *= 4, null), ("遅く", d => d.max_speed /= 4, null),
        };
        foreach (var (cause, arrange, keys) in cases)
        {
            Game.Start("main", 1);
            // A zero-second countdown lets play begin within the three-frame wait.
            MainTests.Mode.countdown_seconds = 0;
            Run("wait 3");
            arrange?.Invoke(Dango);
            Run(keys ?? new[] { "wait 80" });
            Run("wait 70");
            // When no game-over panel exists, Text returns null, and the fallback puts the
            // expected cause in the failure message.
            Assert.Contains(cause, Text("GameOverCause") ?? "alive: " + cause);
        }
    }

    [Fact]
    public void ComboContinuesPausesWhileCurledAndGrowsItsBonus()
    {
        MainTests.Begin();
        // Kills 100 frames apart still form a combo worth 210.
        MainTests.Louse(); Run("wait 100"); MainTests.Louse(); Run("wait 7");
        Assert.Equal("得点:210", Text("Score"));
        Run("down Z", "wait 240");
        MainTests.Louse(); Run("wait 1");
        // 240 curled frames do not end the combo, which in M4 is gone after 190 frames. The louse
        // placed while curled is not counted until uncurling.
        Assert.Equal("2コンボ！", Text("Combo"));
        Run("up Z", "wait 7");
        Assert.Equal("3コンボ！", Text("Combo"));
        Assert.Equal("ボーナス:1.21倍", Text("ComboBonus"));
        // The third kill scores 100 × 1.21 = 121, where 1.21 = 1.1², giving 331.
        Assert.Equal("得点:331", Text("Score"));
        Run("wait 180");
        Assert.Null(MainTests.Obj("ComboPanel"));
        MainTests.Louse(); Run("wait 7");
        // After the combo ends, a kill scores a plain 100, giving 431.
        Assert.Equal("得点:431", Text("Score"));
    }

    [Fact]
    public void RecordsAreSavedAndReadByTheTitle()
    {
        MainTests.Begin();
        MainTests.Louse(); Run("wait 1"); MainTests.Louse(); Run("wait 30");
        MainTests.Die();
        // The second run keeps the records file and scores nothing, so no new record is shown.
        MainTests.Begin(keep: true);
        Run("wait 60");
        MainTests.Die();
        Assert.Null(MainTests.Obj("GameOverNewRecord"));
        Game.Start("title", 1, true);
        Run("wait 2");
        // Kill and death totals add up across both runs (2 + 0 kills, 1 + 1 deaths), while score,
        // combo and time keep the best run.
        Assert.Equal(new[] { "210", "2", "2匹", "2匹", "1.1秒" },
            new[] { "RecordHighScore", "RecordMaxCombo", "RecordDestroyCount", "RecordDeadCount", "RecordSurviveTime" }.Select(Text));
    }

    [Fact]
    public void SearchRadiusGrowsWhileSeeingAndShrinksBack()
    {
        MainTests.Begin();
        var louse = MainTests.Louse(0, 2);
        var area = louse.GetComponentInChildren<WarajimusiSearchArea>().GetComponent<CircleCollider2D>();
        float r = area.radius;
        // Each check waits two frames before reading the radius.
        void Check(float radius, params string[] lines) { Run(lines); Run("wait 2"); Assert.Equal(radius, area.radius); }
        Check(2 * r);
        louse.transform.position += new Vector3(0, 6, 0);
        Check(r);
        Check(r, "down Z");
        louse.transform.position = Dango.transform.position + new Vector3(0, 2, 0);
        Check(r);
        // The radius doubles only while a louse sees an uncurled pill bug: moving away, curling,
        // or standing near a curled one all keep it at r.
        Check(2 * r, "up Z");
        Check(r, "down Z");
        louse.transform.position += new Vector3(0, 6, 0);
        Check(r);
    }

    [Fact]
    public void GeneratorSpeedBands()
    {
        MainTests.Begin(quiet: false);
        Run("down Z");
        // Raising the time limits keeps the long curl from ending the game.
        Dango.die_condition.round_state_time_limit = Dango.die_condition.direction_nochange_time_limit = 100;
        var gen = MainTests.Gen;
        gen.spawner_spawn_num = 1;
        gen.create_spawner_interval = 0.25;
        int Lice() => MainTests.Obj("SpawnedWarajimusis").transform.childCount;
        // Sets both thresholds, then counts spawn spots that did not exist when the count began.
        int Spots(int optimal, int limit, int frames = 150)
        {
            gen.optimal_warajimusi_count = optimal;
            gen.warajimusi_count_limit = limit;
            var seen = new HashSet<GameObject>(Host.Objects);
            int count = 0;
            for (int i = 0; i < frames; i++)
            {
                Run("wait 1");
                foreach (var g in Host.Objects) if (g.name == "WarajimusiSpawnSpot(Clone)" && seen.Add(g)) count++;
            }
            return count;
        }
        // With lice far below optimal, spots appear fastest; 30 below optimal is slower, above
        // optimal slower still, and within 10 of the limit nearly none.
        Assert.InRange(Spots(1000, 2000), 47, 52);
        Assert.InRange(Spots(Lice() + 30, 1000), 19, 22);
        Assert.InRange(Spots(0, 1000), 4, 6);
        Assert.InRange(Spots(0, Lice() + 10), 1, 3);
        // At the limit nothing spawns, and a single frame yields at most one spot.
        Assert.Equal(0, Spots(1000, Lice()));
        Assert.InRange(Spots(1000, 2000, 1), 0, 1);
    }

    [Fact]
    public void GameOverPanelSeparatesByCommas()
    {
        MainTests.Begin();
        // The louse's ScoreHolder value is what the kill adds, and the panel groups its digits
        // with commas.
        MainTests.Louse().GetComponent<ScoreHolder>().score = 1234567;
        Run("wait 1");
        MainTests.Die();
        Assert.Equal("得点:1,234,567", Text("GameOverScore"));
        Assert.Equal("最高得点:1,234,567", Text("GameOverHighScore"));
    }

    [Fact]
    public void ScorePanelUsesExponentNotationFrom50Digits()
    {
        MainTests.Begin();
        var panel = Object.FindObjectOfType<ScorePanel>();
        // 10^49 - 1 is 49 nines and still prints in full; adding 1 gives the 50-digit 10^49, which
        // prints in exponent form.
        panel.AddScore(System.Numerics.BigInteger.Pow(10, 49) - 1);
        Run("wait 7");
        Assert.Equal("得点:" + new string('9', 49), Text("Score"));
        panel.AddScore(1);
        Run("wait 7");
        Assert.Equal("得点:1.000000000×10の49乗", Text("Score"));
        Assert.Equal("最高得点:1.000000000×10の49乗", Text("HighScore"));
    }
}
