/*
 * Lays out child button transforms in a grid inside a rectangle of panelSize centered on this
 * object. Insert parents an item and appends it to the list, and RecalculatePositions must be
 * called afterwards to place the items. When debugAutoFillWith is nonzero, Initialize fills the
 * panel with that many numbered prefab copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ButtonPanelManager : BaseBehaviour {

	private LogProperties logP = new LogProperties("ButtonPanelManager", false, false, true);

    public Vector2 panelSize ;
    public Vector2 buttonSize ;
    public float objSpacingPercent = 0.30f ;
    public bool buttonRefIsLowerLeft = true;
    public Transform buttonPrefab;

    public int debugAutoFillWith ; // positive value

    private List<Transform> itemList = new List<Transform>();

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector3(panelSize.x, panelSize.y, 1));
    }

    public override void Initialize()
    {
        if (debugAutoFillWith != 0)
            FillWithObjects();
    }

    private void FillWithObjects()
    {
        Log.Debug(logP, "FillWithObjects ...");
        for (int i = 0; i < debugAutoFillWith; i++)
        {
            Transform tmpObj = Instantiate(buttonPrefab, transform.position, transform.rotation) as Transform;
            tmpObj.name = i.ToString();
            tmpObj.FindChild("Label").gameObject.GetComponent<TextMesh>().text = tmpObj.name;
            Insert(tmpObj);
        }
        RecalculatePositions();
    }

    public void RecalculatePositions()
    {
        // The row count is the total button width including spacing divided by the panel width.
        // For example, 10 buttons of width 1 with 0.3 spacing give 13, so a panel 5 wide gets 3
        // rows and ceil(10/3) = 4 columns.
        float curTotalLength = itemList.Count * buttonSize.x * (1 + objSpacingPercent);
        float nbRows = Mathf.Ceil(curTotalLength / panelSize.x);
        float nbColumns = Mathf.Ceil(itemList.Count / nbRows);
        Log.Debug(logP, "Total length =" + curTotalLength + " ; nb rows necessary =" + nbRows);

        // Leftover width is split evenly into nbColumns + 1 gaps. For example, 4 columns of width
        // 1 in a width of 5 give spacingX 0.2.
        float spacingX = (panelSize.x - (nbColumns * buttonSize.x)) / (nbColumns + 1);
        float spacingY = (panelSize.y - (nbRows * buttonSize.y)) / (nbRows + 1);

        for (int i = 0; i < itemList.Count; i++)
        {
            // Items fill left to right, row by row from the top. With buttonRefIsLowerLeft set,
            // the half-size terms cancel and the position is the button's lower-left corner;
            // otherwise it is the button's center.
            itemList[i].position = new Vector3(
                        transform.position.x - panelSize.x / 2 - (buttonRefIsLowerLeft ? buttonSize.x / 2 : 0) + buttonSize.x / 2 + spacingX + (i % nbColumns) * (spacingX + buttonSize.x),
                        transform.position.y + panelSize.y / 2 - (buttonRefIsLowerLeft ? buttonSize.y / 2 : 0) - buttonSize.y / 2 - spacingY - Mathf.Floor(i / nbColumns) * (spacingY + buttonSize.y),
                        transform.position.z
                        );
        }
    }

    public void Insert(Transform obj)
    {
        obj.transform.parent = transform;
        itemList.Insert(itemList.Count, obj);
    }

}
