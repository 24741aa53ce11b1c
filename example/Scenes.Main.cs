// The main scene: the pill bug, the lice with their generator, items, the field's edge, the panels, sounds, BGM and the fade.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The field is 48 x 32 units around the origin; beyond its edge lie the OutOfLiveArea colliders.
    const float FieldHalfWidth = 24, FieldHalfHeight = 16;
    // The project's layers: the edges are not touched by the beam or the lice's search areas.
    const int EdgeLayer = 8, SensorLayer = 9;

    static CircleCollider2D MainCircle(GameObject go, float radius, bool trigger = false)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static void Main()
    {
        // First: the pill bug's Awake finds it with FindObjectOfType.
        var mm = Obj("MainModeController").AddComponent<MainModeController>();
        mm.combo_time = 2;
        mm.combo_bonus_base = 1.1;
        mm.max_life_time = 30;
        mm.first_warajimusi_count = 30;
        mm.countdown_seconds = 3;
        mm.item_name_show_time = 1;

        FadeCameraObj();
        Obj("MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        mm.dangomusi = BuildDangomusi();
        mm.warajimushi_generator = BuildWarajimusiGenerator();
        BuildItems();
        BuildEdges();
        Physics2D.IgnoreLayerCollision(EdgeLayer, SensorLayer);

        // The screen's panels.
        var score = Obj("ScorePanel").AddComponent<ScorePanel>();
        score.scoreText = UIText("Score", "得点:0", score.gameObject);
        score.highScoreText = UIText("HighScore", "最高得点:0", score.gameObject);
        mm.score_panel = score;

        var combo = Obj("ComboPanel").AddComponent<ComboPanel>();
        combo.comboText = UIText("Combo", "", combo.gameObject);
        var beat = combo.comboText.gameObject.AddComponent<UITextColorSwitcher>();
        beat.switchTiming = ColorSwicher.SwitchTiming.MusicBeat;
        beat.colors = new List<Color> { Color.red, Color.yellow, new Color(0, 1, 1, 1) };
        combo.bonusText = UIText("ComboBonus", "", combo.gameObject);
        var flicker = combo.bonusText.gameObject.AddComponent<UITextColorSwitcher>();
        flicker.switchTiming = ColorSwicher.SwitchTiming.Custom;
        flicker.switch_frequency = 8;
        flicker.colors = new List<Color> { Color.white, new Color(1, 0, 1, 1) };
        mm.combo_panel = combo;

        mm.life_time_text = UIText("LifeTime", "", Obj("LifeTimePanel"));
        var section = mm.life_time_text.gameObject.AddComponent<UITextColorSwitcher>();
        section.switchTiming = ColorSwicher.SwitchTiming.MusicSection;
        section.colors = new List<Color> { Color.white, new Color(1, 0.6f, 0.2f, 1) };

        var over = Obj("GameOverPanel").AddComponent<GameOverPanel>();
        var o = over.gameObject;
        UIText("GameOverTitle", "ゲームオーバー", o);
        over.cause_of_die_text_panel = UIText("GameOverCause", "", o);
        over.score_text_panel = UIText("GameOverScore", "", o);
        over.high_score_text_panel = UIText("GameOverHighScore", "", o);
        over.high_score_label = UIText("GameOverNewRecord", "新記録！", o);
        over.high_score_label.gameObject.AddComponent<RGBColorfulize>().frequency = 4;
        over.copy_score_label = UIText("GameOverCopyLabel", "Cキーで得点をコピー", o);
        over.additional_information = UIText("GameOverInfo", "", o);
        UIText("GameOverReturn", "スペースキーでタイトルへ", o);
        o.SetActive(false);
        mm.game_over_panel = over;

        var start = Obj("StartDirection").AddComponent<StartDirectionCanvas>();
        start.blackPanel = Obj("StartBlackPanel", start.gameObject);
        foreach (var name in new[] { "StartCountdown", "StartItemName" })
        {
            var t = UIText(name, "", start.gameObject);
            t.gameObject.SetActive(false);
            start.effectTexts.Add(t);
        }
        mm.start_direction_canvas = start;

        var lines = Obj("Shuchusen").AddComponent<Shuchusen>();
        lines.power = 1.2f;
        lines.frame_cycycle = 2;
        lines.gameObject.SetActive(false);
        mm.shuchusen = lines;

        // Indexes 0, 1, 2: MainModeController's destroy, item and dead sounds.
        var sounds = Obj("SoundManager").AddComponent<SoundManager>();
        foreach (var name in new[] { "SoundDestroy", "SoundItem", "SoundDead" })
            sounds.sounds.Add(Sound(Obj(name, sounds.gameObject), name));
        mm.sound_manager = sounds;

        var bgm = Obj("BGM");
        mm.bgm = Sound(bgm, "bgm", 120, true);
        var music = bgm.AddComponent<Music>();
        music.tempo = 120;
        music.beats_per_bar = 4;
        music.bars_per_section = 4;
    }

    static DangomusiController BuildDangomusi()
    {
        var d = Obj("Dangomusi");
        d.tag = "Player";
        var dc = d.AddComponent<DangomusiController>(); // with its Rigidbody2D and ItemReceiver
        dc.item_effect = d.AddComponent<ItemEffect>();
        d.AddComponent<Destroyer>();
        d.AddComponent<DangomusiOutOfLiveArea>();

        GameObject Body(string name, float radius, string sound)
        {
            var b = Obj(name, d);
            MainCircle(b, radius);
            b.AddComponent<MeshRenderer>();
            if (sound != null) Sound(b, sound);
            return b;
        }
        dc.normal_body = Body("DangomusiNormalBody", 0.5f, "normal");
        dc.round_body = Body("DangomusiRoundBody", 0.4f, "round");
        dc.dango_body = Body("DangomusiDangoBody", 0.4f, null);

        dc.face = Obj("DangomusiFace", d, 0.45f, 0);
        dc.face.AddComponent<Animator>();
        dc.face.AddComponent<MeshRenderer>();

        // The beam has no Rigidbody2D of its own: its trigger belongs to the pill bug's body, so the
        // pill bug's Destroyer (whose OnSomethingDestroyed the score comes from) gets its hits.
        var b = Obj("DangomusiBeam", d, 0.5f, 0);
        b.layer = SensorLayer;
        dc.beam = b.AddComponent<Beam>(); // with its MeshFilter, MeshRenderer and PolygonCollider2D
        b.GetComponent<PolygonCollider2D>().isTrigger = true;
        Sound(b, "beam", 1, true);
        dc.beam.range_or_fire = 5;
        dc.beam.angle_deg_of_fire = 30;
        dc.beam.time_of_deployment = 0.5f;
        dc.beam.time_of_fire = 2;
        dc.beam.color = Color.red;
        b.SetActive(false);

        var dust = Obj("DangomusiDust", d, -0.5f, 0);
        dc.sunabokori = dust.AddComponent<ParticleSystem>();
        var bar = dust.AddComponent<ParticleColorSwitcher>();
        bar.switchTiming = ColorSwicher.SwitchTiming.MusicBar;
        bar.colors = new List<Color> { new Color(0.8f, 0.7f, 0.5f, 1), Color.green, new Color(1, 0, 1, 1) };
        dc.run_sound = Sound(Obj("DangomusiRunSound", d), "run", 1, true);

        var kara = Host.Prefab("DangomusiKara");
        kara.AddComponent<MeshRenderer>();
        kara.AddComponent<DestroyOnTime>().survive_time = 10;
        Sound(kara, "nuge");
        kara.AddComponent<PlayAudioByTiming>().timing = PlayAudioByTiming.Timing.Start;
        dc.kara_prefab = kara;
        dc.nokara_material = new Material { name = "NoKara" };

        dc.rotate_power = 180;
        dc.default_speed = 4;
        dc.face_rotate_velocity = 360;
        dc.gunyon_power = 0.3f;
        dc.measure_button_hit_frequency_interval_ = 2;
        dc.dangolize_die_moratorium = 5;
        dc.recover_from_dango_button_hit_count = 20;
        dc.body_recover_rate_per_second = 0.25f;
        dc.die_condition = new DangomusiDieCondition
        {
            max_length = 2, max_width = 2, max_height = 2, max_speed = 2,
            min_length = 0.5f, min_width = 0.5f, min_height = 0.5f, min_speed = 0.5f,
            hage_limit = 1, nuge_limit = 1, rotate_face_limit = 1, guyongunyon_limit = 1,
            round_state_time_limit = 10, round_unround_frequency_limit = 5,
            nonround_state_time_limit = 30, direction_nochange_time_limit = 10,
            change_direction_frequency_limit = 8,
        };
        return dc;
    }

    static WarajimushiGenerator BuildWarajimusiGenerator()
    {
        var effect = Host.Prefab("WarajimusiDestroyEffect");
        var ps = effect.AddComponent<ParticleSystem>();
        ps.loop = false;
        ps.duration = 1;
        effect.AddComponent<DestroyOnParticleStop>();
        Sound(effect, "bomb");
        effect.AddComponent<PlayAudioByTiming>().timing = PlayAudioByTiming.Timing.Awake;

        GameObject Louse(string name, bool smart, double speed, int score, float life)
        {
            var p = Host.Prefab(name);
            var wc = p.AddComponent<WarajimushiController>(); // with its Rigidbody2D
            wc.speed = speed;
            wc.smart_runaway = smart;
            wc.surprise_time = 0.3;
            wc.idol_time = 2;
            wc.walk_time = 3;
            MainCircle(p, 0.4f);
            p.AddComponent<Destroyee>().destroyed_effect_prefab = effect;
            p.AddComponent<ScoreHolder>().score = score;
            p.AddComponent<LifeTimeExtendeder>().extend_life_time = life;
            p.AddComponent<DestroyOnOutOfLiveArea>();

            var area = Obj("WarajimusiSearchArea", p);
            area.layer = SensorLayer;
            MainCircle(area, 2f, true);
            var search = area.AddComponent<WarajimusiSearchArea>();
            search.sensitive_search_ratio = 2;
            var icon = Obj("WarajimusiEmotionIcon", area);
            icon.transform.localPosition = new Vector3(0, 0.8f, -1); // above the louse, in front
            icon.AddComponent<TextMesh>().color = Color.yellow;
            icon.AddComponent<MeshRenderer>();
            var layer = icon.AddComponent<SortingLayerSelector>(); // a TextMesh is drawn in front of the lice
            layer.LayerName = "Effect";
            layer.OrderInLayer = 10;
            search.emotion_icon = icon.AddComponent<EmotionIcon>();
            wc.search_area = search;
            return p;
        }

        var spot = Host.Prefab("WarajimusiSpawnSpot").AddComponent<WarajimusiSpawnSpot>();

        var g = Obj("WarajimushiGenerator").AddComponent<WarajimushiGenerator>();
        g.warajimushi_prefab = Louse("Warajimusi", false, 1.5, 100, 1);
        g.special_warajimushi_prefab = Louse("WarajimusiSmart", true, 2.5, 1000, 3);
        g.special_rate = 0.1;
        g.spawn_spot_prefab = spot;
        g.create_spawner_interval = 2;
        g.spawner_spawn_num = 5;
        g.spawner_spawn_interval = 0.3;
        g.minimum_size = 0.5f;
        g.maximum_size = 2;
        g.spawn_area = new Rect(-16, -9, 32, 18);
        g.optimal_warajimusi_count = 40;
        g.warajimusi_count_limit = 80;
        g.magnification = 1;
        return g;
    }

    /// <summary>
    /// One item of each effect, on two rows away from the pill bug's first run to the east, and the
    /// ones that die_condition's limits need: a second of each counted effect, and spots of several
    /// items taken at once that push the axes past their limits after one of the x1.5 items.
    /// </summary>
    static void BuildItems()
    {
        var items = new (EffectItem.Effect effect, string label, float amount, ItemKind kind)[]
        {
            (EffectItem.Effect.Length, "ながくなる", 1.5f, ItemKind.Normal),
            (EffectItem.Effect.Width, "ふとくなる", 1.5f, ItemKind.Normal),
            (EffectItem.Effect.Height, "たかくなる", 1.5f, ItemKind.Normal),
            (EffectItem.Effect.Speed, "はやくなる", 1.5f, ItemKind.Normal),
            (EffectItem.Effect.Hageru, "ハゲる", 0, ItemKind.Normal),
            (EffectItem.Effect.Nugeru, "だっぴ", 0, ItemKind.Normal),
            (EffectItem.Effect.Gunyogunyo, "ぐにょぐにょ", 3, ItemKind.Normal),
            (EffectItem.Effect.RotateFace, "かおがまわる", 3, ItemKind.Normal),
            (EffectItem.Effect.FireBeam, "ビーム", 0, ItemKind.Attack),
            (EffectItem.Effect.Dangolize, "だんごになる", 0, ItemKind.Rare),
            (EffectItem.Effect.ChangeFaceAngry, "おこる", 0, ItemKind.Rare),
            (EffectItem.Effect.SeparateFace, "かおがとれる", 0, ItemKind.Rare),
        };
        var taken = new Dictionary<EffectItem.Effect, int>();
        void Item(EffectItem.Effect effect, string label, float amount, ItemKind kind, float x, float y)
        {
            // A second of an effect is named as Unity names a copy: "ItemHageru (1)".
            taken[effect] = taken.TryGetValue(effect, out var n) ? n + 1 : 0;
            var go = Obj("Item" + effect + (taken[effect] > 0 ? " (" + taken[effect] + ")" : ""), null, x, y);
            MainCircle(go, 0.5f, true);
            go.AddComponent<MeshRenderer>();
            var item = go.AddComponent<EffectItem>();
            item.effect = effect;
            item.item_information = new ItemInformation { kind = kind, item_name = label, effect = amount };
            if (kind == ItemKind.Normal)
            {
                var spin = go.AddComponent<Rotater>();
                spin.axis = new Vector3(0, 0, 1);
                spin.rotate_velocity_deg = 3;
            }
            else
            {
                // The rarer ones spin on an axis that swings round.
                go.AddComponent<RecursiveRotater>().rotate_datas = new List<RecursiveRotater.RotateData>
                {
                    new RecursiveRotater.RotateData { axis = new Vector3(0, 0, 1), rotate_speed = 4 },
                    new RecursiveRotater.RotateData { axis = new Vector3(1, 0, 0), rotate_speed = 1 },
                };
            }
        }
        for (int i = 0; i < items.Length; i++)
            Item(items[i].effect, items[i].label, items[i].amount, items[i].kind, -15 + 6 * (i % 6), i < 6 ? 7 : -7);

        // Past a limit of 1: a second of each counted effect, 6 units beyond its first.
        for (int i = 4; i < 8; i++)
            Item(items[i].effect, items[i].label, items[i].amount, items[i].kind, -15 + 6 * (i % 6), i < 6 ? 13 : -13);
        // Past a limit of 2: the x1.5 of every axis and the speed on one spot, so one x1.5 item
        // taken before passes that limit, and two pass two axes at once.
        for (int i = 0; i < 4; i++)
            Item(items[i].effect, items[i].label, 1.5f, ItemKind.Normal, -9, 13);
        // Under a limit of 0.5: two of the axes on each spot. Alone a spot passes both limits at once;
        // after the x1.5 item of one of them, only the other's.
        Item(EffectItem.Effect.Length, "みじかくなる", 0.4f, ItemKind.Normal, -9, 2);
        Item(EffectItem.Effect.Height, "ひくくなる", 0.4f, ItemKind.Normal, -9, 2);
        Item(EffectItem.Effect.Width, "ほそくなる", 0.4f, ItemKind.Normal, -3, 2);
        Item(EffectItem.Effect.Speed, "おそくなる", 0.4f, ItemKind.Normal, -3, 2);
    }

    /// <summary>Four triggers just beyond the field's edge: what touches them is out of the live area.</summary>
    static void BuildEdges()
    {
        float w = FieldHalfWidth, h = FieldHalfHeight, t = 20;
        void Edge(string name, float x0, float y0, float x1, float y1)
        {
            var poly = Obj(name).AddComponent<PolygonCollider2D>();
            poly.gameObject.layer = EdgeLayer;
            poly.isTrigger = true;
            poly.points = new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) };
            poly.gameObject.AddComponent<MessageSenderToCollided>().messageName = "OutOfLiveArea";
        }
        Edge("LiveAreaEdgeLeft", -w - t, -h - t, -w, h + t);
        Edge("LiveAreaEdgeRight", w, -h - t, w + t, h + t);
        Edge("LiveAreaEdgeTop", -w - t, h, w + t, h + t);
        Edge("LiveAreaEdgeBottom", -w - t, -h - t, w + t, -h);
    }
}
