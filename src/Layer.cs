using UnityEngine;

/// <summary>
/// Draws this object's mesh above others by putting it on the "player" sorting layer with order 10.
/// </summary>
public class Layer : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        var m = typeof(MeshRenderer);
        GetComponent(m).GetComponent<Renderer>().sortingLayerName = "player";
        GetComponent(m).GetComponent<Renderer>().sortingOrder = 10;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
