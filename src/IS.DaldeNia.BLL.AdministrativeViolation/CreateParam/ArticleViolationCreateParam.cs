/*
 * Create parameters for an article: the form type and article type that
 * CustomArticleViolationItemStrategy checks.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation.CreateParam
{
    public class ArticleViolationCreateParam : Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface.CreateParam{
        public string TypeForm { get; set; }
        public string ArticleType { get; set; }
    }
}
