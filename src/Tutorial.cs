/*
 * Pages through a three-page tutorial panel with next and previous buttons and closes it on
 * request. OnNext and OnPrev hide every page, move pagecnt and call PageShow, which shows the
 * matching page and sets the buttons. On the last page the close button appears after a
 * half-second delay.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// チュートリアルページ
    /// </summary>
    [SerializeField]
    private GameObject pageobj = null, tutorial = null;
    /// <summary>
    /// Index of the shown page. PageShow acts only for 0, 1 and 2.
    /// </summary>
    private int pagecnt = 0;

    [SerializeField]
    private GameObject next_button = null, prev_button = null;
    [SerializeField]
	private GameObject close_button = null;
	[SerializeField]
	private System.Collections.Generic.List<GameObject> pagelist = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Nextボタンを押した時
    /// </summary>
    public void OnNext()
    {
        AudioController.Play("ok");
        for (var cnt = 0; cnt < pagelist.Count; cnt++)
        {
            pagelist[cnt].SetActive(false);
        }

        pagecnt++;

        PageShow();
    }

    /// <summary>
    /// 戻るボタンを押した時
    /// </summary>
    public void OnPrev()
    {
        AudioController.Play("back");
        // Stops the pending delayed reveal by the same string name PageShow uses to start it, then
        // hides the close button when leaving the last page.
        StopCoroutine("ICloseActive");
        close_button.SetActive(false);
        for (var cnt = 0; cnt < pagelist.Count; cnt++)
        {
            pagelist[cnt].SetActive(false);
        }

        pagecnt--;

        PageShow();
    }

    /// <summary>
    /// 閉じるボタンを押した時
    /// </summary>
    public void OnClose()
    {
        tutorial.SetActive(false);
        AudioController.Play("back");
        // BaseGameManager is told the tutorial finished only when one exists.
        if (Singleton<BaseGameManager>.Instance != null)
        {
            Singleton<BaseGameManager>.Instance.TutorialFinish();
        }
    }

    /// <summary>
    /// ページ表示
    /// </summary>
	public void PageShow()
    {
        switch(pagecnt)
		{
            case 0:
                pagelist[0].SetActive(true);
                prev_button.SetActive(false);
                next_button.SetActive(true);
                break;

            case 1:
                pagelist[1].SetActive(true);
                prev_button.SetActive(true);
                next_button.SetActive(true);
                break;

            case 2:
                pagelist[2].SetActive(true);
                prev_button.SetActive(true);
                next_button.SetActive(false);
                StartCoroutine("ICloseActive");
                break;
        }
    }

    private IEnumerator ICloseActive()
    {
        // The half-second delay is why OnPrev must stop this coroutine before hiding the button.
        yield return new WaitForSeconds(0.5f);
        close_button.SetActive(true);
    }
}
