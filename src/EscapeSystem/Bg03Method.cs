/*
 * Forwards one fixed tag per method to ExecutionEvent. This includes the two Move methods, whose
 * room change is done entirely by their registered handlers.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg03Method : BaseBgMethod
    {
        //===========================Room03==============================
        public void DeskRoom03()
        {
            ExecutionEvent("机Room03");
        }
        
        public void ShelfRoom03()
        {
            ExecutionEvent("キャビネットRoom03");
        }
        
        public void UpShelfRoom03()
        {
            ExecutionEvent("キャビネット閉Room03");
        }
        
        public void UpShelfOpenRoom03()
        {
            ExecutionEvent("キャビネット開Room03");
        }
        
        /// <summary>
        /// Only forwards a tag. Any scene change must come from the handler registered for it.
        /// </summary>
        public void Room04Move()
        {
            ExecutionEvent("Room04へ移動");
        }
        
        public void Room05Move()
        {
            ExecutionEvent("Room05へ移動");
        }
        
        public void LockRoom()
        {
            ExecutionEvent("ロック部屋");
        }
        //===========================Room03==============================
    }
}
