/*
 * Adds no members to AutoSubscribeNotificationReceiver.
 */
namespace MasterMenuInternal
{
    public class MasterMenuNotificationReceiver : AutoSubscribeNotificationReceiver
    {

    }
}
