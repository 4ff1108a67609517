/*
 * Loads and saves the ProvidenceCapitalVariant objects of a dossier as a tree: each variant, its
 * family, its tax payers, their domiciles, and per domicile a data row, payments and a taxable
 * value. Every method works through the IUnitOfWork passed to the constructor, so one load or save
 * shares that unit of work, and committing is left to the caller. Each child level is saved with
 * the same sync: stored rows are read into a dictionary keyed by Id, every in-memory child is
 * removed from it and saved under its parent's Id, and whatever is left in the dictionary is
 * deleted. Loading walks the same tree downward and fills the objects in place.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess;

internal class ProvidencecapitalVariantManager : ManagerBase
{
    public ProvidencecapitalVariantManager(IUnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    public IList<ProvidenceCapitalVariant> GetProvidencecapitalVariantsByDossier(int dossierId)
    {
        IList<ProvidenceCapitalVariant> result = UnitOfWork.GetProvidencecapitalVariantDao().GetItemsByDossierId(dossierId).ToList();
        foreach (ProvidenceCapitalVariant providencecapitalVariant in result)
        {
            // Each variant is filled in place, so the returned list carries its family, tax payers
            // and their nested data.
            this.LoadProvidencecapitalVariant(providencecapitalVariant);
        }
        return result;
    }

    public void SaveProvidencecapitalVariants(Dossier dossier)
    {
        // Stored variants of the dossier, keyed by Id; ToDictionary throws if two stored rows
        // share an Id.
        Dictionary<int, ProvidenceCapitalVariant> providencecapitalVariants = UnitOfWork.GetProvidencecapitalVariantDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

        // With a null collection no variant is saved, and every stored variant falls through to
        // the delete loop below.
        if (dossier.ProvidencecapitalVariants != null)
            foreach (ProvidenceCapitalVariant variant in dossier.ProvidencecapitalVariants)
            {
                // Removing marks this stored row as still wanted; an Id that matches no stored
                // row, such as that of a new variant, removes nothing. Example: stored Ids 1, 2, 3
                // and dossier variants with Ids 2 and 0 leave 1 and 3 to be deleted.
                providencecapitalVariants.Remove(variant.Id);
                // Sets the foreign key so that each saved variant belongs to this dossier.
                variant.DossierId = dossier.Id;
                SaveProvidencecapitalVariant(variant);
            }

        // Whatever is left was stored but is no longer on the dossier.
        foreach (ProvidenceCapitalVariant variant in providencecapitalVariants.Values)
        {
            this.DeleteProvidencecapitalVariant(variant);
        }
    }

    public ProvidenceCapitalVariant SaveProvidencecapitalVariant(ProvidenceCapitalVariant variant)
    {
        if(variant == null)
            throw new System.ArgumentNullException("variant");

        // The family is updated first, and the first tuple element becomes FamilyId, so the
        // variant row saved next carries that value.
        variant.FamilyId = new FamilyManager(UnitOfWork).UpdateFamily(variant.Family, variant.FamilyId).Item1;

        UnitOfWork.GetProvidencecapitalVariantDao().SaveItem(variant);
        // Runs after SaveItem because the child sync reads variant.Id both to find stored tax
        // payers and to link the ones being saved.
        SaveProvidencecapitalVariantDetails(variant);

        return variant;
    }

    public void DeleteProvidencecapitalVariant(ProvidenceCapitalVariant variant)
    {
        if(variant == null)
            throw new System.ArgumentNullException("variant");

        UnitOfWork.GetProvidencecapitalVariantDao().DeleteItem(variant);

        // The family is removed only when a Family object is present on the variant; FamilyId
        // alone does not trigger it.
        if (variant.Family != null)
        {
            new FamilyManager(UnitOfWork).DeleteFamily(variant.Family);
        }
    }

    private void LoadProvidencecapitalVariant(ProvidenceCapitalVariant variant)
    {
        // Family is fetched only when FamilyId has a value; otherwise Family is left as it was.
        if (variant.FamilyId.HasValue)
        {
            variant.Family = new FamilyManager(UnitOfWork).GetFamily(variant.FamilyId.Value);
        }

        IList<ProvidenceCapitalTaxPayer> providencecapitalTaxPayers = UnitOfWork.GetProvidencecapitalTaxPayerDao().GetItemsByProvidencecapitalVariant(variant.Id).ToList();
        if (providencecapitalTaxPayers.Count > 0)
        {
            ProvidenceCapitalTaxPayer providencecapitalTaxPayer1 = providencecapitalTaxPayers.Count > 0 ? providencecapitalTaxPayers[0] : null;
            ProvidenceCapitalTaxPayer providencecapitalTaxPayer2 = providencecapitalTaxPayers.Count > 1 ? providencecapitalTaxPayers[1] : null;

            // A single stored row becomes the leading tax payer whatever its AssignedPersons
            // value.
            if (providencecapitalTaxPayers.Count == 1) variant.TaxPayerLeading = providencecapitalTaxPayer1;

            // With exactly two rows, the slots are picked by AssignedPersons; with three or more
            // rows neither slot is assigned here, though every row still gets its domiciles loaded
            // below.
            if(providencecapitalTaxPayers.Count == 2)
                if (providencecapitalTaxPayer1 != null && providencecapitalTaxPayer2 != null)
                {
                    // this is tricky. VBA doesn't support multiple persons it uses TaxPayerLeading and TaxPayerSecond only
                    // we should get back what was written to MDB
                    variant.TaxPayerLeading = 
                        providencecapitalTaxPayer1.AssignedPersons == AssignedPersonsType.Leading 
                        || providencecapitalTaxPayer1.AssignedPersons == AssignedPersonsType.Both 
                        ? providencecapitalTaxPayer1 
                        : providencecapitalTaxPayer2.AssignedPersons == AssignedPersonsType.Leading 
                          || providencecapitalTaxPayer2.AssignedPersons == AssignedPersonsType.Both 
                            ? providencecapitalTaxPayer2 
                            : null; // shouldn't happen in VBA

                    // Example: a first row marked Second and a second row marked Both give Leading
                    // = second row and Second = first row; if both rows are Leading or Both,
                    // Leading takes the first and TaxPayerSecond becomes null.
                    variant.TaxPayerSecond =
                        providencecapitalTaxPayer1.AssignedPersons ==
                        AssignedPersonsType.Second
                            ? providencecapitalTaxPayer1
                            : providencecapitalTaxPayer2.AssignedPersons == AssignedPersonsType.Second
                                ? providencecapitalTaxPayer2
                                : null; // shouldn't happen in VBA
                }
                else if (providencecapitalTaxPayer1 != null) variant.TaxPayerLeading = providencecapitalTaxPayer1;
                else if (providencecapitalTaxPayer2 != null) variant.TaxPayerLeading = providencecapitalTaxPayer2;
        }


        // Domiciles are loaded for every row, including a row that was not put into a slot.
        foreach (ProvidenceCapitalTaxPayer taxPayer in providencecapitalTaxPayers)
        {
            this.LoadProvidencecapitalTaxPayer(taxPayer);
        }
    }

    private void SaveProvidencecapitalVariantDetails(ProvidenceCapitalVariant variant)
    {
        IProvidenceCapitalTaxPayerDao taxPayerDao = UnitOfWork.GetProvidencecapitalTaxPayerDao();
        // Stored tax payers of this variant, keyed by Id; the ones left after removing the leading
        // and the second payer are deleted.
        Dictionary<int, ProvidenceCapitalTaxPayer> taxPayers = taxPayerDao.GetItemsByProvidencecapitalVariant(variant.Id).ToDictionary(p => p.Id);

        if (variant.TaxPayerLeading != null)
        {
            taxPayers.Remove(variant.TaxPayerLeading.Id);
            SaveTaxPayer(variant, variant.TaxPayerLeading, taxPayerDao);
        }

        if (variant.TaxPayerSecond != null)
        {
            taxPayers.Remove(variant.TaxPayerSecond.Id);
            // Forcing Second is what lets the load step put this payer back into TaxPayerSecond;
            // the leading payer's AssignedPersons is saved as it is set.
            variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
            SaveTaxPayer(variant, variant.TaxPayerSecond, taxPayerDao);
        }

        // Stored payers referenced by neither slot are deleted.
        foreach (ProvidenceCapitalTaxPayer taxPayer in taxPayers.Values)
        {
            taxPayerDao.DeleteItem(taxPayer);
        }
    }

    private void SaveTaxPayer(ProvidenceCapitalVariant variant, ProvidenceCapitalTaxPayer taxPayer,
                              IProvidenceCapitalTaxPayerDao taxPayerDao)
    {
        // Links the payer to the variant before saving; the domicile sync that follows looks up
        // and links domiciles by taxPayer.Id.
        taxPayer.ProvidencecapitalVariantId = variant.Id;

        taxPayerDao.SaveItem(taxPayer);
        SaveProvidencecapitalTaxPayerDetails(taxPayer);
    }

    private void LoadProvidencecapitalTaxPayer(ProvidenceCapitalTaxPayer taxPayer)
    {
        IProvidenceCapitalDomicileDao domicileDao = UnitOfWork.GetProvidencecapitalDomicileDao();

        // load domiciles
        taxPayer.Domiciles.Clear();
        // Clearing first makes a repeated load replace the domiciles instead of appending to them;
        // Domiciles must already be non-null.
        taxPayer.Domiciles.AddRange(domicileDao.GetItemsByProvidencecapitalTaxPayer(taxPayer.Id));

        foreach (ProvidenceCapitalDomicile domicile in taxPayer.Domiciles)
        {
            this.LoadProvidencecapitalDomicile(domicile);
        }
    }

    private void SaveProvidencecapitalTaxPayerDetails(ProvidenceCapitalTaxPayer taxPayer)
    {
        // save domiciles
        IProvidenceCapitalDomicileDao domicileDao = UnitOfWork.GetProvidencecapitalDomicileDao();
        // Same sync as for variants: stored domiciles missing from taxPayer.Domiciles are deleted
        // after the loop.
        Dictionary<int, ProvidenceCapitalDomicile> domiciles =
            domicileDao.GetItemsByProvidencecapitalTaxPayer(taxPayer.Id).ToDictionary(p => p.Id);
        // Domicile data is saved for every domicile that has it.
        foreach (ProvidenceCapitalDomicile domicile in taxPayer.Domiciles)
        {
            domiciles.Remove(domicile.Id);
            domicile.ProvidencecapitalTaxPayerId = taxPayer.Id;
            domicileDao.SaveItem(domicile);
            // Details are saved after the domicile row, since they are linked through domicile.Id.
            SaveProvidencecapitalDomicileDetails(domicile);
        }

        foreach (ProvidenceCapitalDomicile domicile in domiciles.Values)
        {
            domicileDao.DeleteItem(domicile);
        }
    }

    private void LoadProvidencecapitalDomicile(ProvidenceCapitalDomicile domicile)
    {
        IProvidenceCapitalDomicileDataDao domicileDataDao = UnitOfWork.GetProvidencecapitalDomicileDataDao();
        // SingleOrDefault gives null when no data row exists and throws if there is more than one.
        domicile.DomicileData = domicileDataDao.GetItemsByProvidencecapitalDomicile(domicile.Id).SingleOrDefault();

        this.LoadProvidencecapitalPayments(domicile);
        this.LoadProvidencecapitalDomicileRatedef(domicile);
    }

    private void SaveProvidencecapitalDomicileDetails(ProvidenceCapitalDomicile domicile)
    {
        //data
        IProvidenceCapitalDomicileDataDao domicileDataDao = UnitOfWork.GetProvidencecapitalDomicileDataDao();
        if (domicile.DomicileData != null)
        {
            // The data row is saved only when present, after its DomicileId is set from the
            // domicile.
            domicile.DomicileData.DomicileId = domicile.Id;
            domicileDataDao.SaveItem(domicile.DomicileData);
        }

        //payments
        IProvidenceCapitalPaymentDao paymentDao = UnitOfWork.GetProvidencecapitalPaymentDao();
        // Leading and second payments of a domicile are stored together and told apart only by
        // ForLeading.
        Dictionary<int, ProvidenceCapitalPayment> payments =
            paymentDao.GetItemsByProvidencecapitalDomicile(domicile.Id).ToDictionary(p => p.Id);
        foreach (ProvidenceCapitalPayment payment in domicile.PaymentsLeading)
        {
            payments.Remove(payment.Id);
            payment.ProvidencecapitalDomicileId = domicile.Id;
            // ForLeading is set from the collection the payment sits in, which is what
            // LoadProvidencecapitalPayments splits on; moving a payment between the two
            // collections flips its flag on the next save.
            payment.ForLeading = true;
            paymentDao.SaveItem(payment);
        }
        foreach (ProvidenceCapitalPayment payment in domicile.PaymentsSecond)
        {
            payments.Remove(payment.Id);
            payment.ProvidencecapitalDomicileId = domicile.Id;
            payment.ForLeading = false;
            paymentDao.SaveItem(payment);
        }

        // Stored payments found in neither collection are deleted.
        foreach (ProvidenceCapitalPayment payment in payments.Values)
        {
            paymentDao.DeleteItem(payment);
        }

        //ratedef
        if (domicile.TaxableValue != null)
        {
            // Only a non-null TaxableValue is linked to the domicile and saved.
            domicile.TaxableValue.ProvidencecapitalDomicileId = domicile.Id;
            UnitOfWork.GetProvidencecapitalTaxableValueDao().SaveItem(domicile.TaxableValue);
        }
    }

    private void LoadProvidencecapitalPayments(ProvidenceCapitalDomicile domicile)
    {
        List<ProvidenceCapitalPayment> payments = UnitOfWork.GetProvidencecapitalPaymentDao().GetItemsByProvidencecapitalDomicile(domicile.Id).ToList();
        // Both collections are replaced with new empty ones, so earlier contents are dropped even
        // when no payments are stored; each payment then goes to PaymentsLeading or PaymentsSecond
        // by its ForLeading flag.
        domicile.PaymentsLeading = new System.Collections.ObjectModel.Collection<ProvidenceCapitalPayment>();
        domicile.PaymentsSecond = new System.Collections.ObjectModel.Collection<ProvidenceCapitalPayment>();

        foreach (ProvidenceCapitalPayment payment in payments)
        {
            if (payment.ForLeading)
                domicile.PaymentsLeading.Add(payment);
            else
                domicile.PaymentsSecond.Add(payment);
        }
    }

    private void LoadProvidencecapitalDomicileRatedef(ProvidenceCapitalDomicile domicile)
    {
        IProvidenceCapitalTaxableValueDao taxableValueDao = UnitOfWork.GetProvidencecapitalTaxableValueDao();
        // Null when no row exists; SingleOrDefault throws if the domicile has more than one row.
        domicile.TaxableValue = taxableValueDao.GetItemsByProvidencecapitalDomicile(domicile.Id).SingleOrDefault();
    }
}
