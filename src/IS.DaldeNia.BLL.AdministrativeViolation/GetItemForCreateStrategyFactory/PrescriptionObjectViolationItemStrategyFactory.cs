/*
 * Supplies the create-item factory for PrescriptionObjectViolation by overriding GetStrategy to
 * return the strategy that loads the parent prescription and checks the machinery type.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class PrescriptionObjectViolationItemStrategyFactory : GetItemForCreateStrategyFactory<PrescriptionObjectViolation>
    {
        public PrescriptionObjectViolationItemStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Platform.Core.Data.Inspector inspector, Platform.Core.Data.Inspectorate inspectorate) : base(uow, param, inspector, inspectorate)
        {
        }

        protected override IGetItemForCreateStrategy<PrescriptionObjectViolation> GetStrategy()
        {
            // Only the unit of work and create parameters are passed on, and the parameters must
            // be a PrescriptionObjectViolationCreateParam or Get throws.
            return new PrescriptionObjectViolationItemStrategy(uow, param);
        }
    }
}
