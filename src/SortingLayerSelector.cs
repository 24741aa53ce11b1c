/*
 * Applies a serialized sorting layer name and order to the Renderers on this GameObject, in play
 * and in the editor. Awake and OnValidate reapply the serialized values. The LayerName and
 * OrderInLayer setters store a new value and push it to the Renderers.
 */
using UnityEngine;

/// <summary>
/// 各ゲームオブジェクトのSortingLayerを指定するスクリプト
/// Rendererをもつゲームオブジェクトだけ使える
/// </summary>
[RequireComponent(typeof(Renderer))]
// Editor上で動くように。
[ExecuteInEditMode] 
public class SortingLayerSelector : MonoBehaviour {
	[SortingLayer]
	[SerializeField] string layerName = "Default";
	[SerializeField] int orderInLayer;

	Renderer _renderer;

	void Awake()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	/// <summary>
	/// Runs on inspector edits, so changes show at once in edit mode.
	/// </summary>
	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		get { return layerName; }
		set
		{
			layerName = value;
			// Only Renderers on this GameObject itself are updated, not those on child objects.
			var childRenderers = GetComponents<Renderer>();
			foreach(var r in childRenderers)
			{
				r.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer
	{
		get { return orderInLayer; }
		set
		{
			orderInLayer = value;
			var childRenderers = GetComponents<Renderer>();
			foreach(var r in childRenderers)
			{
				r.sortingOrder = orderInLayer;
			}
		}
	}

}
