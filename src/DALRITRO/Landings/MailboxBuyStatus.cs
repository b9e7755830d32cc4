/*
 * Three purchase outcomes: Success is 0, and NotEnoughMoney and AlreadyBought follow as 1 and 2.
 */
namespace DALRITRO.Landings
{
    public enum MailboxBuyStatus
    {
        Success,
        NotEnoughMoney,
        AlreadyBought,
    }
}
