/*
 * Four content types, with Undefined at 0, so an unset value reads as undefined.
 */
namespace TravelBook
{
    public enum ContentType
    {
        Undefined,
        Prehistory,
        Postcard,
        Photo,
    }
}
