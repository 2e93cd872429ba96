using UnityEngine;

// list all the sprites we want in the nineslice formation
[System.Serializable]
public class SlicedNineSprite 
{
	/// <summary>
	/// Fields map one to one onto slots 0 to 8 in NineSlice, row by row from the top.
	/// </summary>
	public Sprite SpriteTopLeft;
	public Sprite SpriteTopMiddle;
	public Sprite SpriteTopRight;
	
	public Sprite SpriteCenterLeft;
	public Sprite SpriteCenterMiddle;
	public Sprite SpriteCenterRight;
	
	public Sprite SpriteBottomLeft;
	public Sprite SpriteBottomMiddle;
	public Sprite SpriteBottomRight;
}
