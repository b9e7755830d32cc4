/*
 * Pose enums for two characters, with explicit values: Normal is 0 in BroPose but 1 in ChuPose,
 * where Stand takes 0.
 */
namespace Reactions {
    public enum BroPose {
        Normal   = 0,
        TurnBack = 1,
        TurnFront = 2,
        Other    = 3,
        Left     = 4,
        Right    = 5,
    }

    public enum ChuPose {
        Stand    = 0,
        Normal   = 1,
        TurnBack = 2,
        TurnLeft = 3,
        TurnRight = 4,
        Other    = 5
    }
}
