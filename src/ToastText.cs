/*
 * Shows a message by enabling the parent object, and hides it once showLength seconds have passed,
 * as checked each frame in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastText : MonoBehaviour {
    private float showTime;
    public float showLength;
    private bool showing = true;

	// Use this for initialization
	void Start () {
        showing = true;
        showTime = Time.time;
	}

    // Update is called once per frame
    void Update()
    {
        if (showing && Time.time > showTime + showLength)
        {
            HideToast();
        }
    }

    public void ShowText(string textStr, float showLength=2f)
    {
        transform.parent.gameObject.SetActive(true);
        GetComponent<Text>().text = textStr;
        showing = true;
        // Each call restarts the timer, so a toast shown at 10 s with the default 2 hides just
        // after 12 s.
        this.showLength = showLength;
        showTime = Time.time;
    }
    
    public void HideToast()
    {
        showing = false;
        transform.parent.gameObject.SetActive(false);
    }
}
