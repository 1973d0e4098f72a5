/*
 * Builds a new admonishment for the create flow. It requires an OperationCreateParam with a
 * non-zero Person_Id, then takes the default item from the base strategy. It stamps the person,
 * the operation type, the current inspector's name and post, and one shared timestamp, and sets a
 * due date 60 days after receipt.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;

    internal class AdministrativeAdmonishmentItemStrategy : DefaultItemStrategy<AdministrativeAdmonishment>
    {
        public AdministrativeAdmonishmentItemStrategy(UnitOfWorkBase uow, ICreateParam createParam)
            : base(uow, createParam)
        {
        }

        public override AdministrativeAdmonishment Get()
        {
            var operationCreateParam = createParam as OperationCreateParam;
            // A null param and a param of another type both end here with the same exception.
            if (operationCreateParam == null)
            {
                throw new Exception("Недопустимый тип CreateParam");
            }

            // Zero is treated the same as a missing identifier.
            if (operationCreateParam.Person_Id == null || operationCreateParam.Person_Id == 0)
            {
                throw new Exception("Отсутствует идентификатор лица");
            }

            var item = base.Get();
            // The time is captured once so every date field gets the identical value.
            var now = DateTime.Now;
            item.Person_Id = operationCreateParam.Person_Id;
            item.OperationType_Id = PlatformOperationTypeConsts.AdministrativeAdmonishment;
            item.OperationDate = now;
            item.ViolationDate= now;
            item.FormationDate= now;
            item.CreatingName = Platform.DAL.Common.Current.Inspector.FullName;
            item.CreatingPost = Platform.DAL.Common.Current.Inspector.Post;
            item.ReceivingDate= now;
            // Derived from ReceivingDate, which is set just above, so .Value cannot fail here. For
            // example, received 1 March 10:00 gives due 30 April 10:00.
            item.DueDate = item.ReceivingDate.Value.AddDays(60);
            return item;
        }
    }
}
