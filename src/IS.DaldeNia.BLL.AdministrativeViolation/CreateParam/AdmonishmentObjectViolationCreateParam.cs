/*
 * Create parameters for an admonishment violation: an optional parent admonishment id and a
 * non-nullable machinery type id.
 */
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.CreateParam
{
    public class AdmonishmentObjectViolationCreateParam : Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface.CreateParam
    {
        public Nullable<long> AdministrativeAdmonishment_Id { get; set; }
        public long TypeMachinery_Id { get; set; }
    }
}
