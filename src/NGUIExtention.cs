/*
 * Adds extension methods to the NGUI widgets UILabel, UISprite, UI2DSprite and UITexture, letting
 * callers set label text from a number, change colour or only alpha, and toggle the widget's
 * GameObject. Alpha overloads keep the current RGB and replace alpha, while the (Color, float)
 * overloads take RGB from the colour and alpha from the float. Text overloads format with the
 * given format string, or with the default ToString when it is null or empty.
 */
using UnityEngine;

/// <summary>
/// NGUIを拡張するメソッドを定義しています
/// </summary>
public static class NGUIExtention
{
    /// <summary>
    /// UILabelの文字列を設定します
    /// </summary>
    /// <param name="format">整数の場合は丸め込んだ文字列</param>
    public static void SetText( this UILabel _this, int value, string format = "" )
    {
        // A null or empty format uses the default conversion; otherwise standard .NET format
        // strings apply, e.g. 7 with "D3" gives "007".
        _this.text = !string.IsNullOrEmpty( format ) ? value.ToString( format ) : value.ToString();
    }
    
    /// <summary>
    ///  UILabelの文字列を設定します
    /// </summary>
    /// <param name="format">少数の場合は丸め込んだ文字列</param>
    public static void SetText( this UILabel _this, decimal value, string format = "" )
    {
        // A decimal with a fixed-point format rounds, e.g. 3.14159 with "F2" gives "3.14".
        _this.text = !string.IsNullOrEmpty( format ) ? value.ToString( format ) : value.ToString();
    }

    /// <summary>
    /// UI2Dspriteオブジェクトの有効設定
    /// </summary>
    /// <param name="active">trueならそのオブジェクトをアクティブ</param>
    public static void SetActive( this UI2DSprite _this, bool active )
    {
        // Toggles the whole GameObject, so children and any other components on it are switched
        // along with the widget.
        _this.gameObject.SetActive( active );
    }

    /// <summary>
    /// UI2Dspriteの色情報設定
    /// </summary>
    public static void SetColor( this UI2DSprite _this, Color arg_color )
    {
        _this.color = arg_color;
    }
    /// <summary>
    /// UI2Dspriteのアルファ値設定
    /// </summary>
    public static void SetColor( this UI2DSprite _this, float arg_alpha )
    {
        // Keeps the current RGB and replaces only alpha, e.g. (1, 0.5, 0, 1) with 0.3 becomes (1,
        // 0.5, 0, 0.3).
        _this.color = new Color( _this.color.r, _this.color.g, _this.color.b, arg_alpha );
    }

    /// <summary>
    /// UILabelの文字列情報設定
    /// </summary>
    public static void SetText( this UILabel _this, float value, string format = "" )
    {
        // Float values format with the current culture, e.g. 2.5f with "F1" gives "2.5" or "2,5"
        // depending on locale.
        _this.text = !string.IsNullOrEmpty( format ) ? value.ToString( format ) : value.ToString();
    }

    /// <summary>
    /// UITextureオブジェクトの有効設定
    /// </summary>
    /// <param name="active">trueならそのオブジェクトをアクティブ</param>
    public static void SetActive( this UITexture _this, bool active )
    {
        _this.gameObject.SetActive( active );
    }

    /// <summary>
    /// UITextureの色情報設定
    /// </summary>
    public static void SetColor( this UITexture _this, Color arg_color )
    {
        _this.color = arg_color;
    }
    /// <summary>
    /// UITextureのアルファ値設定
    /// </summary>
    public static void SetColor( this UITexture _this, float arg_alpha )
    {
        _this.color = new Color( _this.color.r, _this.color.g, _this.color.b, arg_alpha );
    }

    /// <summary>
    /// UISpriteの色情報設定
    /// </summary>
    public static void SetColor( this UISprite _this, Color arg_color )
    {
        _this.color = arg_color;
    }
    /// <summary>
    /// UISpriteのアルファ値設定
    /// </summary>
    public static void SetColor( this UISprite _this, float arg_alpha )
    {
        _this.color = new Color( _this.color.r, _this.color.g, _this.color.b, arg_alpha );
    }
    /// <summary>
    /// UISpriteの色情報とアルファ値設定
    /// </summary>
    public static void SetColor( this UISprite _this, Color arg_color, float arg_alpha )
    {
        // The alpha of arg_color is ignored and arg_alpha is used instead.
        _this.color = new Color( arg_color.r, arg_color.g, arg_color.b, arg_alpha );
    }

    /// <summary>
    /// UILabelの色情報設定
    /// </summary>
    public static void SetColor( this UILabel _this, Color arg_color )
    {
        _this.color = arg_color;
    }
    /// <summary>
    /// UILabelのアルファ値設定
    /// </summary>
    public static void SetColor( this UILabel _this, float arg_alpha )
    {
        _this.color = new Color( _this.color.r, _this.color.g, _this.color.b, arg_alpha );
    }
    /// <summary>
    /// UILabelの色情報とアルファ値設定
    /// </summary>
    public static void SetColor( this UILabel _this, Color arg_color, float arg_alpha )
    {
        _this.color = new Color( arg_color.r, arg_color.g, arg_color.b, arg_alpha );
    }

    /// <summary>
    /// UISpriteオブジェクトの有効設定
    /// </summary>
    /// <param name="arg_flag">入力フラグ</param>
    public static void SetActive( this UISprite _this, bool arg_flag )
    {
        _this.gameObject.SetActive( arg_flag );
    }
    /// <summary>
    /// UILabelオブジェクトの有効設定
    /// </summary>
    public static void SetActive( this UILabel _this, bool arg_flag )
    {
        _this.gameObject.SetActive( arg_flag );
    }
}
