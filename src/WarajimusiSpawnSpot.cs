/*
 * Wraps the GameObjectSpawner required on the same object. Awake caches it and subscribes to its
 * finish event, and Begin starts it with spawn_interval and the parent to spawn under. When it
 * reports finished, End stops it and destroys the spot's GameObject.
 */
using UnityEngine;

//約束を追加（必要なクラスの呼び出し
[RequireComponent(typeof(GameObjectSpawner))]
public class WarajimusiSpawnSpot : MonoBehaviour
{
    //スポット拠点が吐き出す生物を記録する
    GameObjectSpawner game_object_spawner_; //スポット拠点の出現クラスを記録するとこ　
                                            //スポットが生み出す生き物の個体数量と生まれる間隔の制御
    public double spawn_interval = 1.0; //スポット同士の間隔


    /// <summary>
    /// Exposed so that objects can be added before Begin; it stays null until Awake runs.
    /// </summary>
    public GameObjectSpawner game_object_spawner
    {
        get
        {
            return game_object_spawner_;
        }
    }

    public void Begin(GameObject spawned_gameobject_parent)
    {
        // spawn_interval is read here, so it must be set before Begin is called.
        game_object_spawner_.StartSpawn(spawn_interval, spawned_gameobject_parent);
    }

    public void End()
    {
        game_object_spawner_.StopSpawn();
        Destroy(gameObject);
    }

    void Awake()
    {
        game_object_spawner_ = GetComponent<GameObjectSpawner>();
        game_object_spawner_.OnSpawnFinished += OnSpawnFinished;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnSpawnFinished()
    {
        End();
    }
}
