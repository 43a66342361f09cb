/*
 * Stage-select screen. On start it initializes the scene data, makes sure stage 1 is unlocked, and
 * calls Init on each SceneLabel under the listed stage roots. It then clears the fade lock and
 * waits for the fade to finish before showing the ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace StageSelect
{
    public class StageSelect : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> stages;

        private UIGrid button_grid;

        private List<SceneLabel> stagelist = new List<SceneLabel>();

        private IEnumerator Start()
        {
            this.Init();
            CameraFade.IsFadeLock = false;
            yield return new WaitWhile(() => CameraFade.IsActive);

            if (AdManager.Instance != null)
            {
                AdManager.Instance.GoodAdShow();
            }
        }

        /// <summary>
        /// 各ステージにステージナンバーを初期化
        /// </summary>
        private void Init()
        {
            SceneMerge.SceneInit();

            // 一番最初のステージ初期化
            if (!PlayerPrefs.HasKey("ステージ1_解放"))
            {
                // Written only when the key is absent, so the first stage can be selected on first
                // run without touching saved values.
                PlayerPrefs.SetInt("ステージ1_解放", 1);
            }

            for (int i = 0; i < SceneMerge.StageSceneCount() - 1; i++)
            {
                // Inactive children are included, so labels on hidden objects still get their
                // number and lock state.
                SceneLabel[] labels = this.stages[i].GetComponentsInChildren<SceneLabel>(true);

                for (int l = 0; l < labels.Length; l++)
                {
                    labels[l].Init();
                    stagelist.Add(labels[l]);
                }
            }
        }

        /// <summary>
        /// StageConfigをタップするとタイトルに遷移
        /// </summary>
        public void OnTitle()
        {
            AudioController.Play("itemget");
            FadeManager.SetColor(Color.white);
            StartCoroutine(Singleton<FadeManager>.Instance.Darkly("Title", 0.5f, null));
        }
    }
}
