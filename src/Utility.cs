using UnityEngine;

public class Utility {

    public static Vector3 GetRendererSize(Transform block)
    {
        // When the block has no Renderer, the first one among its children gives the size instead.
        try
        {
            var bounds = block.GetComponent<Renderer>().bounds;
            
            return bounds.size;
        }
        catch (MissingComponentException)
        {
            var bounds = block.GetComponentInChildren<Renderer>().bounds;
            return bounds.size;
        }
    }
}
