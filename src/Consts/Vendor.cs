namespace Consts {
    public static class Vendor {
        public static class Steam {
            /// <summary>
            /// Both Steam ids are 0 here, and AppId follows FullAppId, so builds use the full-game
            /// id.
            /// </summary>
            public const uint FullAppId    = 0; // placeholder: full game app id
            public const uint DemoAppId    = 0; // placeholder: demo app id
            public const uint AppId       = FullAppId;
        }
    }
}
