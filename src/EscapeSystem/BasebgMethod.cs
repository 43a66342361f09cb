/*
 * Base for components that map string tags to handlers. SetEvent registers a handler for a tag,
 * and ExecutionEvent runs it. CommonMethod finds the right component by searching each one's
 * serialized tag list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem
{
    public class BaseBgMethod : MonoBehaviour
    {
        protected BaseGameManager manager;
        
        /// <summary>
        /// Hidden serialized tag list. CommonMethod reads it through GetEventTags to decide which
        /// component owns a tag.
        /// </summary>
        [HideInInspector][SerializeField] List<Options> eventtags = new List<Options>();
        /// <summary>
        /// Runtime-only map, not serialized, so it stays empty until SetEvent fills it.
        /// </summary>
        protected Dictionary<string,MethodEvent> events = new Dictionary<string, MethodEvent>();

        [System.Serializable]
        public class Options
        {
            public string tag;
            public bool isdelete;

            public Options(string _tag)
            {
                tag = _tag;
            }
        }

        public List<Options> GetEventTags
        {
            get{return eventtags;}
        }

        public void Init(BaseGameManager _manager)
        {
            // Stores the manager for subclasses. CommonMethod.Init calls this on every component.
            manager = _manager;
        }

        public void SetEvent(string eventtag, MethodEvent methodevent)
        {
            // Registering an existing tag replaces its handler, so the last SetEvent for a tag
            // wins.
            if(!events.ContainsKey(eventtag))
            {
                events.Add(eventtag, methodevent);
            }
            else
            {
                events[eventtag] = methodevent;  
            }
        }
        
        public void ExecutionEvent(string eventtag)
        {
            if(events.ContainsKey(eventtag))
            {
                events[eventtag].Invoke();
            }
            else
            {
                // A tag with no handler only logs and invokes nothing.
                Debug.Log(eventtag + "------>イベントがないよ！！！");
            }
        }
    }
}
