/*
 * Releases queued objects one at a time at this spawner's position. AddSpawnGameObject deactivates
 * each object and queues it, and StartSpawn sets the interval and parent and turns spawning on.
 * Update then activates one object per interval, moves it here and reparents it. When the queue
 * runs empty, it stops spawning and raises OnSpawnFinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectSpawner : MonoBehaviour
{
    public event SpawnFinishEventHandler OnSpawnFinished;

    public void AddSpawnGameObject(GameObject game_object)
    {
        game_object.SetActive(false);
        // Until spawned, queued objects are held under the spawner's own parent.
        game_object.transform.parent = transform.parent;
        spawn_queue_.Enqueue(game_object);
    }

    public void StartSpawn(double interval, GameObject spawned_gameobject_parent)
    {
        spawn_interval_ = interval;
        spawned_gameobject_parent_ = spawned_gameobject_parent;
        is_spawning_ = true;
    }

    public void StopSpawn()
    {
        is_spawning_ = false;
    }

    private void SpawnGameObject()
    {
        // The queue must hold an object whenever this runs, because Dequeue throws
        // InvalidOperationException on an empty queue.
        var obj = spawn_queue_.Dequeue();
        obj.SetActive(true);
        obj.transform.position = transform.position;
        obj.transform.parent = spawned_gameobject_parent_.transform;
    }

    private void Update()
    {
        if (is_spawning_)
        {
            // With last_spawn_time_ starting at 0, the first spawn comes as soon as Time.time
            // exceeds the interval, and then one object follows every interval seconds.
            if (Time.time - last_spawn_time_ > spawn_interval_)
            {
                SpawnGameObject();
                last_spawn_time_ = Time.time;
                if (spawn_queue_.Count == 0)
                {
                    StopSpawn();
                    OnSpawnFinished();
                }
            }
        }
    }

    bool is_spawning_ = false;
    double last_spawn_time_ = 0;
    Queue<GameObject> spawn_queue_ = new Queue<GameObject>();
    GameObject spawned_gameobject_parent_ = null;

    double spawn_interval_ = 1;
}
