/*
 * Declares TextureAnimator's grid, timing and frame fields, with no logic.
 */
using UnityEngine;

public partial class TextureAnimator : MonoBehaviour {
    public int columns;
    public int rows;
    public float speed;
    public float tickrate;
    public float delay;
    public int frame_x;
    public int frame_y;
}
