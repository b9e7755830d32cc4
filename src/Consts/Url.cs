/*
 * Stores the studio web page address as one string constant.
 */
namespace Consts {
    public static class Url {
        public const string WebPage = "http://studio.example";
    }
}
