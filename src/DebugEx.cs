using UnityEngine;

/// <summary>
/// デバッグクラス、通常のデバッグでは使わないでUnityコンソールデバッグ用使用
/// </summary>
public static class DebugEx
{
  static bool isxml = false;
  static bool isad = false;

  static DebugEx()
  {
#if UNITY_EDITOR
		isxml = true;
		isad = true;
#endif
  }

  static bool IsEnable()
  {
    return Debug.isDebugBuild;
  }

  public static void XMLLog(object message)
  {
    if (isxml && IsEnable())
    {
      Debug.Log(message);
    }
  }

  public static void AdLog(object message)
  {
    if (isad && IsEnable())
    {
      Debug.Log(message);
    }
  }

  public static void XMLLogWarning(object message)
  {
    if (isxml && IsEnable())
    {
      Debug.LogWarning(message);
    }
  }

  public static void AdLogWarning(object message)
  {
    if (isad && IsEnable())
    {
      Debug.LogWarning(message);
    }
  }
}
