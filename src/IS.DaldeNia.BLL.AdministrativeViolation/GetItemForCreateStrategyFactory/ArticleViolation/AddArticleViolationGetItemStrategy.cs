/*
 * Creates ArticleViolations records through the shared add-item flow. Each new record then gets an
 * id drawn from the article-violations DAO and is marked as a customer article.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.ArticleViolation
{
    public class AddArticleViolationGetItemStrategy : AddItemStrategy<ArticleViolations>
    {
        public AddArticleViolationGetItemStrategy(IAbstractDAO<ArticleViolations> dao, UnitOfWorkBase uow) : base(dao, uow)
        {
        }

        protected override ArticleViolations CreateItem(ArticleViolations item)
        {
            var created = base.CreateItem(item);

            // The id source exists only on IArticleViolationsDAO, so any other DAO type stops
            // creation with an exception, even though the base item has already been built.
            if (dao is IArticleViolationsDAO)
            {
                created.Id = ((IArticleViolationsDAO)dao).GetNewId();
            }
            else
            {
                throw new Exception("Класс CRUD не является IArticleViolationsDAO.");
            }

            created.IsCustomerArticle = true;

            return created;
        }
    }
}
