/*
 * Briefly lights one of two decoration sprites by swapping "_off" and "_on" in their sprite names.
 * After 0.25 s it restores the names captured at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DecoAnswer : MonoBehaviour
{
    [SerializeField] List<UISprite> decos;

    List<string> deco_names = new List<string>();

    void Start()
    {
        // Original names are captured once here and Init restores from this copy. Play needs at
        // least two decos.
        deco_names = decos.Select(item => item.spriteName).ToList();

        Init();
    }

    public void Init()
    {
        for(int i = 0,max = decos.Count; i < max; i++)
        {
            decos[i].spriteName = deco_names[i];
        }
    }

    public void Play(bool isanswer)
    {
        Init();

        // Cancels any pending restore so each call restarts the 0.25 s window. Stopping by name
        // works because IWait is also started by name.
        StopCoroutine("IWait");

        // true lights index 1 and forces index 0 off, and false does the reverse.
        int num = isanswer ? 1 : 0;
        int b = isanswer ? 0 : 1;
        decos[num].spriteName = deco_names[num].Replace("_off","_on");
        decos[b].spriteName = deco_names[b].Replace("_on", "_off");

        StartCoroutine("IWait");
    }

    IEnumerator IWait()
    {
        yield return new WaitForSeconds(0.25f);
        Init();
    }
}
