/*
 * Writes the serialized sorting layer name and order to every Renderer on this GameObject, on
 * Awake and whenever the inspector changes them, in edit mode too. The two properties store the
 * value and then push it to all renderers, so setting them from code works the same way.
 */
using UnityEngine;

/// <summary>
/// sortingLayer設定用アタッチメント
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour {

	// OrderInLayer
	[SerializeField] int orderInLayer;

	Renderer _renderer;

	// SortingLayer
	[SortingLayerAttribute]
	[SerializeField] string layerName = "Default";

	void Awake()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	// インスペクタで変更された時もそっこー反映
	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}


	public string LayerName
	{
		set {
			layerName = value;
			// Covers every Renderer on the GameObject, not only the first one.
			foreach(Renderer renderer in GetComponents<Renderer>()) {
				renderer.sortingLayerName = layerName;
			}
		}
		get { return layerName; }
	}

	public int OrderInLayer
	{
		set {
			orderInLayer = value;
			foreach (Renderer renderer in GetComponents<Renderer>()) {
				renderer.sortingOrder = orderInLayer;
			}
		}
		get { return orderInLayer; }
	}

}

// プロパティ属性
class SortingLayerAttribute : PropertyAttribute
{
}
