using UnityEngine;

public class Utility {

    public static Vector3 GetRendererSize(Transform block)
    {
        // When the block has no Renderer, the first one among its children gives the size instead;
        // the editor throws MissingComponentException there, a built player a null reference.
        try
        {
            return block.GetComponent<Renderer>().bounds.size;
        }
        catch (System.Exception e) when (e is MissingComponentException || e is System.NullReferenceException)
        {
            return block.GetComponentInChildren<Renderer>().bounds.size;
        }
    }
}
