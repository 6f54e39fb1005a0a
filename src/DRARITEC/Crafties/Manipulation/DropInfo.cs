/*
 * Pair describing how a drag ended: the drop type and the surface hit, printing "null" when no
 * surface is set.
 */
using DRARITEC.Crafties.Manipulation.Surface;

namespace DRARITEC.Crafties.Manipulation {
    public struct DropInfo {
        public DropType Type;
        public SurfaceInfo SurfaceInfo;

        public override string ToString() {
            return "{DropType = " + Type + ", SurfaceInfo = " + (SurfaceInfo == null ? "null" : SurfaceInfo.ToString()) + "}";
        }
    }
}
