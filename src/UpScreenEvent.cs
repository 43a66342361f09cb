/*
 * Gathers the UIEventTrigger components below this object into a dictionary keyed by object name
 * with spaces removed, so other code can fetch a trigger by name. Init must run before
 * EventTrigger, CacheGameObject or CacheTransform are used. It walks five levels of descendants,
 * each level sorted by name.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 登場人物のフキダシを管理する
/// </summary>
[RequireComponent( typeof( UIEventTrigger ) )]
[AddComponentMenu("EscapeSystem/UpScreenEvent")]
public class UpScreenEvent : MonoBehaviour {

    Dictionary<string, UIEventTrigger> eventtrigger = new Dictionary<string, UIEventTrigger>();
    public Dictionary<string, UIEventTrigger> EventTrigger {
        get {
            return eventtrigger;
        }
    }

    public GameObject CacheGameObject {
        get;
        private set;
    }

    public Transform CacheTransform {
        get;
        private set;
    }

    public void Init() {
        CacheGameObject = gameObject;
        CacheTransform = transform;

        // Only descendants are visited: a UIEventTrigger on this object itself is not added, and
        // anything deeper than five levels is missed.
        foreach( Transform child in CacheTransform.Cast<Transform>().OrderBy( t => t.name ) ) {
            AddList( child );
            foreach( Transform child1 in child.Cast<Transform>().OrderBy( t => t.name ) ) {
                AddList( child1 );

                foreach( Transform child2 in child1.Cast<Transform>().OrderBy( t => t.name ) ) {
                    AddList( child2 );

                    foreach( Transform child3 in child2.Cast<Transform>().OrderBy( t => t.name ) ) {  // UI
                        AddList( child3 );

                        foreach( Transform child4 in child3.Cast<Transform>().OrderBy( t => t.name ) ) {    // Follower
                            AddList( child4 );
                        }
                    }
                }
            }
        }
    }

    void AddList( Transform obj ) {
        UIEventTrigger item = obj.GetComponent<UIEventTrigger>();
        if( item != null ) {
            // Spaces are removed, so "Button A" is stored as "ButtonA". When two objects reduce to
            // the same key, the first one in the walk keeps it; the dictionary is never cleared,
            // so repeated Init calls only add new keys.
            string key = obj.name.Replace( " ", string.Empty );
            if( !eventtrigger.ContainsKey( key ) ) {
                eventtrigger.Add( key, item );
            }
        }
    }
}
