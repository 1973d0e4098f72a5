/*
 * Fixed identifiers for person types, the physical person group and one platform operation type,
 * plus TypeMachineryEnum, whose values 1, 2 and 3 name car, equipment and attraction.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    public static class PersonTypeConsts
    {
        public const long PhysicalPerson = 1;
        public const long JuridicalPerson = 2;
        public const long IP = 3;
        public const long OfficialPerson = 4;
    }

    public static class PersonGroupConsts
    {
        public const long PhysicalPerson = 1;
    }

    public static class PlatformOperationTypeConsts
    {
        public const long AdministrativeAdmonishment = 38;
    }
}

namespace IS.DaldeNia.Core.Data.Enums
{
    public enum TypeMachineryEnum
    {
        Car = 1,
        Equipment = 2,
        Attraction = 3
    }
}
