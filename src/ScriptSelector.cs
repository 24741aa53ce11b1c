/*
 * Maps ids to scripts, disabling each one on Add. Switch enables the chosen script and disables
 * the one it enabled before.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptSelector<Key>
{
	private MonoBehaviour current_object_;
	private Dictionary<Key, MonoBehaviour> script_map_ = new Dictionary<Key, MonoBehaviour>();
	
	public void Add( 
			Key id,
			MonoBehaviour script
			)
	{
		script.enabled = false;
		// Dictionary.Add throws on a duplicate id, by which point the script is already disabled.
		script_map_.Add(id, script);
	}

	public bool Switch( Key id )
	{
		// An unknown id throws KeyNotFoundException here. The false return is only for a null or
		// destroyed script.
		MonoBehaviour obj = script_map_[id];
		if( obj == null )
			return false;

		if( obj == current_object_ )
			return true;

		if( current_object_ != null )
			current_object_.enabled = false;

		obj.enabled = true;
		current_object_ = obj;
		return true;
	}
}
