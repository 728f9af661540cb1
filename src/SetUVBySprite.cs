/*
 * Each frame points the direct children's material textures at one block of cells in a grid
 * xSpriteSize by ySpriteSize cells.
 */
using UnityEngine;

public class SetUVBySprite : MonoBehaviour {
	public int xSpriteSize = 1;
	public int ySpriteSize = 1;
	public int rowSpan = 1;
	public int columnSpan = 1;
	public Texture gui;
	public int x;
	public int y;
	private Vector2 offset;
	private Vector2 tiling;
	private int materialCount;

	void Update () {
		setUV ();
	}
	
	void setUV () {
		// With xSpriteSize 4, x 1 and rowSpan 2, the cell width is 0.25, the offset 0.25 and the
		// tiling 0.5; a size of zero gives infinity.
		float xSize = 1f / xSpriteSize;
		float ySize = 1f / ySpriteSize;
		offset = new Vector2 (xSize * x, ySize * y);
		tiling = new Vector2 (xSize * rowSpan, ySize * columnSpan);
		
		foreach (Transform child in this.transform) {
			setUVofChild (child);
		}
	}
	
	private void setUVofChild(Transform child){
		Material material = child.GetComponent<Renderer> ().material;
		if (material) {
			material.mainTextureOffset = offset;
			material.mainTextureScale = tiling;
			materialCount++;
		}
	}
}
