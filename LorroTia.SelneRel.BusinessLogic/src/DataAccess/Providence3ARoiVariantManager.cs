using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;


namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// Класс для работы с сущностью Providence3ARoiVariant - Капитал 3pillare -доход
    /// </summary>
    internal class Providence3ARoiVariantManager : ManagerBase
    {

        /// <summary>
        /// Создает менеджер для работы с сущностью Providence3ARoiVariant
        /// </summary>
        /// <param name="unitOfWork">Unit of Work в рамках которого происходит взаимодействие с СУБД</param>
        public Providence3ARoiVariantManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Возвращает информацию по деклорации данных выплат с капитала 3 пилона - доход
        /// </summary>
        /// <param name="dossierId">ID выбранной декларации</param>
        /// <returns>Заполненую информацию по выплатам с капитала 3 пилона</returns>
        public IList<Providence3ARoiVariant> GetProvidence3ARoiVariantsByDossier(int dossierId)
        {
            // Returns the variants of the dossier with their persons, contracts and payments
            // loaded; an empty list when there are none.
            IList<Providence3ARoiVariant> variants = UnitOfWork.GetProvidence3ARoiVariantDao()
                                                                        .GetItemsByDossierId(dossierId)
                                                                        .ToList();
            // загрузить детали
            foreach (Providence3ARoiVariant variant in variants)
            {
                LoadProvidence3ARoiVariant(variant);
            }

            return variants;
        }


        /// <summary>
        /// Сохраняет информацию по декларации данных выплат с капитала 3 пилона - доход
        /// </summary>
        /// <param name="dossier">выбранная декларация</param>
        public void SaveIxsaNiaVariants(Dossier dossier)
        {
            //сначала загружаем из БД список вариантов под id декларации, чтобы затем сравнить со входящим
            var variantsOld = UnitOfWork.GetProvidence3ARoiVariantDao()
                                        .GetItemsByDossierId(dossier.Id)
                                        .ToDictionary(p => p.Id);


            // A null list deletes every stored variant of the dossier in the loop below.
            if (dossier.Providence3aRoiVariants != null)
            {
                foreach (var variant in dossier.Providence3aRoiVariants)
                {
                    // Removing the Id first keeps a listed variant out of the delete pass.
                    variantsOld.Remove(variant.Id);
                    variant.DossierId = dossier.Id;
                    SaveIxsaNiaVariant(variant);
                }
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var variant in variantsOld.Values)
            {
                DeleteIxsaNiaVariant(variant);
            }
        }



        /// <summary>
        /// Сохраняет Providence Capital 3A Roi Variant - вариант расчета
        /// </summary>
        /// <param name="variant">variant, который необходимо сохранить</param>
        public Providence3ARoiVariant SaveIxsaNiaVariant(Providence3ARoiVariant variant)
        {
            if (variant == null)
                throw new ArgumentNullException("variant");

            UnitOfWork.GetProvidence3ARoiVariantDao().SaveItem(variant);

            // Persons are saved after the variant so they are linked to its Id.
            SaveProvidencecapitalVariantDetails(variant);

            return variant;
        }

        /// <summary>
        /// Удаляет Providence Capital 3A Roi Variant - вариант расчета
        /// </summary>
        /// <param name="variant">variant, который необходимо удалить</param>
        public void DeleteIxsaNiaVariant(Providence3ARoiVariant variant)
        {
            if (variant == null)
                throw new ArgumentNullException("variant");

            // Only the variant row is deleted here; its persons, contracts and payments are not
            // removed by this method.
            UnitOfWork.GetProvidence3ARoiVariantDao().DeleteItem(variant);
        }

        /// <summary>
        /// Загружает "детали" Providence3ARoiVariant (варианта расчета)
        /// </summary>
        /// <param name="variant">Providence3ARoiVariant, чьи "детали" следует загрузить</param>
        private void LoadProvidence3ARoiVariant(Providence3ARoiVariant variant)
        {
            // Persons are placed by the order the store returns them: the first becomes the
            // leading person, the second the second person.
            IList<Providence3ARoiPerson> person = UnitOfWork.GetProvidence3ARoiPersonDao()
                                                                .GetItemsByIxsaNiaVariant(variant.Id)
                                                                .ToList();
            // With no persons, or with more than two, PersonLeading and PersonSecond keep the
            // values already on the object.
            if (person.Count > 0)
            {
                Providence3ARoiPerson personLeading = person.Count > 0 ? person[0] : null;
                Providence3ARoiPerson personSeconging = person.Count > 1 ? person[1] : null;

                // если один человек 
                if (person.Count == 1)
                {
                    variant.PersonLeading = personLeading;
                }
                // Если 2 человека и 
                if (person.Count == 2)
                {
                    // если ведущий не null
                    if (personLeading != null)
                        variant.PersonLeading = personLeading;
                    // если 2-й не null
                    if (personSeconging != null)
                        variant.PersonSecond = personSeconging;
                }

            }
            // загрузить детали
            foreach (Providence3ARoiPerson prs in person)
            {
                LoadProviden3ARoiPerson(prs);
            }
        }

 
        /// <summary>
        /// Сохраняет "детали" Providence3ARoiVariant (карточка варианта расчета)
        /// </summary>
        /// <param name="variant">Providence3ARoiVariant, чьи "детали" следует сохранить</param>
        private void SaveProvidencecapitalVariantDetails(Providence3ARoiVariant variant)
        {
            var personDao = UnitOfWork.GetProvidence3ARoiPersonDao();
            // Stored persons of this variant; those not set as leading or second person are
            // deleted below.
            var personsOld = personDao
                .GetItemsByIxsaNiaVariant(variant.Id)
                .ToDictionary(p => p.Id);

            // если это первый вариант человека то создаем или обновляем запись
            if (variant.PersonLeading != null)
            {
                personsOld.Remove(variant.PersonLeading.Id);
                SaveRoiPerson(variant, variant.PersonLeading, personDao);
            }

            // если это 2-й вариант человека то создаем или обновляем запись
            if (variant.PersonSecond != null)
            {
                personsOld.Remove(variant.PersonSecond.Id);
                SaveRoiPerson(variant, variant.PersonSecond, personDao);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var person in personsOld.Values)
            {
                personDao.DeleteItem(person);
            }
        }

        /// <summary>
        /// Сохраняет варианты человека
        /// </summary>
        /// <param name="variant">Providence3ARoiVariant, чьи полe следует сохранить</param>
        /// /// <param name="personDao">Persona Providence roi variant Data_Access object</param>
        /// /// <param name="roiPerson">Providence3ARoiPerson объект</param>
        private void SaveRoiPerson(Providence3ARoiVariant variant, Providence3ARoiPerson roiPerson, IProvidence3ARoiPersonDao personDao)
        {
            // Links the person to this variant before it is written, even if it was stored under
            // another one.
            roiPerson.Providence3ARoiVariantId = variant.Id;
            personDao.SaveItem(roiPerson);
            // Contracts and payments are saved after the person so they carry its Id.
            SaveIxsaNiaPersonDetails(roiPerson);
        }

        /// <summary>
        /// Загружает информацию по Providence3ARoiPerson (карточка варианта расчета - дополнительные параметры варианта)
        /// </summary>
        /// <param name="roiPerson">Providence3ARoiPerson, чьи "детали" следует загрузить</param>
        private void LoadProviden3ARoiPerson(Providence3ARoiPerson roiPerson)
        {
            // загружаем взносы по договорам 3А
            var contrDao = UnitOfWork.GetProvidencec3ARoiContractDao();
            //  Что бы не было повторяющихся Данных добавляем пустой лист
            roiPerson.Providence3AContracts.Clear();
            roiPerson.Providence3AContracts.AddRange(contrDao.GetItemsByProvidence3ARoiPerson(roiPerson.Id));

            // загружаем взносы из 2-го пилона
            var paymentDao = UnitOfWork.GetProvidencec3ARoiCapitalPaymentDao();
            //  Что бы не было повторяющихся Данных добавляем пустой лист
            roiPerson.ProvidenceCapitalPayments.Clear();
            roiPerson.ProvidenceCapitalPayments.AddRange(paymentDao.GetItemsByprovidencec3ARoiPerson(roiPerson.Id));

        }

        /// <summary>
        /// Сохраняет информацию по Providence3ARoiPerson (карточка варианта расчета - дополнительные параметры варианта)
        /// </summary>
        /// <param name="roiPerson">Providence3ARoiPerson, чьи "детали" следует сохранить</param>
        private void SaveIxsaNiaPersonDetails(Providence3ARoiPerson roiPerson)
        {
            // Взносы по договорам 3А
            var contrDao = UnitOfWork.GetProvidencec3ARoiContractDao();
            // ToDictionary throws if two stored contracts share an Id.
            var contrOld = contrDao.GetItemsByProvidence3ARoiPerson(roiPerson.Id).ToDictionary(p => p.Id);

            // Providence3AContracts and ProvidenceCapitalPayments must not be null; an empty
            // collection deletes all stored items of that kind.
            foreach (var contr in roiPerson.Providence3AContracts)
            {
                // Removing the Id first keeps this contract from being deleted; a new contract's
                // Id matches no key.
                contrOld.Remove(contr.Id);
                contr.Providence3ARoiPersonId = roiPerson.Id;
                contrDao.SaveItem(contr);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var contr in contrOld.Values)
                contrDao.DeleteItem(contr);


            // Взносы из 2-го пилона
            var paymentDao = UnitOfWork.GetProvidencec3ARoiCapitalPaymentDao();
            // Payments are matched by Id the same way as the contracts above.
            var paymentOld = paymentDao.GetItemsByprovidencec3ARoiPerson(roiPerson.Id).ToDictionary(p => p.Id);

            foreach (var contr in roiPerson.ProvidenceCapitalPayments)
            {
                paymentOld.Remove(contr.Id);
                contr.Providence3ARoiPersonId = roiPerson.Id;
                paymentDao.SaveItem(contr);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var contr in paymentOld.Values)
                paymentDao.DeleteItem(contr);
        }

        /// <summary>
        /// Загружает "детали" ProvidenceCapitalDomicile (первый пилон, фондовый капитал)
        /// </summary>
        /// <param name="domicile">ProvidenceCapitalDomicile, чьи "детали" следует загрузить</param>
        private void LoadProvidencecapitalPayments(ProvidenceCapitalDomicile domicile)
        {
            // Splits the stored payments of one domicile by the ForLeading flag into two new
            // collections, replacing any already on the object.
            var payments = UnitOfWork.GetProvidencecapitalPaymentDao()
                .GetItemsByProvidencecapitalDomicile(domicile.Id).ToList();

            domicile.PaymentsLeading = new Collection<ProvidenceCapitalPayment>();
            domicile.PaymentsSecond = new Collection<ProvidenceCapitalPayment>();

            foreach (ProvidenceCapitalPayment payment in payments)
            {
                // Every payment with ForLeading false goes to the second person; there is no third
                // group.
                if (payment.ForLeading)
                {
                    domicile.PaymentsLeading.Add(payment);
                }
                else
                {
                    domicile.PaymentsSecond.Add(payment);
                }
            }
        }

    }
}
