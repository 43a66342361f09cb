/*
 * Shows text in a window. SetText opens the window, waits show_interval, and then either types the
 * string one character at a time or sets it all at once. It waits again, then clears the label and
 * hides the window unless active is true, and finally invokes the callback. While typing, '#'
 * characters are skipped and '$' adds a one-second pause. SetTextButton skips the typing by
 * raising IsSendStop, which the running loop picks up on its next character, and writes the cached
 * text with both markers removed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BaseTextSend
{
    [SerializeField]
    protected GameObject textwindow;

    [SerializeField]
    protected UILabel text_label;

    public bool IsActive
    {
        get
        {
            return this.textwindow.activeSelf;
        }
        set
        {
            this.textwindow.SetActive(value);
        }
    }

    public UIFont TextFont
    {
        set
        {
            this.text_label.bitmapFont = value;
        }
    }

    public string TextLabel
    {
        get
        {
            return this.text_label.text;
        }
        set
        {
            this.text_label.text = value;
        }
    }

    public bool IsSendStop
    {
        get;
        private set;
    }

    private string cache_text = string.Empty;

    /// <summary>
    /// Empty or null text ends the coroutine at once. In send mode characters are appended to
    /// whatever the label already holds, while the non-send path replaces the label text.
    /// </summary>
    public virtual IEnumerator SetText(string textdata, bool send, Action action, float show_interval, float delete_interval, float send_interval = 0.05f, bool active = false)
    {
        if (string.IsNullOrEmpty(textdata))
        {
            yield break;
        }

        this.cache_text = textdata;
        this.IsSendStop = false;

        if (!this.textwindow.activeSelf)
        {
            this.textwindow.SetActive(true);
        }

        yield return new WaitForSeconds(show_interval);

        // The last character chooses the closing wait. For "ab#" typed with send, 'a' and 'b'
        // appear send_interval apart, '#' is skipped, and the wait before clearing is 0.1 s
        // instead of delete_interval.
        string last = textdata[textdata.Length - 1].ToString();

        // 送り終わり次第消えていく
        // 文末が「#」の場合消えないように分岐
        if (send)
        {
            int i = 0;
            while (i < textdata.Length)
            {
                if (this.IsSendStop)
                {
                    // The flag is reset here so that a later SetText call is not stopped at once;
                    // SetTextButton has already written the full text.
                    this.IsSendStop = false;
                    yield break;
                }

                bool wait = (textdata[i].ToString() == "$");
                if (wait)
                {
                    textdata.Replace("$", string.Empty);
                    yield return new WaitForSeconds(1f);
                }
                else if (textdata[i].ToString() != "#")
                {
                    this.text_label.text += textdata[i].ToString();
                    yield return new WaitForSeconds(send_interval);
                }
                i++;
            }
        }
        else
        {
            this.text_label.text = textdata;
        }

        if (last != "#")
        {
            yield return new WaitForSeconds(delete_interval);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        // When active is true, the typed text and the window stay as they are; otherwise the label
        // is emptied and the window is hidden.
        this.text_label.text = (!active) ? string.Empty : this.text_label.text;

        if (this.textwindow.activeSelf)
        {
            this.textwindow.SetActive(active);
        }

        if (action != null)
        {
            action.Invoke();
        }

        yield return null;
    }

    public void SetTextButton(Action action)
    {
        if (string.IsNullOrEmpty(cache_text))
        {
            return;
        }

        this.IsSendStop = true;
        this.text_label.text = this.cache_text.Replace("$", string.Empty).Replace("#", string.Empty);

        if (action != null)
        {
            action.Invoke();
        }
    }
}
