/*
 * Create parameters for administrative prescriptions: the operation create parameters plus a
 * person type id, which reads 0 when unset.
 */
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;

namespace IS.DaldeNia.BLL.AdministrativeViolation.CreateParam
{
    /// <summary>
    /// Створення Адм. предписаний
    /// </summary>
    public class AdministrativePrescriptionCreateParam : OperationCreateParam
    {
        public long TypePerson_Id { get; set; }
    }
}
