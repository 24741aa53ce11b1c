/*
 * Shows one keyed GameObject at a time: Add hides each object as it is registered, and Switch
 * hides the current object before showing the requested one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameObjectSelector<Key> {
    private GameObject current_object_;
    
    private Dictionary<Key, GameObject> object_map_ = new Dictionary<Key, GameObject>();

    public void Add(Key id, GameObject game_object) {
        game_object.SetActive(false);
        object_map_.Add(id, game_object);
    }

    public bool Switch(Key id) {
        // An id that was never added throws KeyNotFoundException here; false comes back only when
        // the stored object is null or destroyed.
        GameObject next_object = object_map_[id];
        if (next_object == null)
            return false;
        if (next_object == current_object_)
            return true;
        if (current_object_ != null) current_object_.SetActive(false);
        next_object.SetActive(true);
        current_object_ = next_object;
        return true;
    }
}
