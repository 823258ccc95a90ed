/*
 * Animates a sprite sheet by choosing a cell from elapsed time each frame and setting the main
 * texture's offset and scale to that cell. Update passes the inspector fields to
 * SetSpriteAnimation, which also stores the computed offset.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedTextureExtendedUV : MonoBehaviour
{
    public int colCount;
    public int rowCount;
    public int rowNumber;
    public int colNumber;
    public int totalCells;
    public int fps;
    public Vector2 offset;

    public AnimatedTextureExtendedUV()
    {
        colCount = 4;
        rowCount = 4;
        totalCells = 4;
        fps = 10;
    }

    public virtual void Update()
    {
        SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
    }

    public virtual void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
    {
        int index;
        index = ((int)(Time.time * fps));
        index %= totalCells;
        Vector2 size;
        size = new Vector2(1f/colCount, 1f/rowCount);
        int uIndex;
        int vIndex;
        uIndex = (index%colCount);
        vIndex = (index/colCount);
        // Rows count down from the top of the texture, e.g. 4x4 grid, index 5: uIndex 1, vIndex 1,
        // size 0.25, offset (0.25, 1-0.25-0.25 = 0.5).
        offset = new Vector2((uIndex+colNumber)*size.x, 1f-size.y-(vIndex+rowNumber)*size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }
    
    public virtual void Main()
    {
    }
}
