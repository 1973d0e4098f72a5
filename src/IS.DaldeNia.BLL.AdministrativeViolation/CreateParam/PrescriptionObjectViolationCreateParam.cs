/*
 * Create parameters for a prescription violation: an optional parent prescription id and a
 * non-nullable machinery type id.
 */
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.CreateParam
{
    public class PrescriptionObjectViolationCreateParam : Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface.CreateParam
    {
        public Nullable<long> AdministrativePrescription_Id { get; set; }
        public long TypeMachinery_Id { get; set; }
    }
}
