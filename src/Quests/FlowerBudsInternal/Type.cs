/*
 * Three kinds, with Pipe as zero and therefore the default, followed by Goat and Rock.
 */
namespace Quests.FlowerBudsInternal {
    public enum Type {
        Pipe,
        Goat,
        Rock
    }
}
