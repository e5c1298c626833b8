using UnityEngine;

/// <summary>
/// Puts the object's renderer (e.g. a tile's TextMesh label) on a sorting layer and order, so it
/// draws above the sprites around it.
/// </summary>
public class SortingLayer : MonoBehaviour
{
    public string sortLayerName = "Default";
    public int sortLayerOrder = 0;

    private void Start()
    {
        updateSorting();
    }

    /// <summary>
    /// Applies sortLayerName and sortLayerOrder to the renderer.
    /// </summary>
    public void updateSorting()
    {
        Renderer objRenderer = GetComponent<Renderer>();
        if (objRenderer != null)
        {
            objRenderer.sortingLayerName = sortLayerName;
            objRenderer.sortingOrder = sortLayerOrder;
        }
    }
}
