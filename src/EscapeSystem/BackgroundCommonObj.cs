/*
 * Every public method forwards one fixed tag to ExecutionEvent. Whatever handler SetEvent
 * registered for that tag runs, and an unregistered tag only writes a log line.
 */
using UnityEngine;

namespace EscapeSystem
{
    public class BgCommonObjMethod : BaseBgMethod
    {
        public void CommonObj()
        {
            ExecutionEvent("共通オブジェクト");
        }
    }

    public class BgUnderGrandCorridorMethod : BaseBgMethod
    {
        /// <summary>
        /// The left, center and right fences each use their own tag, so each can have a different
        /// handler.
        /// </summary>
        public void FenceCorridorLeft()
        {
            ExecutionEvent("柵左(地下廊下)");
        }

        public void FenceCorridorCenter()
        {
            ExecutionEvent("柵中(地下廊下)");
        }

        public void FenceCorridorRight()
        {
            ExecutionEvent("柵右(地下廊下)");
        }

        /// <summary>
        /// Like every method here, this holds no logic of its own. Behavior is entirely what the
        /// registered handler does.
        /// </summary>
        public void CorridorTenKey()
        {
            ExecutionEvent("テンキー(地下廊下)");
        }

        public void CorridorCarpet()
        {
            ExecutionEvent("絨毯(地下廊下)");
        }
    }

    public class BgWashRoomMethod : BaseBgMethod
    {
        /// <summary>
        /// Each method in this class sends a distinct tag, one handler per object.
        /// </summary>
        public void WashRoomPipe()
        {
            ExecutionEvent("パイプ(洗面所)");
        }
        
        public void WashRoomDrainOutletLeft()
        {
            ExecutionEvent("排水口(洗面所左)");
        }
        
        public void WashRoomDrainOutletRight()
        {
            ExecutionEvent("排水口(洗面所右)");
        }
        
        public void WashRoomWater()
        {
            ExecutionEvent("水道(洗面所)");
        }
        
        public void Toilet()
        {
            ExecutionEvent("トイレ");
        }
        
        public void Shower()
        {
            ExecutionEvent("シャワー");
        }
    }
}
