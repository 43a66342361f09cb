// Stand-in for 2D Toolkit (tk2d): not 2D Toolkit itself. Sprites, the sprite animator, the text
// mesh and the camera anchor only hold their values; nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight,
	}

	/// <summary>The definition of the sprite shown; its name is the sprite's name.</summary>
	public tk2dSpriteDefinition spriteDefinition = new tk2dSpriteDefinition();

	public Color color { get; set; } = Color.white;

	public Vector3 scale { get; set; } = Vector3.one;

	public tk2dSpriteDefinition GetCurrentSpriteDef() { return spriteDefinition; }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public tk2dBaseSprite.Anchor AnchorPoint { get; set; } = tk2dBaseSprite.Anchor.UpperLeft;

	public Vector2 AnchorOffsetPixels { get; set; }

	public Camera AnchorCamera { get; set; }

	/// <summary>Places the object at its anchor; nothing is laid out here.</summary>
	public void ForceUpdateTransform()
	{
	}
}
