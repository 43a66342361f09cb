/*
 * Holds a set of BaseUIInfo panels together with a close button and a logo label. Init hides the
 * close button, runs each panel's Init and hides any panel left active.
 */
using UnityEngine;

namespace UIInfo
{
    public class InfoObject : MonoBehaviour {

        [SerializeField]
        private BaseUIInfo[] infos;

        [SerializeField]
        private GameObject close;

        [SerializeField]
        private UILabel logo_label;

        /// <summary>
        /// 閉じるボタンの表示 / 非表示
        /// </summary>
        public bool IsCloseButtonActive{
            get{ return close.activeSelf; }
            set{ close.SetActive (value); }
        }

        /// <summary>
        /// ロゴに表示する文字列
        /// </summary>
        public string LogoLabel{
            get{ return logo_label.text; }
            set{ logo_label.text = value; }
        }

        /// <summary>
        /// Returns the array itself rather than a copy, so callers can reach and change the panels
        /// directly.
        /// </summary>
        public BaseUIInfo[] Infos{
            get{ return infos; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(){

            if (IsCloseButtonActive) {
                IsCloseButtonActive = false;
            }

            for (int i = 0; i < infos.Length; i++) {
                // Each panel's Init runs before it is hidden, so an override still sees the
                // panel's previous active state.
                infos[i].Init ();
                if (infos [i].IsActive) {
                    infos[i].IsActive = false;
                }
            }
        }
    }
}
