/// --------------------------------------------------------
///
/// CollisionBase.cs
///     衝突検出スクリプトの基本
/// 
/// --------------------------------------------------------
using UnityEngine;
using System;

/// <summary>
/// 衝突検出基底クラス
/// 
/// コライダー or トリガー
/// </summary>
public class CollisionBase : MonoBehaviour 
{
    /// <summary>
    /// 衝突検出タイプ
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// None passes no check below, because every check demands コリジョン or トリガー, so nothing is
        /// forwarded.
        /// </summary>
        None,
        コリジョン,
        トリガー
    }

    /// <summary>
    /// 検出次元
    /// </summary>
    public enum Dimension
    {
        /// <summary>
        /// Chooses which Unity callback family forwards: with Unity3D every 2D check returns false,
        /// and with Unity2D every 3D check does.
        /// </summary>
        Unity3D,
        Unity2D
    }
    

    /// <summary>
    /// Each member is its own bit so the inspector can combine them, e.g. Enter|Exit = 5 forwards
    /// enter and exit events but not stay events.
    /// </summary>
    [Flags]
    public enum CollideType
    {
        Enter = 1,
        Stay = 1 << 1,
        Exit = 1 << 2
    }

    /// <summary>
    /// 衝突検出次元
    /// </summary>
    public Dimension 衝突検出次元;

    /// <summary>
    /// 衝突送信先オブジェクト
    /// </summary>
    public Transform 衝突送信先オブジェクト;

    /// <summary>
    /// 衝突種類
    /// </summary>
    public Type 衝突種類 = Type.コリジョン;

    /// <summary>
    /// 衝突検出
    /// </summary>
    [EnumFlags]
    public CollideType 衝突検出 = CollideType.Enter;


    /// <summary>
    /// Collision検出用
    /// </summary>
    /// <returns></returns>
    private bool IsCollisionEnter()
    {
        // Each check below needs all three settings to match (dimension, collision or trigger, and
        // the event bit), and returns false on the first mismatch.
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Enter ) ) return false;

        return true;
    }
    
    private bool IsCollisionStay()
    {
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Stay ) ) return false;
        
        return true;
    }
    
    private bool IsCollisionExit()
    {
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Exit ) ) return false;
        
        return true;
    }
    
    /// <summary>
    /// Trigger検出用
    /// </summary>
    /// <returns></returns>
    private bool IsTriggerEnter()
    {
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Enter ) ) return false;

        return true;
    }
    
    private bool IsTriggerStay()
    {
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Stay ) ) return false;

        return true;
    }
    
    /// <summary>
    /// Unlike the other checks this one is protected, so derived classes can call it.
    /// </summary>
    protected bool IsTriggerExit()
    {
        if( 衝突検出次元 != Dimension.Unity3D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Exit ) ) return false;

        return true;
    }

    /// <summary>
    /// Unity2D用
    /// </summary>
    /// <returns>衝突</returns>
    private bool IsCollisionEnter2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Enter ) ) return false;
        
        return true;
    }
    
    private bool IsCollisionStay2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Stay ) ) return false;
        
        return true;
    }
    
    private bool IsCollisionExit2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.コリジョン ) return false;
        if( !衝突検出.HasFlag( CollideType.Exit ) ) return false;
        
        return true;
    }
    
    /// <summary>
    /// Trigger検出用
    /// </summary>
    /// <returns></returns>
    private bool IsTriggerEnter2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Enter ) ) return false;
        
        return true;
    }
    
    private bool IsTriggerStay2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Stay ) ) return false;
        
        return true;
    }
    
    private bool IsTriggerExit2D()
    {
        if( 衝突検出次元 != Dimension.Unity2D ) return false;
        if( 衝突種類 != Type.トリガー ) return false;
        if( !衝突検出.HasFlag( CollideType.Exit ) ) return false;
        
        return true;
    }


    /// <summary>
    /// 衝突メソッドで参照する名前と種類名をログ
    /// </summary>
    protected void DebugLog()
    {
        // Logs the three inspector settings that every check reads, so you can see why an event
        // was or was not forwarded.
        Debug.Log( "衝突検出次元 = " + 衝突検出次元.ToString() );
        Debug.Log( "衝突種類 = " + 衝突種類.ToString() );
        Debug.Log( "衝突検出 = " + 衝突検出 );
    }


    /// <summary>
    /// 衝突判定コールバック関数
    /// </summary>
    /// <param name="collision">衝突時に得られる情報</param>
    protected virtual void OnCollisionEnter( Collision collision )
    {
        if( !IsCollisionEnter() ) return;

        // SendMessage reaches every MonoBehaviour on the target's GameObject, and a receiver must
        // declare a method spelled exactly CollisonEnterReceiver. DontRequireReceiver keeps a
        // missing method silent, but 衝突送信先オブジェクト itself must be assigned whenever the check
        // passes.
        衝突送信先オブジェクト.SendMessage( "CollisonEnterReceiver", collision, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnCollisionStay( Collision collision )
    {
        if( !IsCollisionStay() ) return;

        衝突送信先オブジェクト.SendMessage( "CollisonStayReceiver", collision, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnCollisionExit( Collision collision )
    {
        if( !IsCollisionExit() ) return;

        衝突送信先オブジェクト.SendMessage( "CollisonExitReceiver", collision, SendMessageOptions.DontRequireReceiver );
    }


    /// <summary>
    /// 衝突判定コールバック関数
    /// </summary>
    protected virtual void OnTriggerEnter( Collider other )
    {
        // Trigger callbacks forward the other Collider rather than a Collision, so trigger
        // receivers need a Collider parameter.
        if( !IsTriggerEnter() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerEnterReceiver", other, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnTriggerStay( Collider other )
    {
        if( !IsTriggerStay() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerStayReceiver", other, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnTriggerExit( Collider other )
    {
        if( !IsTriggerExit() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerExitReceiver", other, SendMessageOptions.DontRequireReceiver );
    }


    /// <summary>
    /// 衝突判定コールバック関数
    /// 【２Ｄ版】
    /// </summary>
    /// <param name="collision2D">衝突時に得られる情報</param>
    protected virtual void OnCollisionEnter2D( Collision2D collision2D )
    {
        // The 2D receivers carry a 2D suffix and get a Collision2D, so a 3D receiver method is
        // never called from here.
        if( !IsCollisionEnter2D() ) return;

        衝突送信先オブジェクト.SendMessage( "CollisonEnterReceiver2D", collision2D, SendMessageOptions.DontRequireReceiver );
    }
    
    /// <summary>
    /// This one is private and not virtual, so derived classes cannot override the 2D stay handling
    /// the way they can the other callbacks.
    /// </summary>
    private void OnCollisionStay2D( Collision2D collision2D )
    {
        if( !IsCollisionStay2D() ) return;

        衝突送信先オブジェクト.SendMessage( "CollisonStayReceiver2D", collision2D, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnCollisionExit2D( Collision2D collision2D )
    {
        if( !IsCollisionExit2D() ) return;

        衝突送信先オブジェクト.SendMessage( "CollisonExitReceiver2D", collision2D, SendMessageOptions.DontRequireReceiver );
    }


    /// <summary>
    /// 衝突判定コールバック関数
    /// 【２Ｄ版】
    /// </summary>
    protected virtual void OnTriggerEnter2D( Collider2D other )
    {
        if( !IsTriggerEnter2D() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerEnterReceiver2D", other, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnTriggerStay2D( Collider2D other )
    {
        if( !IsTriggerStay2D() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerStayReceiver2D", other, SendMessageOptions.DontRequireReceiver );
    }
    
    protected virtual void OnTriggerExit2D( Collider2D other )
    {
        if( !IsTriggerExit2D() ) return;

        衝突送信先オブジェクト.SendMessage( "TriggerExitReceiver2D", other, SendMessageOptions.DontRequireReceiver );
    }


}
