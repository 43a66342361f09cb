/*
 * Stage-select button. It takes its stage number from its GameObject name and reads the
 * PlayerPrefs flags "ステージ{n}_解放" and "ステージ{n}_クリア". The first decides whether its collider is
 * enabled or the button is grayed out; the second decides whether the cleared mark shows.
 * IsCollider needs cache_gameobj, which Init sets, and Number stays 0 until Init runs, which makes
 * OnScene do nothing. A tap plays a sound, waits for it to end, locks the fade and transitions to
 * "Stage" plus the two-digit number.
 */
using UnityEngine;

namespace StageSelect
{
    public class SceneLabel : MonoBehaviour
    {
        [SerializeField]
        private GameObject grayfilter;
        [SerializeField]
        private GameObject cleared;

        /// <summary>
        /// ステージナンバー
        /// </summary>
        public int Number
        {
            get;
            private set;
        }

        /// <summary>
        /// 当たり判定
        /// </summary>
        public bool IsCollider
        {
            get
            {
                // Reports false when the object has no Collider2D.
                return this.cache_gameobj.GetComponent<Collider2D>() != null ? this.cache_gameobj.GetComponent<Collider2D>().enabled : false;
            }
            set
            {
                if (this.cache_gameobj.GetComponent<Collider2D>() != null)
                {
                    this.cache_gameobj.GetComponent<Collider2D>().enabled = value;
                    // The gray filter always shows the opposite of the collider state; without a
                    // Collider2D, neither one changes.
                    this.grayfilter.SetActive(!value);
                }
            }
        }

        private GameObject cache_gameobj;

        /// <summary>
        /// StageSelect/Stage{ナンバー}よりナンバーを取得する。
        /// </summary>
        public void Init()
        {
            this.cache_gameobj = base.gameObject;
            int num = 0;
            // A GameObject named "Stage12" gives "12" and Number 12. A name that does not parse
            // leaves Number at 0, which OnScene rejects.
            string s = this.cache_gameobj.name.Replace("Stage", string.Empty);
            int.TryParse(s, out num);
            this.Number = num;

            // 解放
            string releasetag = PublicMethod.StringBuild("ステージ", this.Number, "_解放");
            bool release = (PlayerPrefs.GetInt(releasetag, 0) == 1);
            this.IsCollider = release;

            // クリア
            string cleartag = PublicMethod.StringBuild("ステージ", this.Number, "_クリア");
            bool clear = (PlayerPrefs.GetInt(cleartag, 0) == 1);
            this.cleared.SetActive(clear);

            Debug.Log("releasetag---->" + releasetag + "/" + release);
            Debug.Log("cleartag---->" + cleartag + "/" + clear);

            // Unlocked stages keep their sprite colour. Locked ones are tinted gray on whichever
            // sprite component exists, with UISprite checked first.
            if (release)
            {
                return;
            }

            UISprite sprite = this.cache_gameobj.GetComponent<UISprite>();
            UI2DSprite sprite2d = this.cache_gameobj.GetComponent<UI2DSprite>();

            if (sprite != null)
            {
                sprite.SetColor(Color.gray);
            }
            else
            if (sprite2d != null)
            {
                sprite2d.SetColor(Color.gray);
            }

        }

        public void OnScene()
        {
            Debug.Log(this.Number);
            if (this.Number >= 1 && CameraFade.IsActive == false)
            {
                // Number 3 becomes "Stage03" through the "d2" format.
                string stagename = PublicMethod.StringBuild("Stage", this.Number.ToString("d2"));
                StartCoroutine(this.ISceneChange(stagename));
            }
        }

        /// <summary>
        /// シーン切り替え
        /// </summary>
        private System.Collections.IEnumerator ISceneChange(string scenename = "")
        {
            if (CameraFade.IsActive == true) yield break;

            AudioObject audio = AudioController.Play("itemget");
            yield return new WaitForSeconds(audio.clipLength);

            // StageSelect.Start and TitleManager.Start set this lock back to false after their own
            // scenes load.
            CameraFade.IsFadeLock = true;

            yield return CameraFade.Trans(0.5f, scenename);
        }
    }
}
