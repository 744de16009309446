/*
 * On click, reads two sizes from input fields and passes them as a Vector2 to the grid container's
 * ReshapeGrid.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetButton : MonoBehaviour
{
    public GameObject sizeXinput;
    public GameObject sizeYinput;
    public GameObject gridContainer;

	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
	}

    void TaskOnClick() {
        // int.Parse throws on empty or non-numeric text, so the grid is left unchanged.
        int xSize = int.Parse(sizeXinput.GetComponent<InputField>().text);
        int ySize = int.Parse(sizeYinput.GetComponent<InputField>().text);

        Vector2 size = new Vector2(xSize, ySize);
        gridContainer.GetComponent<GridContainer>().ReshapeGrid(size);
    }
}
