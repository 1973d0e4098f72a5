/*
 * Reference entities built on Entity: an article of violation with its fine and flags, a person
 * type, a person, and small named lists and templates, some keyed to an inspectorate or an
 * article. They carry data only; the DAL classes read and store them.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Статья нарушения
    /// </summary>
    public class ArticleViolations : Entity
    {
        public string Number { get; set; }
        public string PersonTypeArticleViolationsNumber { get; set; }
        public long? TypePerson_Id { get; set; }
        /// <summary>
        /// Fine and AllowHalfFine feed the half-fine report in AdministrativeViolationViewDAO,
        /// which keeps only articles with AllowHalfFine true and halves Fine; a null Fine gives a
        /// null half.
        /// </summary>
        public decimal? Fine { get; set; }
        public int? OrderNumber { get; set; }
        public bool AllowHalfFine { get; set; }
        public bool IsActive { get; set; }
        public bool IsCustomerArticle { get; set; }
        public bool IsAttraction { get; set; }
        public bool IsTaxi { get; set; }
    }

    public class TypePerson : Entity
    {
    }

    /// <summary>
    /// Лицо
    /// </summary>
    public class PersonView : Entity
    {
        public long? PersonGroup_Id { get; set; }
    }

    public class Consider : Entity
    {
        public string Name { get; set; }
        public long? Inspectorate_Id { get; set; }
    }

    public class Explanation : Entity
    {
        public string Name { get; set; }
        public long? Inspectorate_Id { get; set; }
    }

    public class EstablishedTemplate : Entity
    {
        /// <summary>
        /// Both template kinds point at their article by reference, not by id.
        /// </summary>
        public ArticleViolations ArticleViolations { get; set; }
    }

    public class ViolationTemplate : Entity
    {
        public ArticleViolations ArticleViolations { get; set; }
    }

    public class ProtocolSupplementTemplate : Entity
    {
        public string Name { get; set; }
    }

    public class AdministrativeAdmonishmentStatementTemplate : Entity
    {
        public string Title { get; set; }
        public string Statement { get; set; }
    }

    public class AdministrativeAdmonishmentDispatchMethod : Entity
    {
        public string Title { get; set; }
        public string Method { get; set; }
    }

    public class WorkOnLineRaidEventType : Entity
    {
        public string Name { get; set; }
    }
}
