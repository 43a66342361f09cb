/*
 * Drives a character's plate from script line data. PlateChange reads a line's plate name and
 * plate type, then decides whether this object stays shown and what the NamePlate displays. Init,
 * PlateActive and the empty-name path hide the object. Visibility is always read and set through
 * the cached GameObject, and the option sprite has its own separate toggle.
 */
using UnityEngine;
using System.Collections.Generic;
using static TextData.Data.Content;
using static TextPlate;

public class CharacterBase : MonoBehaviour
{
    [SerializeField]UI2DSprite character;
    [SerializeField]UISprite option;
    [SerializeField]NamePlate nameplate;

    GameObject cache_gameobj;
    Dictionary<string,Sprite> facelist = new Dictionary<string, Sprite>();

    public bool IsActive /* 有効化無効化 */
    {
        get{ return CacheGameObj.activeSelf; }
        set{ CacheGameObj.SetActive(value); }
    }

    public GameObject CacheGameObj /* キャッシュするGameObject */
    {
        // Stores gameObject on first access, so later IsActive calls reuse the same reference.
        get{ if(cache_gameobj == null){cache_gameobj = gameObject;}return cache_gameobj;}
    }

    public NamePlate Nameplate
    {
        get{return nameplate;}
    }

    public bool IsOption
    {
        get{return option.cachedGameObject.activeSelf;}
        set{option.SetActive(value);}
    }
    /* 表情リセット */
    public void Init()
    {
        IsActive = false;
        nameplate.Init();
    }
    /* キャラクターカラー */
    public void CharacterColor(bool dark)
    {
    }
    
    /* プレートアクティブ化 */
    public void PlateActive(bool active)
    {
        // This can only turn a shown plate off or leave it on. When the plate is already hidden
        // the call does nothing, so it never shows the object.
        if(IsActive){IsActive = active;}
    }
    /* プレートカラー */
    public void PlateColor(bool dark)
    {
    }
    /* キャラクター表示のためプレートを表示 */
    public void PlateChange(Line linedata)
    {
        string name = linedata.platename;
        string face =  linedata.face;
        PointType point = linedata.pointtype;
        PlateType type = linedata.platetype;

        // A null or empty name, or exactly "無", hides this object and resets the name plate, then
        // stops.
        if(string.IsNullOrEmpty(name) || name == "無")
        {
            IsActive = false;
            nameplate.Init();
            return;
        }
        
        // A Name-type plate hides this object but still falls through to update the name plate
        // below.
        bool islocation = type == PlateType.Name;
        IsActive = !islocation;

        if(IsActive)
        {
            PlateColor(false);
            string face_name = name;

            if(face_name.Contains("？？？(")){
                face_name = face_name.MultipleReplace(string.Empty,"？？？(",")");
            }else if(face_name.Contains("無(")){
                face_name = face_name.MultipleReplace(string.Empty,"無(",")");
            }
            
            character.MakePixelPerfect();
        }

        // A name containing "無(" stops here and leaves the name plate as it was. A name containing
        // "？？？(" is shown as plain "？？？", so "？？？(A)" displays "？？？".
        if(name.Contains("無(")){return;}
        if(name.Contains("？？？(")){
            name = "？？？";
        }
        nameplate.IsActive = true;
        nameplate.NameLabel = name;
        nameplate.PlateColor(false);
    }
}
