/*
 * Uses BaseTornado's lifecycle without adding or changing any members.
 */
namespace Weather
{
    public class LandingTornado : BaseTornado
    {
    }
}
