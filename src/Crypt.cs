/*
 * Wraps PlayerPrefs so that both keys and values are stored as Base64 text of Rijndael-CBC
 * ciphertext under one fixed key and IV. Each accessor first runs the caller's key through
 * Encrypt, and since key and IV never change, the same plain key always gives the same stored key,
 * which is what lets HasKey and the getters find what the setters wrote. Values are decrypted on
 * read, and ints are stored as their decimal string and parsed back.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.IO;

/// <summary>
/// 暗号化クラス
/// </summary>
class Crypt : MonoBehaviour
{
    //暗号化鍵指定
    private static string sKey = "REPLACE_WITH_YOUR_32_CHAR_KEY___";
    /// <summary>
    /// The UTF-8 byte length of sIV must equal BlockSize / 8, which is 32, and sKey's must be a
    /// valid Rijndael key length, or CreateEncryptor and CreateDecryptor fail.
    /// </summary>
    private static string sIV = "REPLACE_WITH_YOUR_32_CHAR_IV____";

    /// <summary>
    /// 初期値あり文字列取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <param name="def">初期値</param>
    /// <returns>値、または初期値</returns>
    public static string GetString( string key, string def)
    {
        // The plain key is never stored, so lookups must encrypt it the same way the setters did.
        string EncryptedKey = Encrypt( key );
        return (PlayerPrefs.HasKey(EncryptedKey))?
            Decrypt( PlayerPrefs.GetString(EncryptedKey) ) : def;
    }

    /// <summary>
    /// 文字列単体取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>値</returns>
    public static string GetString( string key )
    {
        string EncryptedKey = Encrypt( key );
        return Decrypt( PlayerPrefs.GetString( EncryptedKey ) );
    }

    /// <summary>
    /// 整数取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>値</returns>
    public static int GetInt( string key )
    {
        string EncryptedKey = Encrypt( key );
        // int.Parse throws when the decrypted text is not an integer, so this key should only ever
        // be written by SetInt.
        return int.Parse( Decrypt( PlayerPrefs.GetString( EncryptedKey ) ) );
    }

    /// <summary>
    /// 初期値あり整数取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <param name="def">初期値</param>
    /// <returns>値、または初期値</returns>
    public static int GetInt( string key, int def )
    {
        string EncryptedKey = Encrypt( key );
        // Returns def only when the encrypted key is absent; a present but non-numeric value still
        // throws.
        return ( PlayerPrefs.HasKey( EncryptedKey ) == true )
            ? int.Parse( Decrypt( PlayerPrefs.GetString( EncryptedKey ) ) ) : def;
    }

    /// <summary>
    /// 暗号化されたままの値を取得
    /// </summary>
    /// <param name="key">取得に使用するキー</param>
    /// <returns>暗号化された値。値が存在しない場合は空の文字列。</returns>
    public static string GetRaw ( string key )
    {
        // Returns the stored Base64 ciphertext without decrypting it, or an empty string when the
        // key is absent.
        string	encoded_key = Encrypt( key );
        return (PlayerPrefs.HasKey(encoded_key)) ? 
            PlayerPrefs.GetString(encoded_key) : string.Empty;
    }

	/// <summary>
	/// String型の任意の数を指定したキーで保存
	/// </summary>
    /// <param name="key">キー</param>
    /// <param name="val">値</param>
	public static void SetString (string key, string val)
	{
		string EncryptedKey = Encrypt (key);
		PlayerPrefs.SetString (EncryptedKey, Encrypt (val));
	}

	/// <summary>
	/// int型の任意の数を指定したキーで保存
	/// </summary>
    /// <param name="key">キー</param>
    /// <param name="val">値</param>
	public static void SetInt( string key, int val)
	{
		string EncryptedKey = Encrypt( key );
		// Stores the int as its decimal text, encrypted, so GetInt and GetString both read it.
		PlayerPrefs.SetString(EncryptedKey, Encrypt( val.ToString() ) );
	}
	
	/// <summary>
	/// 暗号化してあるキーが設定されているかどうか
	/// </summary>
	/// <param name="key">チェックするキー</param>
	public static bool HasKey (string key)
	{
		string EncryptedKey = Encrypt( key );
		// Works for keys written by both SetString and SetInt, since both store under the
		// encrypted key.
		return PlayerPrefs.HasKey ( EncryptedKey );
	}
	
	/// <summary>
	/// 暗号化メソッド
	/// </summary>
	/// <param name="prm_text_to_encrypt">暗号化する文字列</param>
	/// <returns>暗号化した文字化列</returns>
	public static string Encrypt(string prm_text_to_encrypt )
	{
		//AESのインスタンスを作成
		RijndaelManaged rijndael = new  RijndaelManaged();
		
		//共通鍵の設定
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		// A 256-bit block means ciphertext comes in 32-byte blocks, e.g. the 5-byte text "12345"
		// pads to 32 bytes and becomes 44 Base64 characters.
		rijndael.BlockSize = 256;
		
		//鍵の作成
		byte[] encryptedArray, toEncryptedArray;
		byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes( sKey );
		byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes( sIV );
		
		//暗号化オブジェクト
		ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes,ivBytes);
		// FlushFinalBlock below writes the PKCS7 padding into this stream, so ToArray must come
		// after it.
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream( msEncrypt, encryptor, CryptoStreamMode.Write);

		//利用するクラスの作成(暗号化する文字列をbyte配列にする)
		toEncryptedArray = System.Text.Encoding.UTF8.GetBytes( prm_text_to_encrypt );

		//ストリームに書き込む
		csEncrypt.Write( toEncryptedArray, 0, toEncryptedArray.Length);

		//ストリームを終了してデータを変換する
		csEncrypt.FlushFinalBlock();

		//ストリームの出力結果を配列に格納 
		encryptedArray = msEncrypt.ToArray();

		//暗号化したものを返すために文字列に変換
		return Convert.ToBase64String(encryptedArray);
	}
	
	/// <summary>
	/// 複合化
	/// </summary>
	/// <param name="prm_text_to_decrypt">複合化する文字列</param>
	/// <returns>複合化された文字列</returns>
	public static string Decrypt( string prm_text_to_decrypt )
	{
		//AESのインスタンスを作成
		RijndaelManaged rijndael = new RijndaelManaged();
		
		//共通鍵の設定
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		
		//鍵の作成
		byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes( sKey );
		byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes( sIV );

		//複号化クラス
		ICryptoTransform decryptor = rijndael.CreateDecryptor( keyBytes, ivBytes );
		
		//複号化する文字列からMemoryStreamのインスタンスを作成
		byte[] fromEncrypt = Convert.FromBase64String( prm_text_to_decrypt ); 
		// The buffer is sized to the ciphertext, which is always at least as long as the
		// plaintext, so the decrypted bytes fit.
		byte[] decryptedFromEncrypt = new byte[fromEncrypt.Length];
		MemoryStream msDecrypt = new MemoryStream(fromEncrypt);
		
		//CryptStreamのインスタンスを作成
		CryptoStream csDecrypt = new CryptoStream(msDecrypt,decryptor,CryptoStreamMode.Read);
		//文字列にするのじゃ無く、データ配列にする
		csDecrypt.Read(decryptedFromEncrypt,0,decryptedFromEncrypt.Length);
		// Unfilled buffer bytes stay zero and are trimmed here, e.g. 32 bytes holding "12345"
		// leave 27 zeros that TrimEnd removes.
		return System.Text.Encoding.UTF8.GetString( decryptedFromEncrypt ).TrimEnd( '\0' );
		
	}
}
