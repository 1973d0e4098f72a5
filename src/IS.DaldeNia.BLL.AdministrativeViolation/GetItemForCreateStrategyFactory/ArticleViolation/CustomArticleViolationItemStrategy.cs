/*
 * Builds a new article for the add form. It takes the base default item and marks it as an active
 * custom article without a half fine, flagged as an attraction or a taxi article according to the
 * create parameters. Any other parameters throw.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.ArticleViolation
{
    /// <summary>
    /// Стратегия получения статьи нарушения в форме добавлении
    /// </summary>
    public class CustomArticleViolationItemStrategy : DefaultItemStrategy<ArticleViolations>
    {
        public CustomArticleViolationItemStrategy(UnitOfWorkBase uow, ICreateParam createParam)
            : base(uow, createParam)
        {
        }

        public override ArticleViolations Get()
        {
            ArticleViolations result = base.Get();
            if (createParam != null && createParam is ArticleViolationCreateParam)
            {
                // TypeForm must equal "create", ignoring case under the current culture. Anything
                // else, including null, throws.
                if (string.Equals(((ArticleViolationCreateParam)createParam).TypeForm, "create", StringComparison.CurrentCultureIgnoreCase))
                {
                    result.IsCustomerArticle = true;
                    result.AllowHalfFine = false;
                    result.IsActive = true;
                    
                    // The switch is case-sensitive, so only the exact strings IsAttraction and
                    // IsTaxi are accepted. A null or other ArticleType throws even though the
                    // custom flags were already set on the local result.
                    switch (((ArticleViolationCreateParam)createParam).ArticleType)
                    {
                        case "IsAttraction":
                            result.IsAttraction = true;
                            break;
                        case "IsTaxi":
                            result.IsTaxi = true;
                            break;
                        default:
                            throw new Exception("Тип типа статьи.");
                    }                    
                }
                else
                    throw new Exception("Тип формы не create.");
            }
            else
                throw new Exception("Тип параметров не ArticleViolationCreateParam.");
            return result;
        }
    }
}
