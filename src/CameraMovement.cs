/*
 * Edge-scrolls the camera: while the mouse is within Boundary pixels of a screen edge, the object
 * slides along world x or z at speed units per second.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

    private int theScreenWidth;
    private int theScreenHeight;

    public int Boundary = 50;
    public int speed = 5;

    public void Start()
    {
        // The screen size is read only once, so a window resized later keeps the old edges.
        theScreenWidth = Screen.width;
        theScreenHeight = Screen.height;
    }

    public void Update()
    {
        // With a screen 1920 pixels wide and Boundary 50, any x above 1870 pans right.
        if (Input.mousePosition.x > theScreenWidth - Boundary)
        {
            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime,
                                             transform.position.y,
                                             transform.position.z);
        }
        if (Input.mousePosition.x < Boundary)
        {
            transform.position = new Vector3(transform.position.x - speed * Time.deltaTime,
                                             transform.position.y,
                                             transform.position.z);
        }
        // Screen up maps to world +z, not y; in a corner two of these checks fire and the move is
        // diagonal.
        if (Input.mousePosition.y > theScreenHeight - Boundary)
        {
            transform.position = new Vector3(transform.position.x,
                                             transform.position.y,
                                             transform.position.z + speed * Time.deltaTime);
        }
        if (Input.mousePosition.y < Boundary)
        {
            transform.position = new Vector3(transform.position.x,
                                             transform.position.y,
                                             transform.position.z - speed * Time.deltaTime);
        }
    }
}
