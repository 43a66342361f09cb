using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PririVan
{
  public class DataTransmission : MonoBehaviour
  {

    public bool transmission = false;

    public bool auto = false;

    string member_check_url = "None";


    public static bool ishash { get; private set; }

    /// <summary>
    /// Static and shared by every request, so a callback set for one request also fires for any
    /// other request that finishes.
    /// </summary>
    public static System.Action SuccessAction { get; set; }

    public static System.Action ErrAction { get; set; }

    public static void SetHash()
    {
      // Generated once per install; later calls keep the stored value.
      if (!PlayerPrefs.HasKey("hash"))
      {
        // Two 8-digit numbers are placed side by side, so the hash is always 16 digits.
        string hash = SecureRange(11111111, 99999999).ToString();
        hash += SecureRange(11111111, 99999999).ToString();
        PlayerPrefs.SetString("hash", hash);
      }
    }

    static int SecureRange(int min, int max)
    {
      byte[] bytes = new byte[4];
      using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
      {
        rng.GetBytes(bytes);
      }
      uint value = System.BitConverter.ToUInt32(bytes, 0);
      // The result lies in [min, max-1]. For example, 11111111 plus a remainder below 88888888
      // stays below 99999999.
      return min + (int)(value % (uint)(max - min));
    }

    public static IEnumerator IPostRequest(string url, bool ostype, params PostData[] postdata)
    {
      WWWForm adddata = new WWWForm();

      // Fallback used when SetHash has not run.
      adddata.AddField("hash", PlayerPrefs.GetString("hash", "sm000000000000"));

      if (ostype)
      {
        adddata.AddField("os", 1);
      }
      else
      {
        adddata.AddField("os", "android");
      }
      for (int i = 0; i < postdata.Length; i++)
      {
        // Only string and int values become fields; others are skipped, and a null value throws
        // here at GetType.
        var type = postdata[i].Value.GetType();
        if (type == typeof(string))
        {
          adddata.AddField(postdata[i].Key, postdata[i].Value.ToString());
        }
        else if (type == typeof(int))
        {
          adddata.AddField(postdata[i].Key, (int)postdata[i].Value);
        }

      }

      foreach (string key in adddata.headers.Keys)
      {
        Debug.Log("key--->" + key + "/value--->" + adddata.headers[key]);
      }

      string log = PublicMethod.StringBuild("DataTransmission-->IPostRequest：", url);
      Debug.Log(log);
      using (WWW www = new WWW(url, adddata))
      {
        // The outcome is reported only through the static callbacks; exceptions they throw are
        // caught and logged below.
        yield return www;
        try
        {
          if (www.isDone)
          {
            Debug.Log("www.text-------->" + www.text);
            if (!string.IsNullOrEmpty(www.error))
            {
              if (ErrAction != null)
              {
                ErrAction();
              }
              string err = PublicMethod.StringBuild("DataTransmission-->IPostRequest Warning!!!\n", www.error);
              Debug.LogWarning(err);
            }
            else
            {
              if (SuccessAction != null)
              {
                SuccessAction();
              }
            }
          }
        }
        catch (System.Exception e)
        {
          string err = PublicMethod.StringBuild("DataTransmission-->IPostRequest Err!!!\n", e);
          Debug.LogError(err);
        }
      }
    }

    public static IEnumerator IGetRequest(string url, bool ostype, params GetData[] getdata)
    {
      StringBuilder adddata = new StringBuilder();
      adddata.Append(url);
      // Each extra parameter comes from GetData.ToString and is appended as it is, with no URL
      // escaping.
      adddata.Append(string.Format("?hash={0}", PlayerPrefs.GetString("hash", "000000000000")));

      if (ostype)
      {
        adddata.Append(string.Format("&os={0}", 1));
      }
      else
      {
        adddata.Append(string.Format("&os={0}", "android"));
      }

      for (int i = 0; i < getdata.Length; i++)
      {
        adddata.Append(getdata[i].ToString());
      }

      string requesturl = adddata.ToString();

      string log = PublicMethod.StringBuild("DataTransmission-->IGetRequest：", requesturl);
      Debug.Log(log);
      using (WWW www = new WWW(requesturl))
      {
        yield return www;
        try
        {
          if (www.isDone)
          {
            if (!string.IsNullOrEmpty(www.error))
            {
              if (ErrAction != null)
              {
                ErrAction();
              }
              string err = PublicMethod.StringBuild("DataTransmission-->IGetRequest Warning!!!\n", www.error);
              Debug.LogWarning(err);
            }
            else
            {
              if (SuccessAction != null)
              {
                SuccessAction();
              }
            }
          }
        }
        catch (System.Exception e)
        {
          string err = PublicMethod.StringBuild("DataTransmission-->IGetRequest Err!!!\n", e);
          Debug.LogError(err);
        }
      }
    }

    //レベルをクリアしたものを送信します。
    public static IEnumerator LogToServer(bool ostype, params PostData[] postdata)
    {
      string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "clear_update.php");

      // Not an iterator itself: the URL is built at call time, and the returned enumerator must be
      // run with StartCoroutine.
      return IPostRequest(url, ostype, postdata);
    }

    IEnumerator Start()
    {
      // With auto set, DataCreate runs once when this component starts.
      if (auto)
      {
        yield return StartCoroutine("DataCreate");
      }
    }

    public static void PlayerDataTransmission()
    {
    }

    public static void PlayerDataTransmissionToForm()
    {
    }

    void _PlayerDataTransmission()
    {
      StartCoroutine("DataCreate");
    }

    void _PlayerDataTransmissionToForm()
    {
      StartCoroutine("DataCreateToFrom");
    }

    // データをとって作る
    public IEnumerator DataCreate()
    {
      //データを作る用の変数
      StringBuilder data = new StringBuilder();

      //サーバーに送る値をとる
      data.Append("myHash=");
      data.Append(PlayerPrefs.GetString("hash", "000000000000"));
      data.Append("&os=");
      data.Append("android");
      data.Append("&version=");
      data.Append("100");

      Debug.Log(data.ToString());

      //実際サーバーに送る値
      string newdata = data.ToString();

      // The indicator starts and stops even when transmission is false, in which case nothing is
      // sent.
      Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
      Handheld.StartActivityIndicator();
      //読み込み
      if (transmission)
      {
        Debug.Log(member_check_url);
        yield return (StartCoroutine(Transmission(newdata)));
      }

      Handheld.StopActivityIndicator();

      yield return null;
    }

    public IEnumerator DataCreateToFrom()
    {
      //データを作る用の変数
      WWWForm newform = new WWWForm();

      newform.AddField("myHash", PlayerPrefs.GetString("hash", "000000000000"), System.Text.Encoding.UTF8);
      newform.AddField("os", "android", System.Text.Encoding.UTF8);

      // 通信中のぐるぐる
      Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
      Handheld.StartActivityIndicator();
      //読み込み
      if (transmission)
      {
        Debug.Log(member_check_url);
        yield return StartCoroutine(Transmission(newform));
      }

      Handheld.StopActivityIndicator();

      yield return null;
    }

    IEnumerator Transmission(string arg_cryptdata)
    {
      Debug.Log("DataTransmission::Transmission");

      WWWForm form = new WWWForm();
      // The whole string is sent as a single form field named d.
      form.AddField("d", arg_cryptdata);

      using (WWW www = new WWW(member_check_url, form))
      {
        yield return www;

        // Unlike IPostRequest, these overloads only log the result and call neither callback.
        if (string.IsNullOrEmpty(www.error))
        {
          Debug.Log("成功 : " + www.text);
        }
        else
        {
          Debug.LogWarning("エラー : " + www.error);
        }

      }
    }

    IEnumerator Transmission(WWWForm form)
    {
      Debug.Log("DataTransmission::Transmission");
      using (WWW www = new WWW(member_check_url, form))
      {
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
          Debug.Log("成功 : " + www.text);
        }
        else
        {
          Debug.LogWarning("エラー : " + www.error);
        }

      }
    }
  }
}
