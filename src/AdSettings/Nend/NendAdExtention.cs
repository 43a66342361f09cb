/*
 * ORs the integer values of a Gravity array into one bit mask; an empty array gives 0.
 */
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;

namespace AdSettings.Nend {
	public static class NendAdExtention {
		public static int GetBitGravity(this Gravity[] _this) {
			int gravity = 0;
			for(int i = 0; i < _this.Length; i++) {
				gravity |= (int)_this[i];
			}

			return gravity;
		}
	}
}
