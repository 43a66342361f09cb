/*
 * Applies one color to an NGUI button's states and to its label, with a flags value choosing which
 * extra button states change.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class NGUIButtons : MonoBehaviour {

    [SerializeField]
    private UIButton button;

    [SerializeField]
    private UILabel label;

    /// <summary>
    /// Bit flags, so All = 7 is Nomal | Hover | Pressed.
    /// </summary>
    [Flags]
    public enum ColorMode
    {
        Nomal = 1,
        Hover = 2,
        Pressed = 4,

        All = 7
    }

    public void SetColor(Color color, [Optional][DefaultParameterValue(ColorMode.Nomal)] ColorMode mode)
    {
        if (button != null)
        {
            // The default color is always set when a button exists, whatever the mode. E.g. mode 6
            // (Hover | Pressed) sets default, hover and pressed, while the default mode Nomal sets
            // only the default.
            button.defaultColor = color;

            if (mode.HasFlag(ColorMode.Hover))
            {
                button.hover = color;
            }

            if (mode.HasFlag(ColorMode.Pressed))
            {
                button.pressed = color;
            }
        }

        if (label != null)
        {
            label.color = color;
        }
    }
}
