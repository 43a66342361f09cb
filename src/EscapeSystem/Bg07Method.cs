/*
 * Forwards one fixed tag per method to ExecutionEvent. The drawer has plain, Up and UpOpen
 * variants with distinct tags.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg07Method : BaseBgMethod
    {
        //===========================Room07==============================
        public void CardboardRoom07()
        {
            ExecutionEvent("ダンボールRoom07");
        }
        
        public void WindowRoom07()
        {
            ExecutionEvent("窓Room07");
        }
        
        public void DrawerRoom07()
        {
            ExecutionEvent("通気口Room07");
        }
        
        public void UpDrawerRoom07()
        {
            ExecutionEvent("通気口閉めRoom07");
        }
        
        public void UpDrawerOpenRoom07()
        {
            ExecutionEvent("通気口開けRoom07");
        }
        //===========================Room07==============================
    }
}
