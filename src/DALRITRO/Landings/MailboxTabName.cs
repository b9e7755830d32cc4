/*
 * Four mailbox tabs: Main is 0, Postcard 1, Friend 2 and Letter 3.
 */
namespace DALRITRO.Landings
{
    public enum MailboxTabName
    {
        Main,
        Postcard,
        Friend,
        Letter,
    }
}
