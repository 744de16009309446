/*
 * Builds and owns a grid of size.x by size.y cells. Each cell is a randomly chosen prefab, spaced
 * by the first prefab's renderer size and given its indices through GridProperties. The class also
 * clears cells or their blocks and rebuilds the grid at a new size.
 */
using System;
using UnityEngine;

public class GridContainer : MonoBehaviour {

    public GameObject[] cellPrefabs; 
    public Vector2 size;
    private GameObject[][] cellArr;
    private Vector3 cellSize;

	void Start () {
        cellSize = Utility.GetRendererSize(cellPrefabs[0].transform);
        CreateCells();
    }

    protected void CreateCells()
    {
        cellArr = new GameObject[(int)size.x][];

        for (int i = 0; i < size.x; i++)
        {
            cellArr[i] = new GameObject[(int)size.y];

            for (int j = 0; j < size.y; j++)
            {
                int cellIndex = UnityEngine.Random.Range(0, cellPrefabs.Length);

                // With a 2 by 2 cell size, cell (3, 1) sits at (6, 0, 2); y stays 0.
                Vector3 pos = new Vector3(cellSize.x * i, 0 , cellSize.z * j);
                cellArr[i][j] = Instantiate(cellPrefabs[cellIndex], pos, Quaternion.identity, transform);
                cellArr[i][j].GetComponent<GridProperties>().setIndex(i, j);
            }
        }
    }

    void Update()
    {
    }

    public GameObject GetCell(int x, int z)
    {
        return cellArr[x][z];
    }

    public void ClearCells()
    {

        foreach (GameObject[] arr in cellArr)
        {
            foreach (GameObject g in arr)
            {
                Destroy(g);
            }
        }
    }

    public void ClearBlocks(GameObject cell)
    {
        foreach (Transform block in cell.transform)
        {
            // Only children named "Block", the name GridConstructor gives the blocks it spawns,
            // are destroyed.
            if(block.name == "Block") Destroy(block.gameObject);
        }
    }

    public void ClearBlocks(int x, int z)
    {
        GameObject cell = GetCell(x, z);
        ClearBlocks(cell);
    }

    public void ReshapeGrid(Vector2 newSize)
    {
        ClearCells();
        size = newSize;
        // The map is reset after the size changes, so its dimensions match the cells that
        // CreateCells is about to make.
        GetComponent<GridConstructor>().ResetMap();
        CreateCells();
    }
}
