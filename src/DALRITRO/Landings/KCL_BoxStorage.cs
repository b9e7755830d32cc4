/*
 * Session data for the box: its saved local x, laying pose and recycled flag.
 */
namespace DALRITRO.Landings
{
    public class KCL_BoxStorage
    {
        public float x;
        public bool isUpsideDown;
        public bool isRecycled;
    }
}
