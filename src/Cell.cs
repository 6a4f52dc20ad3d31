/*
 * Grid cell component holding its stage coordinates, cell type and goal flag.
 */
using UnityEngine;

public class Cell : MonoBehaviour {

    public Point2 Position {get;set;}
    public CellType type {get;set;}
    public bool isGoal {get;set;}
}
