/*
 * Drives the block picker: the prev and next buttons step an index, and ApplyChanges turns it into
 * a block type, hands that type to GridConstructor and shows the block's label and cost. In the
 * editor the index is the block type itself, running over every prefab plus 0 for Empty. In play
 * it is a position in LevelProperties.availableBlockIDs. The toggle adds or removes the current
 * index in that list, so the editor can choose which blocks a level offers. Start must run before
 * ApplyChanges, because levelProps is only looked up there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockSelector : MonoBehaviour {

    public GameObject prevBtnObj;
    public GameObject nextBtnObj;
    public Toggle blockToggle;
    public Text costLabel;
    public GameObject gridContainer;
    private int blockCount = 1;
    private int blockIndex = 1;
    private LevelProperties levelProps;

    /// <summary>
    /// Setting through this property also refreshes the selected type and the labels; writing the
    /// backing field alone does neither.
    /// </summary>
    public int BlockIndex
    {
        set
        { 
            blockIndex = value;
            ApplyChanges();
        }
        get
        {
            return blockIndex;
        }
    }

    void Start () {

        levelProps = GameObject.Find("LevelController").GetComponent<LevelProperties>();

        // The editor count is the prefab count plus one, so index 0 can mean Empty; with 3 prefabs
        // the index cycles from 0 to 3.
        if (levelProps.editingMap){
            // all available
            blockCount = gridContainer.GetComponent<GridConstructor>().pilonPrefabs.Length + 1;
        }
        else{
            // In-game selection
            blockCount = levelProps.availableBlockIDs.Count;
        }

        blockToggle.onValueChanged.AddListener(TaskOnToggleChange);

        Button prevBtn = prevBtnObj.GetComponent<Button> ();
        prevBtn.onClick.AddListener(TaskOnClickPrev);

        Button nextBtn = nextBtnObj.GetComponent<Button> ();
        nextBtn.onClick.AddListener(TaskOnClickNext);

        // initialize
        ApplyChanges();
    }

    void Update(){
    }

    public void ApplyChanges(){

        int blockType;
        if (! levelProps.editingMap)
        {
            // In-game selection, counted again since the level's file replaces the list, and the
            // index kept inside a shorter list
            blockCount = levelProps.availableBlockIDs.Count;
            // This keeps the index inside the list; for example, index 4 in a list of 3 becomes 1.
            blockIndex %= blockCount;
            blockType = levelProps.availableBlockIDs[blockIndex];
        }
        else
        {
            // editor
            blockType = blockIndex;
        }

        // update target block type in construction behavior
        GameObject block = gridContainer.GetComponent<GridConstructor>().SetBlockIndex(blockType);

        // change label
        if(block != null){
            GetComponent<Text>().text = block.GetComponent<BlockProperties>().label;
        }
        else
        {
            GetComponent<Text>().text = "Empty";
        }

        // update cost
        if(blockType == 0){
            // Type 0 has no prefab, so on this return the cost label and the toggle keep whatever
            // they showed before.
            return;
        }

        int blockCost = gridContainer.GetComponent<GridConstructor>()
                                      .pilonPrefabs[blockType-1]
                                      .GetComponent<BlockProperties>()
                                      .cost;
        costLabel.text = "" + blockCost;
        UpdateToggleState();
    }


    void TaskOnClickPrev()
    {
        // Adding blockCount keeps the left side non-negative, since C# % can return a negative
        // number; with a count of 4, index 0 steps back to 3.
        blockIndex = (blockIndex - 1 + blockCount) % blockCount;
        ApplyChanges();
    }

    void TaskOnClickNext()
    {
        blockIndex = (blockIndex + 1 + blockCount) % blockCount;
        ApplyChanges();
    }

    void TaskOnToggleChange(bool isOn)
    {
        if (isOn)
        {
            // The IndexOf check keeps the same ID from being added to the list twice.
            if (levelProps.availableBlockIDs.IndexOf(blockIndex) == -1)
            {
                levelProps.availableBlockIDs.Add(blockIndex);
            }
        }
        else
        {
            if (levelProps.availableBlockIDs.IndexOf(blockIndex) >= 0)
            {
                levelProps.availableBlockIDs.Remove(blockIndex);
            }
        }
    }

    void UpdateToggleState()
    {
        if (levelProps.availableBlockIDs.IndexOf(blockIndex) >= 0)
        {
            blockToggle.isOn = true;
        }
        else
        {
            blockToggle.isOn = false;
        }
    }
}
