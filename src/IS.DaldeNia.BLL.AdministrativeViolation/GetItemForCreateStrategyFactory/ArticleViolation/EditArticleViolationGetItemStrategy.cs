/*
 * Builds the article for the edit form from the base edit item and copies the submitted
 * attraction, custom and taxi flags onto it.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.ArticleViolation
{
    /// <summary>
    /// Стратегия для получения статьи нарушения в форме редактирования.
    /// </summary>
    public class EditArticleViolationGetItemStrategy : EditItemStrategy<ArticleViolations>
    {
        public EditArticleViolationGetItemStrategy(IAbstractDAO<ArticleViolations> dao, UnitOfWorkBase uow) : base(dao, uow)
        {
        }

        /// <summary>
        /// Дополняет объект извне
        /// </summary>
        protected override ArticleViolations CreateItem(ArticleViolations item)
        {
            var result = base.CreateItem(item);

            // устанавливаем свойства статьи
            result.IsAttraction = item.IsAttraction;
            result.IsCustomerArticle = item.IsCustomerArticle;
            result.IsTaxi = item.IsTaxi;

            // Number, person type, fine and order number are copied only for non-custom articles,
            // judged by the submitted IsCustomerArticle flag. For custom articles these fields
            // keep the values returned by base.CreateItem.
            if (!item.IsCustomerArticle)
            {
                result.Number = item.Number;
                result.TypePerson_Id = item.TypePerson_Id;
                result.Fine = item.Fine;
                result.OrderNumber = item.OrderNumber;
            }

            return result;
        }
    }
}
