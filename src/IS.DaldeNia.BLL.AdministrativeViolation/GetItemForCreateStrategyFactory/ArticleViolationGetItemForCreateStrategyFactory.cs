/*
 * Supplies the create-item factory for ArticleViolations by overriding GetStrategy to return
 * CustomArticleViolationItemStrategy, built from the unit of work and create parameters.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.ArticleViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class ArticleViolationGetItemForCreateStrategyFactory : GetItemForCreateStrategyFactory<ArticleViolations>
    {
        public ArticleViolationGetItemForCreateStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Platform.Core.Data.Inspector inspector, Platform.Core.Data.Inspectorate inspectorate) : base(uow, param, inspector, inspectorate)
        {
        }

        protected override IGetItemForCreateStrategy<ArticleViolations> GetStrategy()
        {
            // The inspector and inspectorate given to the constructor are not forwarded here; this
            // strategy receives only the unit of work and the parameters.
            return new CustomArticleViolationItemStrategy(uow, param);
        }
    }
}
