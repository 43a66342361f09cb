/*
 * Starts GrowthPush push notifications on Awake, using the android entry of the serialized account
 * settings, then records a Launch event, sets device tags and clears the badge.
 */
using UnityEngine;

/// <summary>
/// Pushサービスを行います
/// </summary>
public class GPush : MonoBehaviour
{
  [System.Serializable]
  public class Param
  {
    public string applicationId = string.Empty;
    public string secret = string.Empty;
    public string senderId = "YOUR_SENDER_ID";

  }
  [System.Serializable]
  public class Account
  {
    public Param android;
    public Param ios;
  }

  [SerializeField]
  Account account;

  int applicationId;

  string secret = string.Empty;

  string senderId = "YOUR_SENDER_ID";

  //デバックするかどうか
  public bool debug = true;

  //Pushの状態
  public GrowthPush.Environment environment = GrowthPush.Environment.Development;

  void Awake()
  {
    // Only the android parameters are read.
    Param param = account.android;

    int.TryParse(param.applicationId, out applicationId);
    secret = param.secret;
    senderId = param.senderId;
    // Replaces whatever environment the inspector set.
    environment = GrowthPush.Environment.Production;

    // An applicationId that is empty or not a number parses to 0, and initialization is skipped.
    if (applicationId == 0)
    {
      Debug.LogError("Pushのパラメータが不明です！修正して下さい！");
      return;
    }

    GrowthPush.Initialize(applicationId, secret, environment, debug, senderId);
    GrowthPush.TrackEvent("Launch");
    GrowthPush.SetDeviceTags();
    GrowthPush.ClearBadge();
  }
}
