/*
 * Runs a sliding-box puzzle on nine slots, three per row, where each box sits as a child of a slot
 * transform named "Block" plus its index. A press on a PazzleBox sets touchedBox, and the next
 * flick from TouchManager moves that box one slot if the move stays inside the grid, is allowed by
 * block_flag and targets the empty slot. The move reparents the box, records its slot in
 * onBoxPlaceNumber and tweens it into place. When the tween ends, AnswerChecker compares the
 * answer slots with the key words and reports the result to BaseGameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pazzle : MonoBehaviour {

    /// <summary>
    /// Indexed by slot number, so it needs an entry for every slot a flick can reach; false refuses
    /// entry.
    /// </summary>
    [SerializeField] private List<bool> block_flag = new List<bool>();
    /// <summary>
    /// Edge slots: a sideways flick from a slot listed here leaves the target equal to the current
    /// slot.
    /// </summary>
    [SerializeField] private List<int> leftSideblock = new List<int>();
    [SerializeField] private List<int> rightideblock = new List<int>();

    [SerializeField] private List<GameObject> block_list = new List<GameObject>();

    [SerializeField] private Transform blockParent;
    [SerializeField] private Transform originBoxParent;

    [SerializeField] private List<PazzleBox> box_list = new List<PazzleBox>();

    /// <summary>
    /// Slot of each box, in box_list order; OnFlick reads it to find occupied slots.
    /// </summary>
    private List<int> onBoxPlaceNumber = new List<int>();

    private TouchManager touchManager;

    [SerializeField] private List<Transform> answerBlocks = new List<Transform>();

    /// <summary>
    /// answerKeyWord[i] must appear in the name of the box found at answerBlocks[i], so it must be
    /// at least as long as answerBlocks.
    /// </summary>
    private string[] answerKeyWord = { "0", "3", "6", "1", "4", "7", "2", "5" };

	/// <summary>
	/// Set by PazzleBox.OnPress and cleared by PlayTween, so one press drives at most one accepted
	/// move.
	/// </summary>
	public PazzleBox touchedBox {
		get;
		set;

	} 

	public int touchedBoxsParentNo {
		get {
			return ReturnBoxParentNo (touchedBox.transform);
		}
	}

    /// <summary>
    /// Hooks OnFlick to the shared TouchManager, then builds the starting board.
    /// </summary>
    void Awake() {
        touchManager = TouchManager.Instance;
        touchManager.FlickComplete += OnFlick;

        Init();
    }

    private void Init() {
        // Starting layout maps box i to a slot, e.g. box 0 into Block6; slot 8 gets no box and
        // starts as the empty slot.
        box_list[0].transform.parent = block_list[6].transform;
        box_list[1].transform.parent = block_list[4].transform;
        box_list[2].transform.parent = block_list[5].transform;
        box_list[3].transform.parent = block_list[3].transform;
        box_list[4].transform.parent = block_list[1].transform;
        box_list[5].transform.parent = block_list[0].transform;
        box_list[6].transform.parent = block_list[7].transform;
        box_list[7].transform.parent = block_list[2].transform;

        // Runs after the reparenting above because it reads the new parent names.
        box_list.ForEach(t =>
        {
            int no = ReturnBoxParentNo(t.transform);

            onBoxPlaceNumber.Add(no);
        });

        // The end of every box's tween triggers a solution check.
        box_list.ForEach(t =>
        {
            t.GetComponent<TweenPosition>().SetOnFinished(AnswerChecker);

        });
    }
	private int ReturnBoxParentNo(Transform _object) {
        // Parses the index from the parent name, e.g. "Block4" gives 4; any other suffix makes
        // int.Parse throw.
        return int.Parse(_object.parent.name.Replace("Block", string.Empty));
    }

    private bool IsCanMoveBlock(int _blockNo) {
        return block_flag[_blockNo];
    }

    private bool IsPlaceLeftSide(int _no) {
        return leftSideblock.Contains(_no);
    }

    private bool IsPlaceRightSide(int _no) {
        return rightideblock.Contains(_no);
    }

    private void OnFlick(object sender, FlickEventArgs _flick)
    {
        Debug.Log("いっけー");

		// A flick with no pressed box does nothing.
		if(touchedBox == null)
        {
			return;
        }

        var blockNo = touchedBoxsParentNo;

        var newBlockNo = blockNo;

        // Up and down move a whole row, e.g. slot 4 targets 1 when flicked up and 7 when flicked
        // down.
        if (_flick.Direction == FlickEventArgs.Direction4.Up)
        {
            newBlockNo = blockNo - 3;
        }
        if (_flick.Direction == FlickEventArgs.Direction4.Down)
        {
            newBlockNo = blockNo + 3;
        }
        // On an edge slot the target stays equal to the box's own slot, which the checks below
        // then reject, at the latest because that slot counts as occupied.
        if (_flick.Direction == FlickEventArgs.Direction4.Right && !IsPlaceRightSide(blockNo))
        {
            newBlockNo = blockNo + 1;
        }
        if (_flick.Direction == FlickEventArgs.Direction4.Left && !IsPlaceLeftSide(blockNo))
        {
            newBlockNo = blockNo - 1;
        }

        // Catches moves off the top or bottom, e.g. slot 1 flicked up gives -2.
        if (newBlockNo < 0 | newBlockNo >= 9)
        {
            Debug.Log("いけない...");

            return;
        }

        if (!IsCanMoveBlock(newBlockNo))
        {
            Debug.Log("これ以上は...");

            return;
        }

        // A slot holding any box is refused, so a box can only slide into the empty slot.
        if (onBoxPlaceNumber.Contains(newBlockNo))
        {
            Debug.Log("邪魔...");

            return;
        }

        ChangeParent(newBlockNo);
    }

    /// <summary>
    /// Reparents first, then records the slot, then tweens; PlayTween clears touchedBox, so it must
    /// run last.
    /// </summary>
    private void ChangeParent(int _blockNo) {

        Debug.Log("ここまできてる");

        touchedBox.transform.parent = block_list[_blockNo].transform;
        UpdatePlaceNumber(_blockNo);
        PlayTween();
    }

    private void PlayTween() {
        var tweenPos = touchedBox.GetComponent<TweenPosition>();

        // The start point is the box's current local position relative to the new parent, so the
        // tween runs from there to whatever target it already holds.
        var fromPos = tweenPos.transform.localPosition;

        tweenPos.from = fromPos;

        tweenPos.ResetToBeginning();

        Debug.Log("動くぞ");
        tweenPos.PlayForward();

		touchedBox = null;
    }

    private void UpdatePlaceNumber(int _afterPlaceBlockNo) {

        // The box's index in box_list selects its entry in onBoxPlaceNumber.
        var index = box_list.IndexOf(touchedBox);

        onBoxPlaceNumber[index] = _afterPlaceBlockNo;
    }

    private void AnswerChecker() {
        var boxFlag = new List<bool>();

        // For each answer slot, checks its first child if it has one, else the slot itself, for
        // the matching key word.
        for (int i = 0; i < answerBlocks.Count; i++) {
            var pazzlePart = answerBlocks[i];

            if (pazzlePart.childCount >= 1) {
                pazzlePart = answerBlocks[i].GetChild(0);
            }

            var condition = pazzlePart != null && pazzlePart.name.Contains(answerKeyWord[i]);

            if (condition) {
                boxFlag.Add(true);
            }
            else {
                boxFlag.Add(false);
            }
        }

        // Solved only when no slot failed, so an empty answerBlocks list counts as solved.
        var result = !boxFlag.Contains(false);

        if (result) {
            // Once solved, disabling the box colliders stops further presses.
            box_list.ForEach(t => t.GetComponent<BoxCollider2D>().enabled = false);
        }

        // Every check, pass or fail, is reported.
        Singleton<BaseGameManager>.Instance.ReceiveResult(result);
    }

}
