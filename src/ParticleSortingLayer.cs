using UnityEngine;

/// <summary>
/// Puts a particle effect's renderers on a sorting layer and order, e.g. in front of the UI.
/// </summary>
public class ParticleSortingLayer : MonoBehaviour
{
    public string sortLayerName = "Default";
    public int sortLayerOrder = 0;

    private void Start()
    {
        updateSorting();
    }

    /// <summary>
    /// Applies sortLayerName and sortLayerOrder to the renderers of the effect and its children.
    /// </summary>
    public void updateSorting()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = sortLayerName;
            renderers[i].sortingOrder = sortLayerOrder;
        }
    }
}
