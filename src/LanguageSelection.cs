using UnityEngine;

/// <summary>
/// Display a dropdown list of all available languages for the specified localization file.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    void Awake() { mList = GetComponent<UIPopupList>(); Refresh(); }
    void Start() { EventDelegate.Add(mList.onChange, delegate () { Localization.language = UIPopupList.current.value; }); }

    /// <summary>
    /// Fill the list of languages.
    /// </summary>

    public void Refresh()
    {
        if (mList != null && Localization.knownLanguages != null)
        {
            mList.items.Clear();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
            {
                mList.items.Add(Localization.knownLanguages[i]);
            }

            mList.value = Localization.language;
        }
    }
}
