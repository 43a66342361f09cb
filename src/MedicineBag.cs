/*
 * Holds the ordered child points of target, plus a Count and a Type value that Reset zeroes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MedicineBag : MonoBehaviour
{
    [SerializeField] Transform target;

    List<Transform> points;

    public int Count { get; set; }
    public int Type { get; set; }

    public List<Transform> Points { get{return points;}}
    /* 初期化 */
    public void Init()
    {
        // Children are sorted by name. Points stays null until Init runs.
        points = target.Cast<Transform>().OrderBy(t=>t.name).ToList();
    }
    /* リセット */
    public void Reset()
    {
        Count = 0;
        Type = 0;
    }
}
