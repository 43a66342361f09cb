/*
 * Static extension helpers for Unity code, grouped by target type: list comparison, reading single
 * or comma-separated values from an XmlDocument by XPath, two-key sorting, color and hex
 * conversion, string replace and search, vector and transform tweaks, toggling renderers and
 * colliders, color and scale on tk2d sprites, NGUI labels, bit-flag tests, rigidbody launch and
 * gravity, 2D facing, seconds-to-clock text and child lookups. The class holds no state, and no
 * method needs another to be called first. The XML readers all clean the node text through
 * XMLReplace before parsing and pass the result to XMLParamDebug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MyExtention
{
    /// <summary>
    /// Equal only when both counts match and every pair at the same index matches; the loop stops
    /// at the shorter list, and the count check already makes unequal lengths false. Two empty
    /// lists are equal.
    /// </summary>
    public static bool ListIntEqual(this List<int> _this, List<int> compar)
    {
        bool result = _this.Count == compar.Count;
        for(int i = 0; i < _this.Count && i < compar.Count; i++)
        {
            result &= (_this[i] == compar[i]);
        }
        return result;
    }
    /// <summary>
    /// Same rule as ListIntEqual; string == compares contents, so two distinct string objects with
    /// the same characters match.
    /// </summary>
    public static bool ListStringEqual(this List<string> _this, List<string> compar)
    {
        bool result = _this.Count == compar.Count;
        for (int i = 0; i < _this.Count && i < compar.Count; i++)
        {
            result &= (_this[i] == compar[i]);
        }
        return result;
    }
    /// <summary>
    /// Elements are compared with UnityEngine.Object's == operator, so they match when they are the
    /// same object. Unlike the two methods above, two empty lists count as unequal because the
    /// count must be above zero.
    /// </summary>
    public static bool ListEqual<T>(this List<T> _this, List<T> compar)where T : UnityEngine.Object
    {
        bool result = _this.Count > 0 && _this.Count == compar.Count ? true : false;
        for (int i = 0; i < _this.Count && i < compar.Count; i++)
        {
            result &= (_this[i] == compar[i]);
        }
        return result;
    }

    #region XML解析
    /// <summary>DecimalParse</summary>
    public static decimal DecimalParse(this System.Xml.XmlDocument _this, string tag)
    {
        // Reads the first node the XPath tag selects; if none matches, the indexer yields null and
        // reading InnerText throws. Text that fails to parse leaves 0. Invariant culture with
        // NumberStyles.Number accepts a dot decimal point and comma group separators, so "1,234.5"
        // gives 1234.5.
        string text = XMLReplace(_this.SelectNodes(tag)[0].InnerText);
        decimal value = new decimal(0);
        decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value);
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>SingleParse</summary>
    public static float SingleParse(this System.Xml.XmlDocument _this, string tag)
    {
        // Invariant culture with NumberStyles.Float: a dot is the decimal point and exponents are
        // accepted, so "1.5e2" gives 150, but group separators are not; unparsable text yields 0.
        string text = XMLReplace(_this.SelectNodes(tag)[0].InnerText);
        float value = 0;
        float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>IntParse</summary>
    public static int IntParse(this System.Xml.XmlDocument _this, string tag)
    {
        // Parsed with the current culture's default integer rules; text such as "3.5" fails and
        // yields 0.
        string text = XMLReplace(_this.SelectNodes(tag)[0].InnerText);
        int value = 0;
        int.TryParse(text, out value);
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>StringParse</summary>
    public static string StringParse(this System.Xml.XmlDocument _this, string tag)
    {
        // Because XMLReplace strips every space, a value like "a b c" comes back as "abc".
        string value = XMLReplace(_this.SelectNodes(tag)[0].InnerText);
        XMLParamDebug(tag, value);
        return value;
    }

    /// <summary>DecimalParses</summary>
    public static decimal[] DecimalParses(this System.Xml.XmlDocument _this, string tag)
    {
        // Splitting on commas means a value can't contain group separators. Unlike DecimalParse,
        // each piece is parsed with the current culture's default rules, and a piece that fails
        // becomes 0.
        string[] text = XMLReplace(_this.SelectNodes(tag)[0].InnerText).Split(',');
        decimal[] value = new decimal[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            decimal.TryParse(text[i], out value[i]);
        }
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>SingleParses</summary>
    public static float[] SingleParses(this System.Xml.XmlDocument _this, string tag)
    {
        // Same splitting as DecimalParses; each piece goes through float.TryParse with the current
        // culture, not the invariant one SingleParse uses, and failed pieces stay 0.
        string[] text = XMLReplace(_this.SelectNodes(tag)[0].InnerText).Split(',');
        float[] value = new float[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            float.TryParse(text[i], out value[i]);
        }
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>IntParses</summary>
    public static int[] IntParses(this System.Xml.XmlDocument _this, string tag)
    {
        // "1, 2,x" becomes "1,2,x" after cleaning and parses to {1, 2, 0}; an empty text still
        // yields one entry, 0, since Split returns a single empty string.
        string[] text = XMLReplace(_this.SelectNodes(tag)[0].InnerText).Split(',');
        int[] value = new int[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            int.TryParse(text[i], out value[i]);
        }
        XMLParamDebug(tag, text);
        return value;
    }

    /// <summary>StringParses</summary>
    public static string[] StringParses(this System.Xml.XmlDocument _this, string tag)
    {
        // Pieces are returned as split, so empty text or a trailing comma produces empty-string
        // entries.
        string[] value = XMLReplace(_this.SelectNodes(tag)[0].InnerText).Split(',');
        XMLParamDebug(tag, value);
        return value;
    }

    private static void XMLParamDebug(string variable, object obj)
    {
    }

    /// <summary>改行削除関数</summary>
    private static string XMLReplace(string text)
    {
        // Removes line feeds, ASCII spaces, ideographic (full-width) spaces and tabs anywhere in
        // the text, not only at the ends; carriage returns are not in the list and stay.
        return text.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("　", string.Empty).Replace("\t", string.Empty);
    }
    #endregion
    /// <summary>
    /// Orders in place by selector1, and only when those keys compare equal by selector2; items
    /// tied on both keys may end in any order, as Array.Sort is not stable. Each comparison calls
    /// the selectors again rather than using stored keys.
    /// </summary>
    public static void Sort<TSource, TResult>(this TSource[] array, Func<TSource, TResult> selector1, Func<TSource, TResult> selector2) where TResult : IComparable
    {
        Array.Sort(array, (x, y) =>
        {
            int c = selector1(x).CompareTo(selector1(y));
            return c != 0 ? c : selector2(x).CompareTo(selector2(y));
        });
    }

    /// <summary>
    /// The window criteria ± range is clamped to 0..180 before the test, so criteria 170 with range
    /// 20 accepts 150 to 180: 175 passes, 185 fails. Both ends are inclusive.
    /// </summary>
    public static bool RotationRange(this float _this, float criteria,float range)
    {
        float min = Mathf.Clamp(criteria - range, 0, 180);
        float max = Mathf.Clamp(criteria + range, 0, 180);
        return _this >= min && _this <= max;
    }

    /// <summary>
    /// Builds a "#RRGGBB" hex string and drops alpha. Each channel is scaled by 255 and floored:
    /// Color(1, 0.5, 0) gives 255, 127, 0, so "#FF7F00". Channels outside 0..1 are not clamped and
    /// can print as something other than two digits.
    /// </summary>
    public static string ColorToUInt(this UnityEngine.Color _this)
    {
        Color c = _this;
        int r = Mathf.FloorToInt(c.r * 255);
        int g = Mathf.FloorToInt(c.g * 255);
        int b = Mathf.FloorToInt(c.b * 255);

        return string.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
    }

    /// <summary>
    /// Reads the low 24 bits as 0xRRGGBB and ignores the top byte; alpha is always 1. For 0xFF8000,
    /// red is 1, green 128/255 (about 0.502) and blue 0.
    /// </summary>
    public static Color UIntToColor(this uint _this)
    {
        float scale = 1f / 255f;
        Color color = Color.black;
        color.r = scale * ((_this >> 16) & 0xFF);
        color.g = scale * ((_this >> 8) & 0xFF);
        color.b = scale * (_this & 0xFF);
        color.a = 1f;
        return color;
    }

    /// <summary>
    /// Replacements run in array order on the running result, so later ones see earlier output:
    /// "abc".MultipleReplace("b", "a", "c") gives "bbc" and then "bbb". An empty string in oldvalue
    /// makes string.Replace throw.
    /// </summary>
    public static string MultipleReplace(this string _this, string newvalue, params string[] oldvalue)
    {
        string result = _this;
        for (int i = 0; i < oldvalue.Length; i++)
        {
            result = result.Replace(oldvalue[i], newvalue);
        }
        return result;
    }

    /// <summary>
    /// Returns at the first match; with no strings passed the result is false. Matching is ordinal
    /// and case-sensitive.
    /// </summary>
    public static bool MultipleContains(this string _this, params string[] str)
    {
        for (int i = 0; i < str.Length; i++)
        {
            if (_this.Contains(str[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The receiver is passed by ref, so the caller's variable is replaced in place; it must be
    /// called on a variable or field, not on a property such as Transform.position.
    /// </summary>
    public static void SetX(this ref Vector3 _this, float x)
    {
        _this = new Vector3(x, _this.y, _this.z);
    }

    /// <summary>
    /// Same by-ref rule as SetX, replacing y.
    /// </summary>
    public static void SetY(this ref Vector3 _this, float y)
    {
        _this = new Vector3(_this.x, y, _this.z);
    }

    /// <summary>
    /// Per Camera.WorldToScreenPoint, x and y are screen pixels and z is the distance from the
    /// camera in world units.
    /// </summary>
    public static Vector3 ScreenPos(this Transform _this, UnityEngine.Camera camera)
    {
        return camera.WorldToScreenPoint(_this.position);
    }

    /// <summary>
    /// Each step swaps two random positions, so the amount of mixing depends on count. Integer
    /// Random.Range excludes the upper bound, so both indices fall in 0..Count-1 and may be equal,
    /// making that swap a no-op. A count of 0 leaves the list unchanged; on an empty list with
    /// count above 0 the index-0 access throws.
    /// </summary>
    public static void RandomSort<T>(this List<T> _this,int count)
    {
        for (int i = 0; i < count; ++i)
        {
            int idx1 = UnityEngine.Random.Range(0, _this.Count);
            int idx2 = UnityEngine.Random.Range(0, _this.Count);

            T swap = _this[idx1];
            _this[idx1] = _this[idx2];
            _this[idx2] = swap;
        }
    }

    /// <summary>
    /// Reuses the GameObject's LineRenderer or adds one, then writes positions 0 and 1, which needs
    /// at least the two positions a newly added LineRenderer has.
    /// </summary>
    public static void MyLineDraw(this GameObject _this, Vector3 start, Vector3 end)
    {
        LineRenderer lineRenderer = _this.GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = _this.AddComponent<LineRenderer>();
        }

        // Both ends are shifted one unit along negative z.
        lineRenderer.SetPosition(0, start + Vector3.back);
        lineRenderer.SetPosition(1, end + Vector3.back);
    }

    #region Renderer / Collider ON/OFF
    /// <summary>
    /// Turns on the first Renderer, Collider and Collider2D of this GameObject, each only if
    /// present; further components of the same type are untouched.
    /// </summary>
    public static void Enable(this GameObject _this)
    {
        if (_this.GetComponent<Renderer>() != null)
        {
            _this.GetComponent<Renderer>().enabled = true;
        }

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }

        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }
    }

    public static void Disable(this GameObject _this)
    {
        if (_this.GetComponent<Renderer>() != null)
        {
            _this.GetComponent<Renderer>().enabled = false;
        }

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }

        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }
    }
    #endregion

    #region  Renderer / Collider ON/OFF
    /// <summary>
    /// Same as the GameObject overload, acting on this Transform's GameObject.
    /// </summary>
    public static void Enable(this Transform _this)
    {
        if (_this.GetComponent<Renderer>() != null)
        {
            _this.GetComponent<Renderer>().enabled = true;
        }

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }

        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }
    }

    public static void Disable(this Transform _this)
    {
        if (_this.GetComponent<Renderer>() != null)
        {
            _this.GetComponent<Renderer>().enabled = false;
        }

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }

        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }
    }
    #endregion

	#region NGUI
    /// <summary>
    /// The != check uses Unity's null rule, so a destroyed GameObject is skipped as well instead of
    /// throwing.
    /// </summary>
    public static void CheckActive(this GameObject _this, bool active)
    {
        if (_this != null)
        {
            _this.SetActive(active);
        }
    }
    #endregion

    /// <summary>
    /// Null-safe like CheckActive; a missing or destroyed collider is ignored.
    /// </summary>
    public static void Enable(this Collider2D _this)
    {
        if (_this != null)
        {
            _this.enabled = true;
        }
    }

    public static void Disable(this Collider2D _this)
    {
        if (_this != null)
        {
            _this.enabled = false;
        }
    }

    /// <summary>
    /// Drops z.
    /// </summary>
    public static Vector2 Vec2(this Vector3 _this)
    {
        return new Vector2(_this.x, _this.y);
    }

    public static void SetActive(this Transform _this, bool active)
    {
        _this.gameObject.SetActive(active);
    }

    public static void SetActive(this SpriteRenderer _this, bool active)
    {
        _this.gameObject.SetActive(active);
    }

    public static void SetActive(this UITweener _this, bool active)
    {
        _this.gameObject.SetActive(active);
    }

    // Material
    public static void SetColor(this Material _this, Color arg_color)
    {
        _this.color = arg_color;
    }

    // AlphaだけSetColor
    public static void SetColor(this Material _this, float arg_alpha)
    {
        // Keeps the material's current rgb and replaces only alpha.
        _this.color = new Color(_this.color.r, _this.color.g, _this.color.b, arg_alpha);
    }

    // カラー
    public static void SetColor(this ref Color _this, Color arg_color)
    {
        // By-ref receiver: the caller's Color variable itself is overwritten.
        _this = arg_color;
    }

    // Alphaだけ変更
    public static void SetColor(this ref Color _this, float arg_alpha)
    {
        // Keeps rgb of the caller's variable and writes a new alpha into it.
        _this = new Color(_this.r, _this.g, _this.b, arg_alpha);
    }

    //Color変更
    public static void SetColor(this tk2dSprite _this, Color arg_color)
    {
        _this.color = arg_color;
    }

    //Alpha変更
    public static void SetColor(this tk2dSprite _this, float arg_alpha)
    {
        _this.color = new Color(_this.color.r, _this.color.g, _this.color.b, arg_alpha);
    }

    //Color＋Alpha変更
    public static void SetColor(this tk2dSprite _this, Color arg_color, float arg_alpha)
    {
        // Only rgb is taken from arg_color; its own alpha is replaced by arg_alpha.
        _this.color = new Color(arg_color.r, arg_color.g, arg_color.b, arg_alpha);
    }


    //Color変更
    public static void SetColor(this tk2dBaseSprite _this, Color arg_color)
    {
        _this.color = arg_color;
    }

    //Alpha変更
    public static void SetColor(this tk2dBaseSprite _this, float arg_alpha)
    {
        _this.color = new Color(_this.color.r, _this.color.g, _this.color.b, arg_alpha);
    }

    //Color＋Alpha変更
    public static void SetColor(this tk2dBaseSprite _this, Color arg_color, float arg_alpha)
    {
        // As with tk2dSprite, arg_color's alpha is ignored in favour of arg_alpha.
        _this.color = new Color(arg_color.r, arg_color.g, arg_color.b, arg_alpha);
    }

    // スケール
    public static void SetScale(this tk2dSprite _this, float arg_scale, bool arg_transform = false)
    {
        // arg_transform picks the target: true scales the Transform, false sets the sprite's own
        // scale and leaves the Transform as is. z is always 1.
        if (arg_transform)
        {
            _this.transform.localScale = new Vector3(arg_scale, arg_scale, 1);
        }
        else
        {
            _this.scale = new Vector3(arg_scale, arg_scale, 1);
        }

    }

    // スケール
    public static void SetScale(this tk2dSprite _this, Vector3 arg_scale, bool arg_transform = false)
    {
        if (arg_transform)
        {
            _this.transform.localScale = arg_scale;
        }
        else
        {
            _this.scale = arg_scale;
        }
    }

    //スケール
    public static void SetScale(this tk2dSpriteAnimator _this, float arg_scale, bool arg_transform = false)
    {
        if (arg_transform)
        {
            _this.transform.localScale = new Vector3(arg_scale, arg_scale, 1);
        }
        else
        {
            // Without arg_transform the scale goes to the animator's Sprite rather than the
            // animator's Transform.
            _this.Sprite.scale = new Vector3(arg_scale, arg_scale, 1);
        }
    }

    //スケール
    public static void SetScale(this tk2dSpriteAnimator _this, Vector3 arg_scale, bool arg_transform = false)
    {
        if (arg_transform)
        {
            _this.transform.localScale = arg_scale;
        }
        else
        {
            _this.Sprite.scale = arg_scale;
        }
    }

    // ON/OFF
    public static void SetActive(this tk2dSprite _this, bool arg_flag)
    {
        _this.gameObject.SetActive(arg_flag);
    }

    // ON/OFF
    public static void SetActive(this tk2dSpriteAnimator _this, bool arg_flag)
    {
        _this.gameObject.SetActive(arg_flag);
    }

    // ON/OFF
    //可視状態/当たり判定
    public static void Enable(this tk2dSprite _this)
    {
        // Enabling sets color to opaque white and disabling to Color.gray, which overwrites any
        // tint or alpha the sprite had; colliders on the same GameObject are toggled alongside,
        // renderers are not.
        _this.color = Color.white;

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }

    }
    public static void Disable(this tk2dSprite _this)
    {
        _this.color = Color.gray;

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }

    }

    // ON/OFF
    public static void Enable(this tk2dClippedSprite _this)
    {
        // Same white/gray and collider scheme as the tk2dSprite overloads.
        _this.color = Color.white;

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }
    }
    public static void Disable(this tk2dClippedSprite _this)
    {
        _this.color = Color.gray;

        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }
    }

    // Float
    public static void SetTextFloat(this tk2dTextMesh _this, float value, string format = "")
    {
        // An empty format uses plain ToString with the current culture; otherwise the format
        // string applies, e.g. 3.14159 with "F1" shows "3.1".
        _this.text = format == string.Empty ? value.ToString() : value.ToString(format);
    }
    //Int
    public static void SetTextInt(this tk2dTextMesh _this, int value, string format = "")
    {
        _this.text = format == string.Empty ? value.ToString() : value.ToString(format);
    }

    public static void SetColor(this SpriteRenderer _this, float arg_alpha)
    {
        // SpriteRenderer.color returns a copy, so alpha is changed on the copy and then written
        // back.
        Color col = _this.color;
        col.a = arg_alpha;
        _this.color = col;
    }

    // Animation
    public static void CheckPlay(this Animation _this)
    {
        // Starts the default clip only when nothing is playing, so repeated calls don't restart
        // it; a null or destroyed Animation is ignored.
        if (_this != null && _this.isPlaying == false)
        {
            _this.Play();
        }
    }

    #region UILabel
    /// <summary>
    /// Shorter overloads fill in an empty text and white, so SetLabel(label, false) also clears the
    /// text and resets the color.
    /// </summary>
    public static void SetLabel(this UILabel _this, bool isactive)
    {
        SetLabel(_this, isactive, string.Empty, Color.white);
    }

    public static void SetLabel(this UILabel _this, bool isactive, string text)
    {
        SetLabel(_this, isactive, text, Color.white);
    }

    public static void SetLabel(this UILabel _this, bool isactive, string text, Color color)
    {
        NGUIExtention.SetActive(_this, isactive);
        _this.text = text;
        _this.color = color;
    }
    #endregion

    #region EnumHasFlag
    /// <summary>
    /// True when the two values share any bit, not all bits: flags A|B tested against B|C gives
    /// true. System.Enum has its own instance HasFlag, which wins for e.HasFlag(f); this one runs
    /// only when called as MyExtention.HasFlag(e, f).
    /// </summary>
    public static bool HasFlag(this System.Enum _this, System.Enum arg_flag)
    {
        return (Convert.ToInt64(_this) & Convert.ToInt64(arg_flag)) != 0;
    }
    #endregion

    #region NendUnityPlugin.Common.Gravity
    /// <summary>
    /// ORs every gravity value into one bit mask; an empty array gives 0.
    /// </summary>
    public static int GetBitGravity(this NendUnityPlugin.Common.Gravity[] _this)
    {
        int result = 0;
        for (int i = 0; i < _this.Length; i++)
        {
            result |= (int)_this[i];
        }
        return result;
    }
    /// <summary>
    /// True when any bit of flag is set in the value; a flag of 0 always gives false.
    /// </summary>
    public static bool HasFlag(this int _this, int flag)
    {
        return (_this & flag) != 0;
    }
    #endregion

    #region Add BlowOff
    /// <summary>
    /// ふっとばし
    /// </summary>
    public static void ZRoteBlowOff(this GameObject _this, UnityEngine.Vector3 arg_dir, float arg_velocity, float arg_z_rote, RigidbodyConstraints arg_flag = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationZ)
    {
        // Does nothing when the GameObject has no Rigidbody.
        if (_this.GetComponent<Rigidbody>() == null)
        {
            return;
        }

        _this.GetComponent<Rigidbody>().useGravity = true;
        _this.GetComponent<Rigidbody>().isKinematic = false;
        _this.GetComponent<Rigidbody>().angularDrag = 0;
        // arg_flag lists the axes left free and everything else is frozen. With the default,
        // position X and Y and rotation Z stay free while position Z and rotation X and Y are
        // frozen.
        _this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll & ~arg_flag;
        // Normalizing makes arg_velocity the speed whatever arg_dir's length; a zero direction
        // gives zero velocity.
        UnityEngine.Vector3 velocity_dir = arg_dir.normalized;
        _this.GetComponent<Rigidbody>().velocity = velocity_dir * arg_velocity;
        // Spin is only about z, in radians per second; angularDrag 0 means drag does not slow it.
        _this.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, arg_z_rote);
    }

    /// <summary>
    /// FreezePositionY is always added to flags, so turning gravity on always frees Y movement and
    /// turning it off always locks it; other flags passed are cleared or set with it, and
    /// constraints outside flags keep their state.
    /// </summary>
    public static void SetGravity(this Rigidbody _this,bool active,RigidbodyConstraints flags = RigidbodyConstraints.FreezePositionY)
    {
        _this.useGravity = active;

        // 固定を揃える
        flags |= RigidbodyConstraints.FreezePositionY;

        if (active)
        {
            _this.constraints &= ~flags;
        }
        else
        {
            _this.constraints |= flags;
        }
    }


    /// <summary>
    /// Aims at the target's world position.
    /// </summary>
    public static void LookAt2D(this Transform self, Transform target , Vector2 forward)
    {
        LookAt2D(self, target.position, forward);
    }

    /// <summary>
    /// Rotates about z only, so the z difference is ignored. The atan2 angle would point the local
    /// right axis at the target; subtracting the offset turns the chosen forward axis toward it
    /// instead. A target straight above gives 90, and with forward up the rotation is 0, leaving
    /// the up axis aimed at it.
    /// </summary>
    public static void LookAt2D(this Transform self, Vector3 target, Vector2 forward)
    {
        var offset = GetForwardDiffPoint(forward);
        var vector = target - self.position;
        var angle = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
        self.rotation = Quaternion.AngleAxis(angle - offset, Vector3.forward);
    } 

    /// <summary>
    /// Exact comparison: only Vector2.up gives 90; right and any other vector, including left or
    /// down, give 0.
    /// </summary>
    private static float GetForwardDiffPoint(Vector2 forward)
    {
        if (forward.Equals(Vector2.up))
        {
            return 90;
        }
        else if (forward.Equals(Vector2.right))
        {
            return 0;
        }
        else
        {
            return 0;
        }
    }

    #endregion

    #region 残り時間文字列変換
    /// <summary>
    /// Turns a count of seconds into "HH:MM:SS": 3725 gives 1 hour, (3725 - 3600) / 60 floored to 2
    /// minutes and 3725 % 60 = 5 seconds, so "01:02:05". Fractions are floored and hours past 99
    /// print in full.
    /// </summary>
    public static string CountToTime(this decimal _this)
    {
        decimal Hours = Math.Floor(_this / 3600);
        decimal Minute = Math.Floor((_this - (Hours * 3600)) / 60);
        decimal Seconds = Math.Floor(_this % 60);
        return string.Format("{0:00}:{1:00}:{2:00}", Hours, Minute, Seconds);
    }

    /// <summary>
    /// Minutes are not wrapped into hours: 3725 gives "62:05".
    /// </summary>
    public static string CountToMinutesTime(this decimal _this)
    {
        decimal Minute = Math.Floor(_this / 60);
        decimal Seconds = Math.Floor(_this % 60);
        return string.Format("{0:00}:{1:00}", Minute, Seconds);
    }

    /// <summary>
    /// Same arithmetic as the decimal overload, in double.
    /// </summary>
    public static string CountToTime(this double _this)
    {
        double Hours = Math.Floor(_this / 3600);
        double Minute = Math.Floor((_this - (Hours * 3600)) / 60);
        double Seconds = Math.Floor(_this % 60);
        return string.Format("{0:00}:{1:00}:{2:00}", Hours, Minute, Seconds);
    }

    public static string CountToMinutesTime(this double _this)
    {
        double Minute = Math.Floor(_this / 60);
        double Seconds = Math.Floor(_this % 60);
        return string.Format("{0:00}:{1:00}", Minute, Seconds);
    }
    #endregion

    #region GetAllChildren
    //すべての子を取得する
    public static List<T> GetAllChildren<T>(this Transform _this, bool includeInactive = true) where T : Component
    {
        // GetComponentsInChildren also returns components on _this itself, so those are removed
        // next, leaving descendants at every depth sorted by name; OrderBy keeps the found order
        // among equal names.
        var list = _this.GetComponentsInChildren<T>(includeInactive).OrderBy(t => t.name).ToList<T>();
        list.RemoveAll(t => t.transform == _this);
        return list;
    }

    //名前に指定値を含む子オブジェクトを取得する
    public static List<T> GetOptionalChildren<T>(this Transform _this, string _name, bool includeInactive = true) where T : Component
    {
        List<T> list = _this.GetComponentsInChildren<T>(includeInactive).OrderBy(t => t.name).ToList<T>();

        list.RemoveAll(t => t.transform == _this);
        // The name filter is a case-sensitive substring match; an empty _name keeps all, and a
        // null _name makes Contains throw.
        if (_name != string.Empty) list.RemoveAll(t => !t.name.Contains(_name));

        return list;
    }

    //孫以下撥除
    public static List<GameObject> GetChildOnly<T>(this Transform _this) where T : MonoBehaviour
    {
        List<GameObject> vchild = new List<GameObject>();
        // Enumerating a Transform visits only its direct children in sibling order, so
        // grandchildren are left out.
        foreach (Transform vlist in _this.transform)
        {
            vchild.Add(vlist.gameObject);
        }
        return vchild;
    }

    //孫以下撥除
    public static List<T> GetComponentChildOnly<T>(this Transform _this) where T: Component
    {
        List<T> vchild = new List<T>();
        foreach (Transform vlist in _this.transform)
        {
            // Adds GetComponent's result for every direct child, so a child lacking T contributes
            // a null entry and the list length equals the child count.
            vchild.Add(vlist.gameObject.GetComponent<T>());
        }
        return vchild;
    }
    #endregion

    #region Collider ON/OFF
    /// ON/OFF[3D/2D]
    public static void ColliderOn(this GameObject _this)
    {
        // Toggles only the first Collider and Collider2D on this object; unlike Enable and
        // Disable, renderers are left alone.
        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }
    }

    /// ON/OFF[3D/2D]
    public static void ColliderOn<T>(this T _this) where T : Component
    {
        // Component version, acting on the component's GameObject.
        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = true;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = true;
        }
    }

    /// ON/OFF[3D/2D]
    public static void ColliderOff(this GameObject _this)
    {
        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }
    }

    /// ON/OFF[3D/2D]
    public static void ColliderOff<T>(this T _this) where T : Component
    {
        if (_this.GetComponent<Collider>() != null)
        {
            _this.GetComponent<Collider>().enabled = false;
        }
        if (_this.GetComponent<Collider2D>() != null)
        {
            _this.GetComponent<Collider2D>().enabled = false;
        }
    }
    #endregion
}
