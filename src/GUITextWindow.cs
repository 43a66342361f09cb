/*
 * Label wrapper whose setter starts the attached animation when non-empty text is assigned and the
 * animation is not already playing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUITextWindow
{
    [SerializeField]
    private Animation anima;

    [SerializeField]
    private UILabel send_label;

    public string SendLabel
    {
        get
        {
            return this.send_label.text;
        }
        set
        {
            this.send_label.text = value;
            if (!string.IsNullOrEmpty(this.send_label.text) && !this.anima.isPlaying)
            {
                this.anima.Play();
            }
        }
    }
}
