/*
 * Adds an editable name label to the base text sender.
 */
using System;
using UnityEngine;


[Serializable]
public class TextSend : BaseTextSend {
	[SerializeField] UILabel name_label;

	public string NameLabel { get { return name_label.text; } set { name_label.text = value; } }
}
