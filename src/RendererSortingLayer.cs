/*
 * Copies the inspector's sorting layer name and order onto the attached Renderer at Start, also in
 * edit mode. Call SetSortingLayerOrder again after changing either field at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class RendererSortingLayer : MonoBehaviour
{
    public int sortingOrder;
    public string sortingLayerName;
    private Renderer _renderer;

    Renderer mRenderer
    {
        get {
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }
            return _renderer;
        }
    }

    void Start ()
	{
        SetSortingLayerOrder();
	}

    public void SetSortingLayerOrder ()
    {
        mRenderer.sortingLayerName = sortingLayerName;
        mRenderer.sortingOrder = sortingOrder;
    }
}
