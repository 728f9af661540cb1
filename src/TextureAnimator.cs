/*
 * Steps a material's texture through a grid of frames, moving left to right and then down one row,
 * and wraps back to the top-left after the last cell; Update calls Tick each time tickrate divided
 * by speed has elapsed.
 */
using System;
using UnityEngine;
[Serializable]
public partial class TextureAnimator : MonoBehaviour {
    public TextureAnimator() {
        columns = 1;
        rows = 1;
        speed = 1;
    }

    public virtual void Update() {
        this.delay += Time.deltaTime;
        // Setting delay back to zero drops any overshoot past the interval.
        if (!(this.delay < this.tickrate / this.speed)) {
            this.delay = 0;
            this.Tick();
        }
    }

    public virtual void Tick() {
        float frameWidth = 1f / this.columns;
        float frameHeight = 1f / this.rows;
        // frame_x is set to -1 so that the increment below lands on column 0.
        if (this.frame_x == this.columns - 1) {
            this.frame_x = -1;
            this.frame_y--;
        }

        // Rows count downward as negative frame_y. With 2 rows, a value of -2 means the last row
        // has been passed.
        if (this.frame_y == -this.rows) {
            this.frame_y = 0;
            this.frame_x = -1;
        }

        this.frame_x++;
        this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.frame_x * frameWidth, this.frame_y * frameHeight);
        // The "_SubNormal" texture gets the negated offset, so it moves opposite to the main
        // texture.
        this.GetComponent<Renderer>().material.SetTextureOffset("_SubNormal", new Vector2(-this.frame_x * frameWidth, -this.frame_y * frameHeight));
    }

    public virtual void Main() {
    }
}
