using UnityEngine;

/// <summary>
/// Places, rotates and removes blocks under the mouse and mirrors them in cityMap. Cell types: 0 is
/// empty, a positive type marks a block's origin cell and selects pilonPrefabs[type - 1], and -1
/// marks a cell covered by a block.
/// </summary>
public class GridConstructor : MonoBehaviour {

    public Transform cursorTransform;
    public Vector3 cursorOffset;
    public CityMap cityMap;
    public Transform[] pilonPrefabs;
    public int selectedType = 0;
    public ToastText toastText;
    public LevelController levelController;

    private float deployTime;
    private bool rotateMode;
    private Transform lastBlock;
    private GridContainer gridContainer;
    public float deployDelay;

	void Start () {

        gridContainer = GetComponent<GridContainer>();
        // Starts with an empty map that matches the grid size.
        cityMap = new CityMap((int)gridContainer.size.x, (int)gridContainer.size.y);

        toastText.ShowText("Left click to construct, right click to destruct.", 4.0f);

        // Populate components if not set
        if (levelController == null)
        {
            levelController = GameObject.Find("LevelController").GetComponent<LevelController>();
        }

        // Actions wait deployDelay seconds after start.
        deployTime = Time.time;
	}
	
	void Update () {

        //draw layer ray
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);        
        // A hit on UI blocks grid interaction for this frame.
        if (!RaycastToUI(ray))
            RaycastToGrid(ray);
    }

    /// <summary>
    /// Casts the ray to the UI elements
    /// </summary>
    /// <returns>true if there is a collision</returns>
    /// <param name="ray">Ray.</param>
    private bool RaycastToUI(Ray ray)
    {
        // A physics raycast, so only UI objects with colliders on the UI layer within 100 units
        // block it.
        int layerMask = 1 << LayerMask.NameToLayer("UI");
        if (Physics.Raycast(ray, 100f, layerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts the ray to the grid objects
    /// </summary>
    /// <param name="ray">Ray.</param>
    private void RaycastToGrid(Ray ray)
    {
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        if (Physics.Raycast(ray, out hit, 200f, layerMask))
        {
            // capture position of hit
            Transform thisTransform = hit.transform;

            // move selector to hover
            CursorHover(thisTransform);

            // add/ remove blocks
            if (Time.time > deployTime + deployDelay)
            {
                // While a new block waits for rotation, clicks confirm its facing instead of
                // building.
                if (rotateMode && lastBlock != null)
                {
                    RotateBlock();
                }
                else
                {
                    AddRemoveBlock(thisTransform);
                }
            }
        }
    }

    /// <summary>
    /// Move the cursor on top of the hovered block
    /// </summary>
    /// <param name="target">Target.</param>
    void CursorHover(Transform target)
    {
        float xPos = target.position.x + cursorOffset.x;
        // The cursor ends at target z minus cursorOffset.z; a target z of 4 with an offset of 1
        // gives 3.
        float zPos = target.position.z - cursorOffset.z;
        float yPos = target.position.y + cursorOffset.y;

        cursorTransform.position = new Vector3(xPos, yPos, zPos);
    }

    void AddRemoveBlock(Transform parentCell)
    {

        if (Input.GetMouseButton(0))
        {
            bool success = ConstructBlock(parentCell, selectedType);
            if(success){
                // TotalCost counts credits spent, not credits left.
                levelController.TotalCost += lastBlock.GetComponent<BlockProperties>().cost;

                if (lastBlock.GetComponent<BlockProperties>().rotatable)
                {
                    // Rotation mode takes over the next clicks until the facing is confirmed.
                    rotateMode = true;
                    toastText.ShowText("Rotate the block and place with a click.", 3.0f);
                }
            }
            else if (cityMap.map[parentCell.GetComponent<GridProperties>().xIndex][parentCell.GetComponent<GridProperties>().zIndex].type != 0){
                // Only a used cell itself is occupied; a block that would cover a used cell keeps
                // the "doesn't fit" message.
                toastText.ShowText("Can't build on an occupied location.", 1.5f);
            }

            // The delay restarts on success and failure alike, so a held button repeats once every
            // deployDelay.
            deployTime = Time.time;
        }
        else if (Input.GetMouseButton(1))
        {
            // Returns the type stored at this cell: 0 empty, -1 covered, otherwise the block type.
            int typeBeforeDeletion = DestructBlock(parentCell);

            // give back the cost of any removed block, type 1 included
            if(typeBeforeDeletion > 0){
                levelController.TotalCost -= pilonPrefabs[typeBeforeDeletion -1].GetComponent<BlockProperties>().cost;
            }

            deployTime = Time.time;
        }
    }

    void RotateBlock()
    {
        Vector3 p = cursorTransform.position - lastBlock.position;
        float angle = Vector3.SignedAngle(Vector3.forward, p, Vector3.forward);

        // The angle from forward is 0 to 180 on either side, so the left half uses 360 - angle; a
        // cursor to the right gives 90, to the left 270.
        if (cursorTransform.position.x > lastBlock.position.x)
        {
            lastBlock.rotation = Quaternion.Euler(new Vector3(0f, angle, 0f));
        }
        else
        {
            lastBlock.rotation = Quaternion.Euler(new Vector3(0f, 360 - angle, 0f));
        }

        if (Input.GetMouseButton(0))
        {
            // The facing is stored at the block's origin cell, found through its parent cell's
            // indices.
            int xPos = lastBlock.GetComponentInParent<GridProperties>().xIndex;
            int zPos = lastBlock.GetComponentInParent<GridProperties>().zIndex;
            cityMap.map[xPos][zPos].facing = lastBlock.eulerAngles.y;

            rotateMode = false;
            // Clearing lastBlock ends rotation, and the reset delay keeps the confirming click
            // from also building.
            lastBlock = null;
            toastText.ShowText("Left click to construct, right click to destruct.", 2.0f);
            deployTime = Time.time;
        }

    }

    bool ConstructBlock(Transform parentCell, int type, float facing = 0f, bool loading = false)
    {

        // fetch properties
        int xPos = parentCell.GetComponent<GridProperties>().xIndex;
        int yPos = parentCell.GetComponent<GridProperties>().zIndex;
        // type must be 1 to pilonPrefabs.Length, since the prefab index is type - 1; type 0
        // (Empty) builds nothing.
        int typeIndex = type - 1;
        if (typeIndex < 0)
            return false;
        Transform block = pilonPrefabs[typeIndex];
        BlockProperties blockProps = block.GetComponent<BlockProperties>();

        // Loading skips the fit check and the map update, because the loaded map already holds
        // these cells.
        if(! loading && !CanBlockFit(blockProps, xPos, yPos))
        {
            toastText.ShowText("Block doesn't fit there.", 2.0f);
            return false;
        }

        // The spawn point is cell x, cell y plus half the block height, cell z, so a block 2 units
        // high sits 1 above the cell.
        Vector3 blockSize = Utility.GetRendererSize(block);

        float xPosSpawn = parentCell.position.x;
        float zPosSpawn = parentCell.position.z;
        float yPosSpawn = parentCell.position.y + blockSize.y / 2.0f;
        Quaternion rot = Quaternion.Euler(new Vector3(0f, facing, 0f));

        lastBlock = Instantiate(block, new Vector3(xPosSpawn, yPosSpawn, zPosSpawn), rot, parentCell);
        // ClearBlocks finds blocks by this exact name.
        lastBlock.name = "Block";

        if(! loading)
            AddToCityMap(blockProps, type, xPos, yPos);

        return true;

    }

    /// <summary>
    /// Destruct the first block in this parentCell
    /// </summary>
    /// <returns>the type that was destroyed</returns>
    /// <param name="parentCell">Parent cell.</param>
    private int DestructBlock(Transform parentCell)
    {
        // Only children named Block are removed; the cell itself stays.
        gridContainer.ClearBlocks(parentCell.gameObject);

        int xPos = parentCell.GetComponent<GridProperties>().xIndex;
        int yPos = parentCell.GetComponent<GridProperties>().zIndex;

        int previousType = cityMap.map[xPos][yPos].type;
        // A covered cell (-1) leaves the map unchanged, and its block, parented to the origin
        // cell, is not removed.
        if(previousType > 0)
        {
            BlockProperties blockProps = pilonPrefabs[previousType-1].GetComponent<BlockProperties>();
            RemoveFromCityMap(blockProps, xPos, yPos);
        }

        return previousType;
    }

    /// <summary>
    /// Determines if the block fits in place
    /// </summary>
    /// <returns><c>true</c>, if block fits in place, <c>false</c> otherwise.</returns>
    /// <param name="blockProps">Block properties.</param>
    /// <param name="xPos">X position.</param>
    /// <param name="yPos">Y position.</param>
    private bool CanBlockFit(BlockProperties blockProps, int xPos, int yPos)
    {
        
        // Cells past the grid edge are ignored, so a block may overhang the border; any non-zero
        // cell, including -1, rejects the block.
        for (int i = 0; i < blockProps.width; i++)
        {
            for (int j = 0; j < blockProps.height; j++)
            {

                // skip out of grid tiles
                if (xPos + i >= cityMap.map.Length || yPos + j >= cityMap.map[0].Length)
                    continue;

                if(cityMap.map[xPos+i][yPos+j].type != 0){
                    return false;
                }
            }
        }
        return true;
    }

    private void AddToCityMap(BlockProperties blockProps, int type, int xPos, int yPos)
    {

        for (int i = 0; i < blockProps.width; i++)
        {
            for (int j = 0; j < blockProps.height; j++)
            {

                // skip out of grid tiles
                if (xPos + i >= cityMap.map.Length || yPos + j >= cityMap.map[0].Length)
                    continue;

                // Every covered cell is set to -1 first, and after the loop the origin cell is
                // overwritten with the type.
                cityMap.map[xPos + i][yPos + j].type = -1;
                cityMap.map[xPos + i][yPos + j].x = (xPos + i);
                cityMap.map[xPos + i][yPos + j].z = (yPos + j);
                cityMap.map[xPos + i][yPos + j].facing = 0f;
            }
        }
        cityMap.map[xPos][yPos].type = type;
    }

    /// <summary>
    /// Clears the whole footprint back to 0, skipping edge cells the same way placement does.
    /// </summary>
    private void RemoveFromCityMap(BlockProperties blockProps, int xPos, int yPos)
    {
        for (int i = 0; i < blockProps.width; i++)
        {
            for (int j = 0; j < blockProps.height; j++)
            {

                // skip out of grid tiles
                if (xPos + i >= cityMap.map.Length || yPos + j >= cityMap.map[0].Length)
                    continue;

                cityMap.map[xPos + i][yPos + j].type = 0;
                cityMap.map[xPos + i][yPos + j].x = (xPos + i);
                cityMap.map[xPos + i][yPos + j].z = (yPos + j);
                cityMap.map[xPos + i][yPos + j].facing = 0f;
            }
        }
    }

    /// <summary>
    /// Constructs the blocks according to the present city map
    /// </summary>
    /// <param name="newMap">New map if loaded otherwise leave blank</param>
    public void ConstructMap(CityMap newMap = null)
    {
        
        if (newMap != null)
        {
            cityMap = newMap;
        }

        // Loops over the grid size, so the map needs at least that many rows and columns; only
        // origin cells are built.
        for (int i = 0; i < gridContainer.size.x; i++)
        {
            for (int j = 0; j < gridContainer.size.y; j++)
            {
                if (cityMap.map[i][j].type > 0){
                    // loading set to true keeps the loaded map as it is instead of marking
                    // footprints again.
                    ConstructBlock(gridContainer.GetCell(i, j).transform, cityMap.map[i][j].type, cityMap.map[i][j].facing, true);
                }
            }
        }

        // Drops any pending rotation, which would point at a block from before the rebuild.
        rotateMode = false;
        lastBlock = null;
    }

    /// <summary>
    /// Resets the map
    /// </summary>
    public void ResetMap()
    {
        // Only the map is reset; block objects in the cells are left alone.
        cityMap = new CityMap((int)gridContainer.size.x, (int)gridContainer.size.y);
    }

    /// <summary>
    /// Sets the active block type and returns the gameobject if available
    /// </summary>
    /// <returns>The active block type.</returns>
    public GameObject SetBlockIndex(int i)
    {
        // Wraps into 0 to Length, where 0 means no block; with 3 prefabs, -1 gives 3 and 4 gives
        // 0. Values below -(Length + 1) stay negative.
        selectedType = (i + pilonPrefabs.Length + 1) % (pilonPrefabs.Length + 1);
        Debug.Log("Selected type: " + selectedType);

        if (selectedType > 0)
        {
            return pilonPrefabs[selectedType - 1].gameObject;
        }
        return null;
    }
}
