/*
 * Base panel component that proxies the name and active state of obj and toggles it as a menu
 * through overridable OnMenu, OnMenuClose and an empty Init. It also shows or hides an animated
 * frame taken from the parent of logo_label.
 */
using UnityEngine;

namespace UIInfo
{
    public class BaseUIInfo : MonoBehaviour {

        [SerializeField]
        protected GameObject obj;

        [SerializeField]
        private UILabel logo_label;

        bool _logoplay = false;
        GameObject logoframe = null;

        public string Name {
            get{ return obj.name; }
            set{ obj.name = value; }
        }
       
        public bool IsActive {
            get{ return obj.activeSelf; }
            set{ obj.SetActive (value); }
        }

        public string LogoLabel{
            // Returns an empty string when no logo label is assigned.
            get{ return logo_label == null ? string.Empty : logo_label.text; }
        }

        public bool LogoAnimation{
            get{ return _logoplay; }
            set{ 
                _logoplay = value;

                // The frame is looked up lazily as the logo label's parent, so logo_label must be
                // assigned and the frame must carry an Animation.
                if (logoframe == null) {
                    logoframe = logo_label.transform.parent.gameObject;
                }

                // The frame is shown only when turning on while its animation is not playing. Any
                // other case, including setting true while it plays, stops the animation and hides
                // the frame.
                if (!logoframe.GetComponent<Animation> ().isPlaying && _logoplay) {
                    logoframe.SetActive (true);
                } else {
                    logoframe.GetComponent<Animation> ().Stop ();
                    logoframe.SetActive (false);
                }
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Init(){
            
        }

        /// <summary>
        /// メニューの表示 / 非表示
        /// </summary>
        public virtual bool OnMenu ()
        {
            // Closing goes through the virtual OnMenuClose so subclass close logic runs; the
            // return value is the resulting visibility.
            if (!IsActive) {
                IsActive = true;
            } else {
                OnMenuClose();
            }
            return IsActive;
        }

        /// <summary>
        /// メニューを閉じる
        /// </summary>
        public virtual void OnMenuClose ()
        {
            if (IsActive) {
                IsActive = false;
            }
        }
    }
}
