/*
 * Supplies the create-item factory for AdmonishmentObjectViolation by overriding GetStrategy to
 * return the strategy that checks the parent admonishment id and the machinery type.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class AdmonishmentObjectViolationItemStrategyFactory : GetItemForCreateStrategyFactory<AdmonishmentObjectViolation>
    {
        public AdmonishmentObjectViolationItemStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Platform.Core.Data.Inspector inspector, Platform.Core.Data.Inspectorate inspectorate) : base(uow, param, inspector, inspectorate)
        {
        }

        protected override IGetItemForCreateStrategy<AdmonishmentObjectViolation> GetStrategy()
        {
            // Only the unit of work and create parameters are passed on, and those parameters must
            // be an AdmonishmentObjectViolationCreateParam or the strategy's Get throws.
            return new AdmonishmentObjectViolationItemStrategy(uow, param);
        }
    }
}
