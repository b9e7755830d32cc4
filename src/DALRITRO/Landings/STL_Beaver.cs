/*
 * Lets the banjo animation's kick event switch a free or playing band to a new random song through
 * its manager; a sleeping or absent band ignores the event.
 */
namespace DALRITRO.Landings
{
    public class STL_Beaver : STL_BanjoBandMember
    {
        /// <summary>
        /// Animation event. (Banjo)
        /// </summary>
        public void OnKickEvent()
        {
            switch(_owner.state)
            {
                case STL_BanjoBandState.Free:
                case STL_BanjoBandState.Song:
                {
                    _owner.SetState(STL_BanjoBandState.Song);
                    break;
                }
            }
        }
    }
}
