/*
 * Declares delegate types for events that pass either nothing or a single GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public delegate void VoidEventHandler();
public delegate void GameObjectEventHandler(GameObject game_object);
public delegate void SpawnFinishEventHandler();
