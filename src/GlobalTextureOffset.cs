/*
 * Scrolls the attached renderer's main texture each frame, moving the offset against the
 * serialized speed and wrapping it back to zero.
 */
using UnityEngine;

public class GlobalTextureOffset : MonoBehaviour
{
	
	[SerializeField]
	protected Vector2 speed;
	
	protected Vector2 init_speed;
	protected float offset_x;
	protected float offset_y;
	
	protected virtual void Start()
	{				
		if(GetComponent<Renderer>() == null)
		{
			this.enabled = false;
		}
		
		this.init_speed = speed;		
	}
	
	protected virtual void Update()
	{
		this.offset_x += Time.deltaTime * speed.x / 100f * (-1);
		this.offset_y += Time.deltaTime * speed.y / 100f * (-1);
		
		// With speed.x at 50, the offset drops by 0.5 per second, reaches -1 after two seconds and
		// resets to 0.
		this.offset_x = (offset_x >= 1f ||offset_x <= -1f) ? 0 : offset_x;	
		this.offset_y = (offset_y >= 1f ||offset_y <= -1f) ? 0 : offset_y;	
		
		Vector2 speedVec = new Vector2(offset_x ,0)  + new Vector2 (0, offset_y);

		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", speedVec);		
	}
}
