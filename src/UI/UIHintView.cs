/*
 * Shows hint text in a scrollable panel. Init hides the panel, hides the editor button, and starts
 * downloading hint files for the active scene. TextUpdate fetches a key's text from the downloader
 * and assigns it through Text, which resizes the label and either centers it or pins it to the top
 * depending on whether it fits. Until the download completes, lookups show "None".
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using EscapeSystem;

namespace UI
{
	public class UIHintView : MonoBehaviour 
	{
		#region EditorParam
		[SerializeField] private UIButton editor_button;
		[SerializeField] private GameObject body;
		[SerializeField] private UIScrollView scrollview;
		[SerializeField] private UIScrollBar scrollbar;
		[SerializeField] private UICenterOnChild center;
		[SerializeField] private UILabel textlabel;
		[SerializeField] private UILabel infolabel;
		[SerializeField] private EscapeSystem.HintTextDL hinttextdl;
		#endregion EditorParam


		#region PrivateParam
		protected int stageid;
		protected Dictionary<string,string> datas = new Dictionary<string,string>();
		#endregion PrivateParam

		#region Accessor
		/// <summary>
		/// The text label is switched together with the body.
		/// </summary>
		public bool IsActive
		{
			get{ return body.activeSelf; }
			set
			{ 
				body.SetActive(value); 
				textlabel.gameObject.SetActive(value); 
			}
		}
		public bool IsEditorButton
		{ 
			get{ return editor_button.isEnabled; }
			set{ editor_button.isEnabled = value; }
		}
		public string Text
		{
			get{ return textlabel.text; }
			// The label grows to fit its text; with a 400-high view and a 250-high label it is
			// centered, while a taller label is pinned to the top so scrolling starts at the first
			// line.
			set
			{
				textlabel.text = value;
				textlabel.overflowMethod = UILabel.Overflow.ResizeHeight;
				textlabel.ResizeCollider();
				if( scrollview.panel.GetViewSize().y > textlabel.height )
				{
					center.enabled = true;
					scrollview.contentPivot = UIWidget.Pivot.Center;
					scrollview.ResetPosition();
					center.Recenter();
				}
				else
				{
					center.enabled = false;
					scrollview.contentPivot = UIWidget.Pivot.Top;
					scrollview.ResetPosition();
				}
			}
		}
		/// <summary>
		/// The info label is optional; without it reads return "None" and writes are ignored.
		/// </summary>
		public string InfoLabel
		{
			get{ return infolabel != null ? infolabel.text : "None"; }
			set { if( infolabel != null ) infolabel.text = value; }
		}
		#endregion Accessor


		public void Init( params string[] paths )
		{
			stageid = SceneMerge.GetActiveSceneID();
			// Only flips an active panel, so the panel always ends hidden.
			if( this.IsActive ) this.IsActive = !this.IsActive;

			editor_button.gameObject.SetActive(false);
			// Loading is asynchronous, so an early TextUpdate shows "None".
			hinttextdl.Init(SceneMerge.GetActiveSceneID(),paths.ToArray());
		}

		public void TextUpdate(string key)
		{
			Debug.Log("key-------------->" + key);
			this.Text = hinttextdl.GetData(key);
		}
	}
}
