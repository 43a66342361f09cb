/*
 * Moves a single hint arrow between preset anchor transforms. Awake caches and hides it and
 * records the last valid index. The coroutine SetPoint walks the anchors in order, one per call,
 * and SetPoint(int) jumps to a given one. IHintArrowInActive hides it a frame later.
 */
using UnityEngine;
using System.Collections;

public class HintArrow : MonoBehaviour {

    [SerializeField]
    private Transform hintarrow;

    [SerializeField]
    private Transform[] hintarrow_point;

    private int count = 0;
    private int maxpoint = 0;

    public UISprite ArrowSprite{ get; private set; }

    private GameObject cachegameobj;
    
    public bool IsArrowActive
    {
        get { return cachegameobj.activeSelf; }
        set { cachegameobj.SetActive(value); }
    }

    void Awake()
    {
        cachegameobj = hintarrow.gameObject;
        IsArrowActive = false;

        ArrowSprite = hintarrow.GetComponent<UISprite>();

        // Last valid anchor index, e.g. three anchors give 2, so ids 0–2 are accepted.
        maxpoint = hintarrow_point.Length - 1;
    }

	void Start ()
    {
    }

    public IEnumerator SetPoint()
    {
        // Advances only while anchors remain; once count passes maxpoint further calls leave the
        // arrow where it is.
        if (count <= maxpoint)
        {
            SetPoint(count);
            count++;
        }
        yield return null;
    }

    public void SetPoint(int pointid)
    {
        if(pointid <= maxpoint)
        {
            IsArrowActive = true;
            // Reparenting, then zeroing local position and rotation, snaps the arrow exactly onto
            // the anchor.
            hintarrow.parent = hintarrow_point[pointid];
            hintarrow.localPosition = Vector3.zero;
            hintarrow.localRotation = Quaternion.identity;
        }
    }

    public IEnumerator IHintArrowInActive()
    {
        yield return null;
        IsArrowActive = false;
    }
}
