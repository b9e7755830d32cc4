/*
 * Inch and millimeter factors that are reciprocals of each other, and a 0.02-second frame
 * duration, which is 50 frames per second.
 */
namespace Consts {
    public static class Other {
        public const float InchesToMillimeters   = 25.4f;
        public const float MillimetersToInches   = 0.03937008f;
        public const float DefaultFrameDuraion = 0.02f;
    }
}
