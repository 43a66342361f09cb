/*
 * Forwards one fixed tag per method to ExecutionEvent. The base class runs the registered handler
 * or logs a missing tag.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg02Method : BaseBgMethod
    {
        //===========================Room02==============================
        public void ShelfWallRoom02()
        {
            ExecutionEvent("棚壁Room02");
        }
        
        public void CaseRoom02()
        {
            ExecutionEvent("ケースRoom02");
        }
        
        public void ShelfHighRoom02()
        {
            ExecutionEvent("棚高Room02");
        }
        
        /// <summary>
        /// The Up and UpOpen variants send different tags, so each state of the high shelf can have
        /// its own handler.
        /// </summary>
        public void UpShelfHighRoom02()
        {
            ExecutionEvent("棚高閉Room02");
        }
        
        public void UpShelfHighOpenRoom02()
        {
            ExecutionEvent("棚高開Room02");
        }
        
        public void BenchRoom02()
        {
            ExecutionEvent("ベンチRoom02");
        }
        //===========================Room02==============================
    }
}
