/*
 * Default landing, shop and race scenes, each given as a SceneName member.
 */
namespace Consts {
    public static class Scene {
        public const SceneName DefaultLanding    = SceneName.NFL;
        public const SceneName DefaultShop       = SceneName.NFS;
        public const SceneName DefaultRace       = SceneName.NFR;
    }
}
