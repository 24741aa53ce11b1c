// The title scene (crowd, cameras, records, first-person pill bug), the tutorial and credit laid over it, the fade demo and the test scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Title()
    {
        FadeCameraObj();

        // A 60 x 60 trigger square centred on the origin holds the OuterArea component. The back
        // camera below orbits its transform.
        var area = Obj("OuterArea");
        var poly = area.AddComponent<PolygonCollider2D>();
        poly.isTrigger = true;
        poly.points = new[] { new Vector2(-30, -30), new Vector2(30, -30), new Vector2(30, 30), new Vector2(-30, 30) };
        area.AddComponent<OuterArea>();

        var main = Obj("MainCamera").AddComponent<Camera>();
        main.transform.position = new Vector3(0, 0, -10);
        var ui = Obj("UICamera").AddComponent<Camera>();
        var back = Obj("BackCamera");
        back.AddComponent<Camera>();
        // The orbit uses a radius of 20 and a height of 15 around the area, with -z as up and -y
        // as forward.
        var orbit = back.AddComponent<MoveTargetCamera>();
        orbit.target = area.transform;
        orbit.standardUpAxis = new Vector3(0, 0, -1);
        orbit.standardForwardAxis = new Vector3(0, -1, 0);
        orbit.radius = 20;
        orbit.height = 15;
        back.AddComponent<TitleCameraController>();

        // The shell prefab made here is handed to both crowd bugs. Its sound is set to play on
        // awake, and survive_time is 20.
        var kara = Host.Prefab("Kara");
        Sound(kara, "kara").playOnAwake = true;
        kara.AddComponent<DestroyOnTime>().survive_time = 20;
        // Builds a crowd bug prefab with the given Rigidbody2D mass and the shared shell prefab.
        // It gets a looping buruburu sound and a CollideIdentiferByTag that sends "OnNoticed" for
        // objects tagged "Player". It also gets two child bodies, each with a sound named after it
        // and a circle of radius 0.5.
        GameObject Bug(string name, float mass)
        {
            var p = Host.Prefab(name);
            p.AddComponent<Rigidbody2D>().mass = mass;
            var bug = p.AddComponent<TitleDangomusi>();
            bug.karaPrefab = kara;
            bug.buruburuSE = Sound(p, "buruburu");
            bug.buruburuSE.loop = true;
            var notice = p.AddComponent<CollideIdentiferByTag>();
            notice.collideTag = "Player";
            notice.messageName = "OnNoticed";
            foreach (var body in new[] { "RoundBody", "NormlBody" })
            {
                var b = Obj(body, p);
                Sound(b, body);
                b.AddComponent<CircleCollider2D>().radius = 0.5f;
            }
            return p;
        }

        var fpd = Obj("FirstPersonDangomusi");
        // The "Player" tag is the tag the crowd bugs' CollideIdentiferByTag looks for. The object
        // is built inactive, and its "！" noticer is hidden as well.
        fpd.tag = "Player";
        fpd.AddComponent<Rigidbody2D>();
        var walk = fpd.AddComponent<PlayerWalk>();
        Obj("FirstPersonBody", fpd).AddComponent<CircleCollider2D>().radius = 0.5f;
        Obj("FirstPersonCamera", fpd).AddComponent<Camera>();
        var fpdc = fpd.AddComponent<TitleFPDController>();
        fpdc.noticer = Obj("Notice", fpd);
        fpdc.noticer.AddComponent<TextMesh>().text = "！";
        fpdc.noticer.SetActive(false);
        fpdc.noticeSE = Sound(Obj("NoticeSE", fpd), "notice");
        fpd.SetActive(false);

        var tc = Obj("TitleController").AddComponent<TitleController>();
        tc.mainCamera = main;
        tc.backCamera = orbit;
        tc.uiCamera = ui;
        tc.selectSE = Sound(Obj("SelectSE", tc.gameObject), "select");
        tc.selectSE2 = Sound(Obj("SelectSE2", tc.gameObject), "select2");
        tc.cancelSE = Sound(Obj("CancelSE", tc.gameObject), "cancel");
        // Each list holds one prefab; the rare bug has twice the mass of the normal one.
        tc.dangomusiPrefabs = new List<GameObject> { Bug("Dangomusi", 1) };
        tc.rareDangomusiPrefabs = new List<GameObject> { Bug("RareDangomusi", 2) };
        // The spawn rectangle spans -20 to 20 on both axes, inside OuterArea's -30 to 30 square.
        // Between 50 and 200 bugs are allowed.
        tc.spawnArea = new Rect(-20, -20, 40, 40);
        tc.minDangomusiCount = 50;
        tc.maxDangomusiCount = 200;
        tc.firstPersonDangomusi = walk;
        // The record texts have no parent and start empty.
        tc.highScoreText = UIText("RecordHighScore", "");
        tc.maxComboText = UIText("RecordMaxCombo", "");
        tc.destroyCountText = UIText("RecordDestroyCount", "");
        tc.deadCountText = UIText("RecordDeadCount", "");
        tc.maxSurviveTimeText = UIText("RecordSurviveTime", "");
        tc.hsSopyableLabel = UIText("CopyLabel", "Cでハイスコアをコピー");

        var logo = Obj("TitleLogo");
        logo.AddComponent<TextMesh>().text = "だんごむし";
        logo.AddComponent<MeshRenderer>();
        var layer = logo.AddComponent<SortingLayerSelector>();
        layer.LayerName = "Title";
        layer.OrderInLayer = 1;
        logo.AddComponent<RecursiveRotater>().rotate_datas = new List<RecursiveRotater.RotateData>
        {
            new RecursiveRotater.RotateData { axis = new Vector3(0, 0, 1), rotate_speed = 0.5f },
            new RecursiveRotater.RotateData { axis = new Vector3(1, 0, 0), rotate_speed = 1f },
        };
        var icon = Obj("TitleDango");
        icon.AddComponent<TextMesh>().text = "●";
        var spin = icon.AddComponent<Rotater>();
        spin.axis = new Vector3(0, 0, 1);
        // This spins at -3, against the +3 of the main scene's items.
        spin.rotate_velocity_deg = -3;
        UIText("PressKey", "Space: チュートリアル　Shift: クレジット　Z: あるく").gameObject.AddComponent<RGBColorfulize>().frequency = 2;

        var secret = Obj("Secret");
        secret.AddComponent<TextMesh>().text = "だんごむし参上";
        secret.SetActive(false);
        // The secret text starts inactive. GameObjectFrameValidater gets it as its target, with V
        // as its key.
        var flash = Obj("SecretKey").AddComponent<GameObjectFrameValidater>();
        flash.target = secret;
        flash.trigger_key = KeyCode.V;

        // No AudioSource is added here; the one read next comes with PlayAudioByTiming, which
        // plays it at Start.
        var bgm = Obj("TitleBGM").AddComponent<PlayAudioByTiming>();
        bgm.timing = PlayAudioByTiming.Timing.Start;
        var music = bgm.GetComponent<AudioSource>();
        // The clip is 44100 x 60 = 2,646,000 mono samples at 44100 Hz, which is one minute,
        // looped.
        music.clip = AudioClip.Create("title", 44100 * 60, 1, 44100, false);
        music.loop = true;
    }

    /// <summary>A ScrollRect scrolled to its top, its content a Text block for each piece of the resource text.</summary>
    static void ScrollText(string name, string file)
    {
        // For name "Tutorial" this builds TutorialScroll, its child TutorialContent and the prefab
        // TutorialText. A verticalVarPosition of 1 is the top.
        var scroll = Obj(name + "Scroll");
        scroll.AddComponent<SetScrollRectVarInitialPosition>().verticalVarPosition = 1;
        var prefab = Host.Prefab(name + "Text").AddComponent<Text>();
        var loader = Obj(name + "Content", scroll).AddComponent<UITextLoader>();
        loader.uiTextPrefab = prefab;
        // The file name is handed to UITextLoader together with the Text prefab it copies for the
        // content.
        loader.textFilePath = file;
    }

    /// <summary>
    /// Tutorial and Credit share one layout and differ only in object names and resource file.
    /// </summary>
    static void Tutorial() { ScrollText("Tutorial", "tutorial"); }
    static void Credit() { ScrollText("Credit", "credit"); }

    /// <summary>
    /// The fade demo's FadeCamera also gets a FadeSwitch. GameController is tagged "GameController"
    /// and holds both FadeGUI and FadeCameaCalled.
    /// </summary>
    static void Fade()
    {
        FadeCameraObj().AddComponent<FadeSwitch>();
        var gc = Obj("GameController");
        gc.tag = "GameController";
        // This one 256 x 256 mask is shared by FadeGUI and FadeCameaCalled; the fade texture is a
        // second one.
        var mask = new Texture2D(256, 256) { name = "FadeMask" };
        gc.AddComponent<FadeGUI>().maskTexture = mask;
        var called = gc.AddComponent<FadeCameaCalled>();
        called.texture = new Texture2D(256, 256) { name = "FadeTexture" };
        called.maskTexture = mask;
        called.fadeoutTime = 2;
        Obj("ScreenScale").AddComponent<ScreenScale>().maxHeight = 720;
        // The cube prefab uses 3D physics with a constant force of -5 on y. The spawner at y = 5
        // gets it with an interval of 0.5.
        var cube = Host.Prefab("Cube");
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<ConstantForce>().force = new Vector3(0, -5, 0);
        var spawner = Obj("Spawner");
        spawner.transform.position = new Vector3(0, 5, 0);
        var spawn = spawner.AddComponent<InstantateObjects>();
        spawn.prefab = cube;
        spawn.interval = 0.5f;
    }

    /// <summary>
    /// The test scene holds only ScriptForTestCode.
    /// </summary>
    static void Test() { Obj("ScriptForTestCode").AddComponent<ScriptForTestCode>(); }
}
