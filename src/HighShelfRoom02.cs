/*
 * Flips the active state of shelf objects, either all of them or only those whose names are passed
 * in.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighShelfRoom02 : MonoBehaviour {
    public List<GameObject> shelfObjs;

    public void WallDoorChange(params string[] objnames)
    {
        for (int i = 0; i < shelfObjs.Count; i++)
        {
            var obj = shelfObjs[i];

            // null comes from the parameterless overload and toggles every object; an empty array
            // toggles none. The break makes each object flip at most once per call even if its
            // name is listed twice.
            if (objnames == null)
            {
                obj.SetActive(!obj.activeSelf);
            }
            else
            {
                for (int t = 0; t < objnames.Length; t++)
                {
                    if (obj.name == objnames[t])
                    {
                        obj.SetActive(!obj.activeSelf);
                        break;
                    }
                }
            }
        }
    }

    public void WallDoorChange()
    {
        WallDoorChange(null);
    }
}
