/*
 * The default pet name is the NONE member of PetName.
 */
namespace Consts {
    public static class Pet {
        public const PetName DefaultPetName = PetName.NONE;
    }
}
