/*
 * Keeps typed preference values in an in-memory Hashtable and mirrors them to Unity PlayerPrefs as
 * strings. The static constructor rebuilds the table from an index entry named KeysInfo. That
 * index is a comma-separated list of escaped keys, each ending in a two-character type tag, and
 * each value is read back with the matching parser. Setters and defaulting getters change only the
 * table and raise a dirty flag. Nothing reaches disk until Flush writes every entry, rebuilds the
 * index and saves. DeleteKey and DeleteAll act on the table and PlayerPrefs at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class MyPlayerPrefs
{
    /// <summary>
    /// Holds each value under its key as a boxed int, float, bool, string or whatever type SetValue
    /// received; the typed getters unbox it, so the stored type decides which getter works.
    /// </summary>
    static Hashtable playerPrefsHashtable;
    /// <summary>
    /// Raised by every write to the table; Flush rewrites the values and KeysInfo only while this
    /// is true.
    /// </summary>
    static bool hashTableChanged = false;

    static MyPlayerPrefs ()
    {
        playerPrefsHashtable = new Hashtable ();
        hashTableChanged = false;

        // The tags must be set before the parsing below, since each index entry's type is found by
        // comparing its last two characters with them.
        Integer = "_i";
        Float = "_f";
        Boolean = "_b";
        String = "_s";

        // With no index saved yet the string is empty and the table starts empty.
        string keysInfo = PlayerPrefs.GetString ("KeysInfo", string.Empty);

        if (keysInfo != string.Empty) {
            string[] result = keysInfo.Split (',');
            foreach (string x in result) {
                // Each entry needs at least two characters: the last two are the type tag and the
                // rest is the escaped key. For example "a%2Cb_i" gives tag "_i" and key "a,b",
                // undoing the escaping done in Flush.
                string endStr = x.Substring (x.Length - 2);
                string key = Uri.UnescapeDataString (x.Substring (0, x.Length - 2));

                if (endStr == Integer) {
                    // Values are stored as text, so the int and float cases parse them back with
                    // Convert; the fallback texts cover a key listed in the index but missing from
                    // PlayerPrefs.
                    var value = PlayerPrefs.GetString (key, "0");
                    playerPrefsHashtable.Add (key, System.Convert.ToInt32(value));
                } else if (endStr == Float) {
                    var value = PlayerPrefs.GetString (key, "0.0");
                    playerPrefsHashtable.Add (key, System.Convert.ToSingle(value));
                } else if (endStr == Boolean) {
                    var value = PlayerPrefs.GetString (key, "False");
                    // bool.ToString writes "True" or "False", so any other text reads back as
                    // false.
                    if (value == "True")
                        playerPrefsHashtable.Add (key, true);
                    else
                        playerPrefsHashtable.Add (key, false);
                } else if (endStr == String) {
                    var value = PlayerPrefs.GetString (key, string.Empty);
                    playerPrefsHashtable.Add (key, value);
                }
            }
        }
    }

    public static bool HasKey (string key)
    {
        return playerPrefsHashtable.ContainsKey (key);
    }

    /// <summary>
    /// Adds or overwrites the key in the table only; PlayerPrefs is untouched until Flush.
    /// </summary>
    public static void SetString (string key, string value)
    {
        if (!playerPrefsHashtable.ContainsKey (key))
            playerPrefsHashtable.Add (key, value);
        else
            playerPrefsHashtable [key] = value;

        hashTableChanged = true;
    }

    public static void SetInt (string key, int value)
    {
        if (!playerPrefsHashtable.ContainsKey (key))
            playerPrefsHashtable.Add (key, value);
        else
            playerPrefsHashtable [key] = value;

        hashTableChanged = true;
    }

    public static void SetFloat (string key, float value)
    {
        if (!playerPrefsHashtable.ContainsKey (key))   
            playerPrefsHashtable.Add (key, value);
        else
            playerPrefsHashtable [key] = value;

        hashTableChanged = true;
    }

    public static void SetBoolean (string key, bool value)
    {
        if (!playerPrefsHashtable.ContainsKey (key))       
            playerPrefsHashtable.Add (key, value);
        else
            playerPrefsHashtable [key] = value;

        hashTableChanged = true;
    }

    /// <summary>
    /// Works for any stored type because it calls ToString, so an int 5 comes back as "5"; a
    /// missing key gives null without being added.
    /// </summary>
    public static string GetString (string key)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return playerPrefsHashtable [key].ToString ();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A missing key is not just answered with the default: the default is stored and marked dirty,
    /// so the next Flush persists it. The one-argument overloads leave the table unchanged.
    /// </summary>
    public static string GetString (string key, string defaultValue)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return playerPrefsHashtable [key].ToString ();
        }
        else
        {
            playerPrefsHashtable.Add (key, defaultValue);
            hashTableChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// The cast unboxes, so the stored object must be an int; a float or string under this key
    /// throws InvalidCastException.
    /// </summary>
    public static int GetInt (string key)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (int)playerPrefsHashtable [key];
        }
        else
        {
            return 0;
        }
    }

    public static int GetInt (string key, int defaultValue)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (int)playerPrefsHashtable [key];
        }
        else
        {
            playerPrefsHashtable.Add (key, defaultValue);
            hashTableChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// As with GetInt, the stored object must be a float, so a stored int such as 3 throws on
    /// unboxing; a missing key gives 0 without being stored.
    /// </summary>
    public static float GetFloat (string key)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (float)playerPrefsHashtable [key];
        }
        else
        {
            return 0f;
        }
    }

    public static float GetFloat (string key, float defaultValue)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (float)playerPrefsHashtable [key];
        }
        else
        {
            playerPrefsHashtable.Add (key, defaultValue);
            hashTableChanged = true;
            return defaultValue;
        }
    }

    public static bool GetBoolean (string key)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (bool)playerPrefsHashtable [key];
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolean (string key, bool defaultValue)
    {
        if (playerPrefsHashtable.ContainsKey (key))
        {
            return (bool)playerPrefsHashtable [key];
        }
        else
        {
            playerPrefsHashtable.Add (key, defaultValue);
            hashTableChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// Type tags appended to each key in KeysInfo, assigned in the static constructor.
    /// </summary>
    static string Integer;
    static string Float;
    static string Boolean;
    static string String;

    /// <summary>
    /// Stores the value boxed as given. Flush saves int, float and bool under their own tags and
    /// everything else through ToString under the string tag.
    /// </summary>
    public static void SetValue<Type> (string arg_key, Type arg_value)
    {
        if (!playerPrefsHashtable.ContainsKey (arg_key)) {
            playerPrefsHashtable.Add (arg_key, arg_value);
        }else {
            playerPrefsHashtable [arg_key] = arg_value;
        }
        hashTableChanged = true;  
    }

    /// <summary>
    /// A stored object that is already a Type is returned directly; otherwise Convert.ChangeType
    /// converts it. For example a long 5 saved with SetValue reloads after restart as the string
    /// "5" under the string tag, and GetValue&lt;long&gt; turns it back into 5. A missing key
    /// stores and returns the default.
    /// </summary>
    public static Type GetValue<Type> (string arg_key, Type arg_default_value)
    { 
        if (playerPrefsHashtable.ContainsKey (arg_key)) {
            return playerPrefsHashtable [arg_key] is Type value ? value : (Type)System.Convert.ChangeType (playerPrefsHashtable [arg_key], typeof(Type));
        } else {
            playerPrefsHashtable.Add (arg_key, arg_default_value);
            hashTableChanged = true;
            return arg_default_value;
        }
    }

    /// <summary>
    /// Same lookup, but a missing key returns default(Type) and is not stored.
    /// </summary>
    public static Type GetValue<Type> (string arg_key)
    { 
        if (playerPrefsHashtable.ContainsKey (arg_key)) {
            return playerPrefsHashtable [arg_key] is Type value ? value : (Type)System.Convert.ChangeType (playerPrefsHashtable [arg_key], typeof(Type));
        } else {
            return default(Type);
        }
    }

    /// <summary>
    /// Removes the key from PlayerPrefs at once and marks the table dirty so the next Flush writes
    /// a KeysInfo without it.
    /// </summary>
    public static void DeleteKey (string key)
    {
        playerPrefsHashtable.Remove (key);
        PlayerPrefs.DeleteKey (key);
        hashTableChanged = true;
    }

    /// <summary>
    /// Empties the table and all of PlayerPrefs, including KeysInfo, immediately.
    /// </summary>
    public static void DeleteAll ()
    {
        Debug.LogWarning ("PlayerPrefs::DeleteAll()");
        playerPrefsHashtable.Clear ();
        PlayerPrefs.DeleteAll ();
    }

    public static void Flush ()
    {
        if (hashTableChanged) {
            string keyNameStr = string.Empty;

            // Every entry is rewritten, not only changed ones, and KeysInfo is rebuilt from
            // scratch so it lists exactly the current keys.
            foreach (var key in playerPrefsHashtable.Keys) {
                string endStr = string.Empty;

                // A null value is saved as an empty string under the string tag.
                var val = playerPrefsHashtable [key] ?? string.Empty;
                if (val.GetType () == typeof(int)) {
                    PlayerPrefs.SetString (key.ToString (), val.ToString ());
                    endStr = Integer;
                } else if (val.GetType () == typeof(float)) {                    
                    PlayerPrefs.SetString (key.ToString (), val.ToString ());
                    endStr = Float;
                } else if (val.GetType () == typeof(bool)) {
                    PlayerPrefs.SetString (key.ToString (), val.ToString ());
                    endStr = Boolean;
                } else {
                    PlayerPrefs.SetString (key.ToString (), val.ToString ());
                    endStr = String;
                }
                // Percent is escaped first so a literal "%2C" in a key becomes "%252C" and is not
                // read as a comma when the constructor unescapes; the comma is escaped because it
                // separates index entries.
                string keyName = key.ToString ().Replace ("%", "%25").Replace (",", "%2C");
                if (keyNameStr == string.Empty)
                    keyNameStr += keyName + endStr;
                else
                    keyNameStr += "," + keyName + endStr;
            }
            PlayerPrefs.SetString ("KeysInfo", keyNameStr);
        }
        // Save runs even when nothing changed, committing PlayerPrefs deletions made by DeleteKey
        // or DeleteAll.
        PlayerPrefs.Save ();
    }

    public static void ShowTable ()
    {
    
        // Logs each key with its value's ToString, in the table's hash order.
        foreach (var key in playerPrefsHashtable.Keys) {
            Debug.Log (key + " -> " + playerPrefsHashtable [key]);
        }
    }
}
