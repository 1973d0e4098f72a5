/*
 * Seeds a person, a person type and a car through their DAOs on one unit of work and commits. It
 * then sets the current inspector, asks AdministrativePrescriptionBLL for a new prescription,
 * saves it with one violation sent as JSON, and prints the stored prescription, its violations and
 * the ids of all prescriptions. The BLL is built on the same unit of work the seed data was
 * committed through. The program exits with 0 on success and 1 when the save reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

// Пример: предписание с нарушением по машине, как его создаёт и сохраняет веб-слой
var uow = new UnitOfWorkBase();
// PersonGroup_Id 2 differs from PersonGroupConsts.PhysicalPerson, which is 1.
var person = new PersonView { PersonGroup_Id = 2 };
var typePerson = new TypePerson();
var car = new Car { Name = "КАМАЗ 65115" };
new PersonViewDAO(uow).Save(person);
new TypePersonDAO(uow).Save(typePerson);
new CarDAO(uow).Save(car);
uow.Commit();
Current.Inspector = new Inspector
{
    FullName = "Иванов Иван Иванович",
    Post = "Главный инспектор",
    Inspectorate = new Inspectorate { Id = 5, Name = "Инспекция Центрального района", Code = 5 }
};

var bll = new AdministrativePrescriptionBLL(new List<UserRights>(), uow);
var prescription = bll.GetItemForCreate(new AdministrativePrescriptionCreateParam { Person_Id = person.Id, TypePerson_Id = typePerson.Id });
// car.Id is concatenated only after the save and commit above; TypeMachinery_Id 1 is
// TypeMachineryEnum.Car.
var json = "{\"UpdatedViolations\": [{\"TypeMachinery_Id\": 1, \"Car_Id\": " + car.Id + ", \"Mark\": \"КАМАЗ\", \"ViolationType\": [{\"Id\": 1}]}]}";
var result = bll.SaveWithPrepareItem(prescription, ExecuteType.ToAdd, new QueryParamDeserialize(json), new BaseParamValidate());
// A failed save prints the message and ends with exit code 1 before anything is read back.
if (!result.IsSaved)
{
    Console.WriteLine("Не сохранено: " + result.Message);
    return 1;
}

var saved = (AdministrativePrescription)result.Item;
Console.WriteLine($"Предписание {saved.Id} от {saved.OperationDate:d}, составил {saved.PrescriptionCreatingName} ({saved.PrescriptionCreatingPlace}), исполнить до {saved.PerfomanceDate:d}");
foreach (var violation in saved.PrescriptionObjectViolation)
{
    Console.WriteLine($"  нарушение {violation.Id}: {violation.Name}, марка {violation.Mark}, предписание {violation.AdministrativePrescription_Id}");
}
Console.WriteLine("Список предписаний: " + string.Join(", ", bll.GetAll(new PrescriptionQueryParam()).Cast<AdministrativePrescription>().Select(x => x.Id)));
return 0;
