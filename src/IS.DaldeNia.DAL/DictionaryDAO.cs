/*
 * Data access for articles of violation and the reference lists and registers around them; all are
 * AbstractDAO subclasses over the shared unit of work. Only ArticleViolationsDAO adds behaviour:
 * it computes the next free article id. The presentment and work-on-line register DAOs are typed
 * over view entities but, unlike the prescription register, do not override Rows.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.WorkOnLine.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    public interface IArticleViolationsDAO : IAbstractDAO<ArticleViolations>
    {
        long GetNewId();
    }

    public class ArticleViolationsDAO : AbstractDAO<ArticleViolations>, IArticleViolationsDAO
    {
        public ArticleViolationsDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Следующий свободный идентификатор статьи
        /// </summary>
        public long GetNewId()
        {
            // Takes the largest stored Id and adds one. DefaultIfEmpty supplies 0 for an empty
            // table, so the first id is 1; with ids 3 and 7 the result is 8. Gaps below the
            // maximum are never reused, and two calls with no save between them return the same
            // value.
            return uow.Items<ArticleViolations>().Select(x => x.Id).DefaultIfEmpty().Max() + 1;
        }
    }

    /// <summary>
    /// Список статей нарушений
    /// </summary>
    public class ArticleViolationsViewNewDAO : AbstractDAO<ArticleViolations>
    {
        /// <summary>
        /// Works over the same ArticleViolations entity as ArticleViolationsDAO but does not offer
        /// GetNewId.
        /// </summary>
        public ArticleViolationsViewNewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class EstablishedTemplateDAO : AbstractDAO<EstablishedTemplate>
    {
        public EstablishedTemplateDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class ViolationTemplateDAO : AbstractDAO<ViolationTemplate>
    {
        public ViolationTemplateDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class ProtocolSupplementTemplateDAO : AbstractDAO<ProtocolSupplementTemplate>
    {
        public ProtocolSupplementTemplateDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class AdministrativeAdmonishmentStatementTemplateDAO : AbstractDAO<AdministrativeAdmonishmentStatementTemplate>
    {
        public AdministrativeAdmonishmentStatementTemplateDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class AdministrativeAdmonishmentDispatchMethodDAO : AbstractDAO<AdministrativeAdmonishmentDispatchMethod>
    {
        public AdministrativeAdmonishmentDispatchMethodDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class ConsiderDAO : AbstractDAO<Consider>
    {
        public ConsiderDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class ExplanationDAO : AbstractDAO<Explanation>
    {
        public ExplanationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// The example saves a TypePerson through this DAO before creating a prescription.
    /// </summary>
    public class TypePersonDAO : AbstractDAO<TypePerson>
    {
        public TypePersonDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class TypeMachineryDAO : AbstractDAO<TypeMachinery>
    {
        public TypeMachineryDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Реестр представлений
    /// </summary>
    public class PresentmentViewNewDAO : AbstractDAO<PresentmentView>
    {
        public PresentmentViewNewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Реестр работы на линии
    /// </summary>
    public class WorkOnLineViewRegisterDAO : AbstractDAO<WorkOnLineView>
    {
        public WorkOnLineViewRegisterDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
