/*
 * Forwards one fixed tag per method to ExecutionEvent, with separate tags for each desk's plain,
 * Up and UpOpen variants.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg04Method : BaseBgMethod
    {
        //===========================Room04==============================
        public void ScreenRoom04()
        {
            ExecutionEvent("スクリーンRoom04");
        }
        
        public void DeskLeftRoom04()
        {
            ExecutionEvent("机左Room04");
        }
        
        /// <summary>
        /// Each Up and UpOpen pair uses different tags, so the two states of a desk get separate
        /// handlers.
        /// </summary>
        public void UpDeskLeftRoom04()
        {
            ExecutionEvent("机左閉Room04");
        }
        
        public void UpDeskLeftOpenRoom04()
        {
            ExecutionEvent("机左開Room04");
        }
        
        public void DeskRightRoom04()
        {
            ExecutionEvent("机右Room04");
        }
        
        public void UpDeskRightRoom04()
        {
            ExecutionEvent("机右閉Room04");
        }
        
        public void UpDeskRightOpenRoom04()
        {
            ExecutionEvent("机右開Room04");
        }
        
        /// <summary>
        /// Only forwards a tag, and the handler does any actual move.
        /// </summary>
        public void Room03Move()
        {
            ExecutionEvent("Room03へ戻る");
        }
        //===========================Room04==============================
    }
}
