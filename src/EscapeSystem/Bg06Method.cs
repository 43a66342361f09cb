/*
 * Forwards one fixed tag per method to ExecutionEvent. The desk and drawer each have plain, Up and
 * UpOpen variants.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg06Method : BaseBgMethod
    {
        //===========================Room06==============================
        public void DeskRoom06()
        {
            ExecutionEvent("机Room06");
        }
        
        /// <summary>
        /// Up and UpOpen variants send different tags, so the two states can have separate
        /// handlers.
        /// </summary>
        public void UpDeskRoom06()
        {
            ExecutionEvent("机閉めRoom06");
        }
        
        public void UpDeskOpenRoom06()
        {
            ExecutionEvent("机開けRoom06");
        }
        
        public void DrawerRoom06()
        {
            ExecutionEvent("通気口Room06");
        }
        
        public void UpDrawerRoom06()
        {
            ExecutionEvent("通気口閉めRoom06");
        }
        
        public void UpDrawerOpenRoom06()
        {
            ExecutionEvent("通気口開けRoom06");
        }
        
        public void Room7Move()
        {
            ExecutionEvent("Room7移動");
        }
        //===========================Room06==============================
    }
}
