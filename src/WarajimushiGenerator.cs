/*
 * Spawns warajimushi prefabs inside spawn_area, either as an immediate batch or, between
 * StartGenerate and StopGenerate, through spawn spots created on a timer checked every frame. Each
 * spot is pre-filled with new warajimushi and then started. A coroutine reclassifies the live
 * count into four speed tiers every 0.1 s, and the tier plus magnification set the spot interval,
 * so spawning speeds up below optimal_warajimusi_count and slows above it. The live count is the
 * child count of the object made in Start.
 */
using UnityEngine;
using System.Collections;
using System;

public class WarajimushiGenerator : MonoBehaviour
{
    //わらじむしのスペックを決定する
    public GameObject warajimushi_prefab; //わらじむしのベースとなるプレハブが入った変数
    public GameObject special_warajimushi_prefab; //わらじむしのベースとなるプレハブが入った変数

    //出現率の制御
    public double special_rate = 0.05; //スペシャル個体の割合

    //出現機構の設定
    public double create_spawner_interval = 1.0; //スポーン拠点を出す頻度を決定する
    public int spawner_spawn_num = 5; //スポーン拠点が生み出す生物を決める
    public double spawner_spawn_interval = 1.0; //スポット同士の出現間隔変数
    public WarajimusiSpawnSpot spawn_spot_prefab; //スポット拠点のプレハブ
    /// <summary>
    /// When true, the tier is left out, so the interval is create_spawner_interval /
    /// magnification².
    /// </summary>
    public bool ignore_warajimusi_generate_speed;

    //生成範囲
    public float minimum_size = 0.5f; //最小のわらじむしの出現サイズ
    public float maximum_size = 2; //最大のわらじむしの出現サイズ
    public Rect spawn_area = new Rect(); //スポーン領域

    //出現個体の数に対する制御
    public int warajimusi_count_limit = 300; //わらじむしの最大数量。超えた場合は新規出現を止める
    public int optimal_warajimusi_count = 150; //最適なわらじむし量の基準。この個体数を基準（倍率１）にして、ほぼ固定になるように増減を制御する
    /// <summary>
    /// Example with 2: spots are created four times as often, each holding (int)(5/2) = 2
    /// warajimushi with spawn_interval 0.5.
    /// </summary>
    public double magnification = 1.0; //倍率。難易度などによって変化させたいときに

    //状態
    bool is_generating_ = false; //生成中かどうか
    /// <summary>
    /// Time of the last spot creation, set by StartGenerate and advanced by WarajimusiGenerateProc.
    /// </summary>
    double last_spawn_spot_generate_time_ = 0;

    WarajimusiGenerateSpeed warajimusi_gen_speed_ = WarajimusiGenerateSpeed.Noromal;

    private enum WarajimusiGenerateSpeed
    {
        Rapid,
        Noromal,
        Slow,
        SuperSlow,
    }

    GameObject spawned_warajimusi_parent;

    GameObject spawnspot_parent;

    public void StartGenerate()
    {
        spawnspot_parent = new GameObject("WarajimusisSpawnSpots");
        spawnspot_parent.transform.position = new Vector3(0, 0, 0);
        // Resetting to now makes the first spot appear one interval later. The coroutine runs to
        // its first wait immediately, so the tier is set before the next Update.
        last_spawn_spot_generate_time_ = Time.time;
        StartCoroutine("CalculateWarajimusiGenerateSpeedProc");
        is_generating_ = true;
    }

    public void StopGenerate()
    {
        // Stopping by name matches the string-based start. Destroying the parent also destroys
        // every spot under it.
        StopCoroutine("CalculateWarajimusiGenerateSpeedProc");
        Destroy(spawnspot_parent);
        is_generating_ = false;
    }

    /// <summary>
    /// Uses neither spots nor the count limit. It needs the parent made in Start, so call it only
    /// after Start has run.
    /// </summary>
    public void GenerateWarajimusiImmediately(int cnt)
    {
        for( int i = 0; i < cnt; ++i )
        {
            GameObject warajimusi = CreateWarajimushi();
            warajimusi.transform.parent = spawned_warajimusi_parent.transform;
            warajimusi.transform.position = GetSpawnPosition();
        }
    }


	void Start ()
    {
        spawned_warajimusi_parent = new GameObject("SpawnedWarajimusis");
        spawned_warajimusi_parent.transform.position = new Vector3(0, 0, 0);
    }
	
	void Update ()
    {
        if (is_generating_)
        {
            WarajimusiGenerateProc();
        }
	}

    void WarajimusiGenerateProc()
    {
        double interval = CalculateGenerateInterval();
        // The last time advances by exactly one interval per spot, so a frame that spans several
        // intervals creates several spots. While the limit is reached it is held at the current time.
        while (Time.time - last_spawn_spot_generate_time_ > interval)
        {
            // With the default 300, reaching that many children stops creation and discards any
            // backlog of missed intervals.
            if (spawned_warajimusi_parent.transform.childCount >= warajimusi_count_limit )
            {
                last_spawn_spot_generate_time_ = Time.time;
                break;
            }
            WarajimusiSpawnSpot spot = CreateSpawnSpot();
            spot.transform.position = GetSpawnPosition();

            last_spawn_spot_generate_time_ += interval;
        }
    }

    GameObject CreateWarajimushi()
    {
        GameObject warajimushi;
        // With special_rate 0.05, about one in twenty uses the special prefab.
        if( UnityEngine.Random.Range(0.0f, 1.0f) < special_rate )
        {
            warajimushi = Instantiate(special_warajimushi_prefab);
        }
        else
        {
            warajimushi = Instantiate(warajimushi_prefab);
        }
        SetupWarajimusi(warajimushi.GetComponent<WarajimushiController>());
        return warajimushi;
    }

    
    


    WarajimusiSpawnSpot CreateSpawnSpot()
    {
        //スポットを作る
        WarajimusiSpawnSpot spot = Instantiate(spawn_spot_prefab.gameObject).GetComponent<WarajimusiSpawnSpot>();

        //スポットを設定
        spot.spawn_interval = spawner_spawn_interval / magnification;//スポット同士出現の間隔設定
        spot.transform.parent = spawnspot_parent.transform;//親GameObjectの設定
        SetWarajimusiToSpawnSpot(spot);//生成させるわらじむしを決定
        spot.Begin(spawned_warajimusi_parent);    //スタートする

        return spot;//戻り値にスポットのポインタを入れる
    }

    Vector3 GetSpawnPosition()
    {
        //スポーン領域で設定した長方形の中でランダム
        Vector3 pos = new Vector3();
        pos.x = UnityEngine.Random.Range(spawn_area.xMin, spawn_area.xMax);
        pos.y = UnityEngine.Random.Range(spawn_area.yMin, spawn_area.yMax);
        return pos;
    }
    //スポット拠点が出す生物を決める
    void SetWarajimusiToSpawnSpot(WarajimusiSpawnSpot spot)
    {
        // Truncates and then enforces a minimum of one: 5 / 2 gives 2, and 5 / 10 gives 0, which
        // becomes 1.
        int num = (int)(spawner_spawn_num / magnification);
        if(num <= 0)
        {
            num = 1;
        }
        for (int i = 0; i < num; ++i)
        {
            spot.game_object_spawner.AddSpawnGameObject(CreateWarajimushi());
        }
    }

    //わらじむしそのものの生成
    void SetupWarajimusi(WarajimushiController warajimusi)
    {
        //2回Random.rangeしてるのでわかりにくいので少々セットアップコードは冗長に書いてます（読みづらくてすいません

        float scale = 1;//scale倍率の値
        //大きいわらじむし、小さいわらじむし正解できるように場合分け
        //場合分け変数を作用させて大きさを決める
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // The int Range(0, 2) yields 0 or 1, a coin flip. With sizes 0.5 and 2, half the
            // results fall in 1–2 and half in 0.5–1, and the factor multiplies the prefab's own
            // scale.
            scale = UnityEngine.Random.Range(1, this.maximum_size);
        }
        else
        {
            scale = UnityEngine.Random.Range(this.minimum_size, 1);
        }

        //わらじむしの生成
        warajimusi.transform.localScale *= scale;//localの代入
    }

    double CalculateGenerateInterval()
    {
        // Example: with create_spawner_interval 1 and magnification 1, Rapid gives 0.2 s between
        // spots, Normal 0.5 s, Slow 2 s and SuperSlow 5 s.
        return create_spawner_interval / magnification / magnification / (ignore_warajimusi_generate_speed ? 1.0 : GetMagnificationByGenSpeed());
    }

    //わらじむしの生成速度を計算するコルーチン
    IEnumerator CalculateWarajimusiGenerateSpeedProc()
    {
        while (true)
        {
            if (spawned_warajimusi_parent != null)
            {
                int wc = spawned_warajimusi_parent.transform.childCount; //わらじむしの個数
                int dif = optimal_warajimusi_count - wc;

                // With the defaults 150 and 300, integer halves give: 0–75 Rapid, 76–149 Normal,
                // 150–225 Slow, 226 and above SuperSlow.
                if (dif > 0)
                {
                    if (wc > optimal_warajimusi_count / 2)
                    {
                        warajimusi_gen_speed_ = WarajimusiGenerateSpeed.Noromal;
                    }
                    else
                    {
                        warajimusi_gen_speed_ = WarajimusiGenerateSpeed.Rapid;
                    }
                }
                       else
                        {
                            if (wc - optimal_warajimusi_count > (warajimusi_count_limit - optimal_warajimusi_count) / 2)
                            {
                                warajimusi_gen_speed_ = WarajimusiGenerateSpeed.SuperSlow;
                            }
                            else
                            {
                                warajimusi_gen_speed_ = WarajimusiGenerateSpeed.Slow;
                            }
                        }
                    }
            yield return new WaitForSeconds(0.1f);
        }
    }

    double GetMagnificationByGenSpeed()
    {
        switch (warajimusi_gen_speed_)
        {
            case WarajimusiGenerateSpeed.Rapid:
                return 5;

            case WarajimusiGenerateSpeed.Noromal:
                return 2;

            case WarajimusiGenerateSpeed.Slow:
                return 0.5;

            case WarajimusiGenerateSpeed.SuperSlow:
                return 0.2;

            default:
                return 0;

        }
    }
}
