/*
 * Typed query parameters for prescription, admonishment and article lookups. None adds fields to
 * BaseQueryParam, and the example passes an empty PrescriptionQueryParam to GetAll.
 */
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation
{
    public class PrescriptionQueryParam : BaseQueryParam
    {
    }

    public class PrescriptionObjectViolationQueryParam : BaseQueryParam
    {
    }

    public class AdmonishmentQueryParam : BaseQueryParam
    {
    }

    public class AdmonishmentObjectViolation_QueryParam : BaseQueryParam
    {
    }

    public class ArticleViolationBaseQueryParam : BaseQueryParam
    {
    }
}
