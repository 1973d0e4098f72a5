/*
 * Supplies the create-item factory for AdministrativePrescription by overriding GetStrategy to
 * return the prescription strategy, built from state the base class keeps from its constructor
 * arguments.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class AdministrativePrescriptionItemStrategyFactory : GetItemForCreateStrategyFactory<AdministrativePrescription>
    {
        public AdministrativePrescriptionItemStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Platform.Core.Data.Inspector inspector, Platform.Core.Data.Inspectorate inspectorate) : base(uow, param, inspector, inspectorate)
        {
        }

        protected override IGetItemForCreateStrategy<AdministrativePrescription> GetStrategy()
        {
            // Unlike the admonishment factory, this strategy also receives the current inspector
            // and inspectorate held by the base class, alongside the unit of work and create
            // parameters.
            return new AdministrativePrescriptionItemStrategy(uow, currentInspector, currentInspectorate, param);
        }
    }
}
