/*
 * Shows a plate with a face icon and a name label. Init must run first, because it fetches the
 * sprite and label that the icon plate's colour and name setters use. PlateChange shows the plate
 * only for the Icon type with a non-empty name.
 */
using UnityEngine;

public class TextPlate : MonoBehaviour {

	[System.Serializable]
	public class NamePlate{
		/// <summary>
		/// Base plate: Init takes the label from the object's first child and starts the plate
		/// hidden.
		/// </summary>
		[SerializeField] protected GameObject obj;

		protected UISprite name_plate;
		protected UILabel name_label;

		public virtual void Init(){
			name_plate = obj.GetComponent<UISprite> ();
			name_label = obj.transform.GetChild (0).GetComponent<UILabel> ();

			if (IsActive)
				IsActive = false;
		}

		public bool IsActive { get { return obj.activeSelf; } set { obj.SetActive (value); } }

		public virtual void PlateColor(bool dark){	}

		public string NameLabel { get { return name_label.text; } set { name_label.text = value; } }
	}

	[System.Serializable]
	public class IconPlate : NamePlate{

		private UISprite icon_plate;

		/// <summary>
		/// Takes the label through NGUI's cached transform and leaves name_plate unset.
		/// </summary>
		public override void Init(){

			icon_plate = obj.GetComponent<UISprite> ();
			name_label = icon_plate.cachedTransform.GetChild (0).GetComponent<UILabel> ();

			if (IsActive)
				IsActive = false;
		}
		public string SpriteName { get { return icon_plate.spriteName; } set { icon_plate.spriteName = value; } }

		/// <summary>
		/// A dark plate tints both sprite and label gray, otherwise white.
		/// </summary>
		public override void PlateColor(bool dark){
			icon_plate.SetColor (dark ? Color.gray : Color.white);

			name_label.SetColor (dark ? Color.gray : Color.white);

		}
	}

	public enum PlateType{Name, Icon}

	[SerializeField] private IconPlate iconplate;

	public enum PointType{None, Left, Right}

	public void Init(){
		iconplate.Init ();
	}

	void Start () {
		
	}

	/// <summary>
	/// Changes the plate only when it is already active, so this can hide a plate but never show a
	/// hidden one.
	/// </summary>
	public void PlateActive(bool active){
		if(iconplate.IsActive)
			iconplate.IsActive = active;
	}

	public void PlateColor(bool dark){
		if(iconplate.IsActive)
			iconplate.PlateColor (dark);
	}


	/// <summary>
	/// A null or empty name hides the plate, and so does type Name. Type Icon shows it in white,
	/// sets the label and names the sprite after it, e.g. "X" gives "顔(X)".
	/// </summary>
	public void PlateChange(PlateType type, string _name){

		if (string.IsNullOrEmpty (_name)) {
			iconplate.IsActive = false; return;
		}

		bool iconbool = type == PlateType.Name;

		iconplate.IsActive = !iconbool;

		if (iconplate.IsActive) {

			iconplate.PlateColor (false);
			iconplate.NameLabel = _name;
			iconplate.SpriteName = "顔("+_name+")";
		}
	}
}
