/*
 * Abstract subclass of BaseRacePet that adds no members; subclasses implement its hooks.
 */
namespace Race {
    public abstract class BaseBagRacePet : BaseRacePet {
    }
}
