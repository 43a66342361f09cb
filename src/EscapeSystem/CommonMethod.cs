/*
 * Routes tags to the BaseBgMethod components on the same GameObject. Init registers each component
 * under its type name. SetEvent and ExecutionEvent then look up which component lists the tag and
 * pass the call on. Init must run first; before that every lookup fails and only logs. EditorInit
 * separately rebuilds an inspector list of the same components.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem
{
    /// <summary>
    /// Pairs a tag with its handler, so SetEvent and ExecutionEvent can take one value or a whole
    /// list.
    /// </summary>
    public struct Option
    {
        public string eventtag;
        public MethodEvent methodevent;

        public Option(string tag, MethodEvent m_event)
        {
            eventtag = tag;
            methodevent = m_event;
        }
    }

    public class CommonMethod : MonoBehaviour
    {
        [HideInInspector][SerializeField] public List<EditorOption> editoroptions = new List<EditorOption>();

        /// <summary>
        /// Keys are type names without the "EscapeSystem." prefix, so "EscapeSystem.Bg01Method" is
        /// stored as "Bg01Method".
        /// </summary>
        Dictionary<string,BaseBgMethod> commonmethods = new Dictionary<string, BaseBgMethod>();

        [System.Serializable]
        public class EditorOption
        {
            public BaseBgMethod basebgmethod;

            public string ClassName{get;private set;}
            
            public EditorOption(BaseBgMethod _basebgmethod)
            {
                basebgmethod = _basebgmethod;
                ClassName = basebgmethod.GetType().ToString().Replace("EscapeSystem.",string.Empty);
            }
        }

        public void EditorInit()
        {
            // Rebuilds the editor list from scratch from the components currently on this
            // GameObject.
            editoroptions.Clear();
            var bgcommon_list = transform.GetComponents<BaseBgMethod>().ToList();
            
            bgcommon_list.ForEach(ibgcommon =>
            {
                var option = new EditorOption(ibgcommon);

                if(!editoroptions.Contains(option))
                {
                    editoroptions.Add(option);
                }
            });
        }

        public void Init(BaseGameManager manager)
        {
            var bgcommon_list = transform.GetComponents<BaseBgMethod>().ToList();

            bgcommon_list.ForEach(ibgcommon =>
            {
                ibgcommon.Init(manager);

                string name = ibgcommon.GetType().ToString().Replace("EscapeSystem.",string.Empty);

                // A second component of the same type is still initialized but is left out of the
                // map, so its tags are never found.
                if(!commonmethods.ContainsKey(name))
                {
                    commonmethods.Add(name, ibgcommon);
                }
            });
        }

        public void SetEvent(string eventtag, MethodEvent methodevent)
        {
            var bg_method = GetBgMethod(eventtag);
            // A tag that no component lists gets no handler and produces only a log line.
            if(bg_method != null)
            {
                bg_method.SetEvent(eventtag,methodevent);
            }
            else
            {
                Debug.Log("[" + eventtag + "]が定義されてるクラスがないよ！！");
            }
        }

        public void SetEvent(Option option)
        {
            SetEvent(option.eventtag,option.methodevent);
        }

        public void SetEvent(List<Option> options)
        {
            for(int i = 0,max = options.Count; i < max; i++)
            {
                SetEvent(options[i].eventtag, options[i].methodevent);
            }
        }

        public void ExecutionEvent(string eventtag)
        {
            var bg_method = GetBgMethod(eventtag);
            if(bg_method != null)
            {
                bg_method.ExecutionEvent(eventtag);
            }
            else
            {
                Debug.Log("[" + eventtag + "]が定義されてるクラスがないよ！！");
            }
        }

        public void ExecutionEvent(Option option)
        {
            ExecutionEvent(option.eventtag);
        }

        BaseBgMethod GetBgMethod(string eventtag)
        {
            // Linear scan that returns the first registered component whose tag list contains the
            // tag. When several list it, the winner depends on dictionary enumeration order. Null
            // means no component lists the tag or Init has not run.
            foreach(string _key in commonmethods.Keys)
            {
                var eventoption = commonmethods[_key].GetEventTags.Where(option=>option.tag == eventtag).FirstOrDefault();
                if(eventoption != null)
                {
                    return commonmethods[_key];
                }
            }
            return null;
        }
    }
}
