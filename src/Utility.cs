using UnityEngine;

public class Utility {

    public static Vector3 GetRendererSize(Transform block)
    {
        // When the block has no Renderer, the first one among its children gives the size instead;
        // the editor throws MissingComponentException there, a built player a null reference.
        try
        {
            var bounds = block.GetComponent<Renderer>().bounds;
            
            return bounds.size;
        }
        catch (System.Exception e) when (e is MissingComponentException || e is System.NullReferenceException)
        {
            var bounds = block.GetComponentInChildren<Renderer>().bounds;
            return bounds.size;
        }
    }
}
