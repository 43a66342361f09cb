/*
 * Forwards one fixed tag per method to ExecutionEvent. The wall shelf has separate tags for its
 * plain, Up and UpOpen variants.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg08Method : BaseBgMethod
    {
        //===========================Room08==============================
        public void BenchRoom08()
        {
            ExecutionEvent("ベンチRoom08");
        }
        
        public void WallShelfRoom08()
        {
            ExecutionEvent("壁収納Room08");
        }
        
        public void UpWallShelfRoom08()
        {
            ExecutionEvent("壁収納閉めRoom08");
        }
        
        public void UpWallShelfOpenRoom08()
        {
            ExecutionEvent("壁収納開けRoom08");
        }
        //===========================Room08==============================
    }
}
