/*
 * Forwards one fixed tag per method to ExecutionEvent, including Room06Move, whose effect is left
 * to its registered handler.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg05Method : BaseBgMethod
    {
        //===========================Room05==============================
        public void PaperRoom5()
        {
            ExecutionEvent("張り紙Room05");
        }
        
        public void BoxRoom05()
        {
            ExecutionEvent("箱Room05");
        }
        
        public void ShelfRoom05()
        {
            ExecutionEvent("棚Room05");
        }
        
        public void Room06Move()
        {
            ExecutionEvent("Room06移動");
        }
        //===========================Room05==============================
    }
}
