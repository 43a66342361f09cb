/*
 * Moves its object every frame at Speed units per second in x and y, keeping z.
 */
using UnityEngine;
using UI;

public class Circle : MonoBehaviour
{
    //速度
    public Vector3 Speed;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Speed.z is ignored; a Speed of (2,0,0) over a 0.5-second frame moves one unit right.
        Vector3 moveOffset = new Vector3(Speed.x * Time.deltaTime, Speed.y * Time.deltaTime, 0);
        MovePosition(moveOffset);
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void MovePosition(Vector3 offset)
    {
        Vector3 cp = transform.position;

        transform.position = new Vector3(cp.x + offset.x, cp.y + offset.y, cp.z);
    }
}
