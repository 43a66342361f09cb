/*
 * Entry points for four objects. Each method forwards its own fixed tag to ExecutionEvent, so the
 * registered handler for that tag decides what happens.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class Bg01Method : BaseBgMethod
    {
        //===========================Room01==============================

        public void EnergyDrinkRoom01()
        {
            ExecutionEvent("自動販売機Room01");
        }

        public void DustBoxRoom01()
        {
            ExecutionEvent("ゴミ箱Room01");
        }

        public void SignboardRoom01()
        {
            ExecutionEvent("掲示板Room01");
        }

        public void BoxRoom01()
        {
            ExecutionEvent("箱Room01");
        }
        //===========================Room01==============================
    }
}
