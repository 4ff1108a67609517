/*
 * Builds an import Dossier from a parsed barcode file. Map creates an IncomeVariant whose year
 * comes from the file period. MapIncomeVariant then decides whether the file describes two
 * taxpayers by checking five person fields on one form, and passes that flag to both the family
 * mapping and the leading-taxpayer mapping. The family's name and the leading person's address
 * come from the first tax entry. Children are read from the table lines of every form that has
 * tables, and their education ages depend on the year that was set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.VD._2023
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
    using Person = LorroTia.SelneRel.Modules.DataImport.DataModel.Person;

    internal partial class Mapper : BaseMapper<File>
    {
        /// <inheritdoc cref="Mapper" />
        public Dossier Map(File data)
        {
            // Version is fixed at 103 for every dossier this mapper produces.
            return new Dossier
            {
                IncomeVariant = this.MapIncomeVariant(data),
                Version = 103
            };
        }

        private IncomeVariant MapIncomeVariant(File data)
        {
            IncomeVariant incomeVariant = new IncomeVariant
            {
                Year = data.period.GetPeriodYear()
            };

            // The year is already set on incomeVariant at this point, and MapFamily reads it to
            // compute child education ages, so the year must be assigned before family mapping.
            bool isPartnershipTax = this.VaudTaxParser(data);
            incomeVariant.Family = this.MapFamily(data, isPartnershipTax, incomeVariant.Year);
            incomeVariant.TaxPayerLeading = this.MapTaxpayerLeading(data, incomeVariant, isPartnershipTax);

            return incomeVariant;
        }

        private bool VaudTaxParser(File file)
        {
            // Only the first non-null form with a non-empty field collection is inspected, and
            // fields on later forms are ignored. With no such form the file counts as a single
            // taxpayer.
            fileForm fileForm = file.form.FirstOrDefault(form => form?.field.Any() == true);
            if (fileForm == null) return false;

            string leadingName = fileForm.field.FirstOrDefault(field => field.id == "3222")?.Value,
                leadingLastName = fileForm.field.FirstOrDefault(field => field.id == "3211")?.Value,
                leadingDateOfBirth = fileForm.field.FirstOrDefault(field => field.id == "3212")?.Value,
                secondDateOfBirth = fileForm.field.FirstOrDefault(field => field.id == "4212")?.Value,
                secondLastName = fileForm.field.FirstOrDefault(field => field.id == "4211")?.Value;

            // All five values must be non-blank. For example, a file with the second person's last
            // name but a whitespace-only birth date gives false.
            return (!string.IsNullOrWhiteSpace(leadingName) &&
                    !string.IsNullOrWhiteSpace(leadingLastName) &&
                    !string.IsNullOrWhiteSpace(leadingDateOfBirth) &&
                    !string.IsNullOrWhiteSpace(secondDateOfBirth) &&
                    !string.IsNullOrWhiteSpace(secondLastName));
        }          
        private Family MapFamily(File file, bool isPartnershipTax, int validTaxYear)
        {
            Family map = new Family();

            // Only the first tax entry supplies the family name. With no entry, Name stays unset.
            fileTax tax = file.tax.FirstOrDefault();
            if (tax != null)
            {
                map.Name = tax.name;
            }

            map.PersonLeading = this.MapApplicantPerson(file);
            map.PersonLeading.CivilState = isPartnershipTax ? CivilStateType.Married : CivilStateType.Married;

            if (isPartnershipTax)
            {
                // The second person is created only for two-taxpayer files and carries just a
                // civil state here.
                map.PersonSecond = new Person
                {
                    CivilState = CivilStateType.Married
                };
            }

            map.Partnership = isPartnershipTax ? PartnershipType.Marriage : PartnershipType.Single;

            // Children come from every form with at least one table, independently of the form
            // used for the partnership check.
            List<fileForm> forms = file.form.Where(form => form?.table?.Any() == true).ToList();

            if (forms.Any())
            {
                List<Child> children = this.MapChildren(forms, validTaxYear);
                map.Children.AddRange(children);
            }

            return map;
        }

        private List<Child> MapChildren(IEnumerable<fileForm> fileForms, int taxYear)
        {
            if (fileForms == null) return null;

            List<Child> children = new List<Child>();

            foreach (fileForm form in fileForms)
            {
                // Only the first table of each form is read.
                fileFormTable fileFormTable = form.table.FirstOrDefault();

                if (fileFormTable != null)
                {
                    Line[] lines = fileFormTable.lines;
                    int i = 0;

                    while (true)
                    {
                        // Check if i is within the bounds of the array. If it's not, break from the loop.
                        if (!(i < lines.Length))
                        {
                            break;
                        }

                        // Attempt to retrieve the field with code "5201" from the first line. If it doesn't exist, break from the loop.
                        if (lines[i].fields.FirstOrDefault(field => field.id == "5201") == null)
                        {
                            break;
                        }
                        Line currentLines = lines[i];

                        // Lines with a blank 5211 value add no child but do not stop the loop.
                        if (!string.IsNullOrWhiteSpace((currentLines.fields.FirstOrDefault(field => field.id == "5211")?.Value)))
                        {
                            Child child = new Child
                            {
                                Firstname = currentLines.fields.FirstOrDefault(field => field.id == "5202")?.Value,
                                Lastname = currentLines.fields.FirstOrDefault(field => field.id == "5201")?.Value,
                                DateOfBirth = currentLines.fields.FirstOrDefault(field => field.id == "5211")?.Value.MapIsoStringOnDateTimeNullAble()
                            };

                            if (child.DateOfBirth != null)
                            {
                                // The result is the child's age in the tax year plus one, never
                                // below 18. For a child born in 2003 with tax year 2023, this
                                // gives max(18, 21) = 21. For a child born in 2015, it gives 18.
                                child.EducationUntilAge = Math.Max(18, taxYear - child.DateOfBirth.Value.Year + 1);
                            }

                            // Both parents are given full responsibility for every mapped child.
                            child.ParentLeadingPart = ChildrenResponsibilityType.Full;
                            child.ParentSecondPart = ChildrenResponsibilityType.Full;

                            children.Add(child);
                        }

                        i++;

                        if (i >= lines.Length)
                        {
                            break;
                        }
                    }
                }
            }
           
            return children;
        }
        private Person MapApplicantPerson(File file)
        {
            Person person = new Person();

            fileTax tax = file.tax.FirstOrDefault();
            if (tax != null)
            {
                // A zip that is blank or doesn't parse as a short, such as a value above 32767,
                // leaves Zip unset.
                if (!string.IsNullOrWhiteSpace(tax.zip)
                    && short.TryParse(tax.zip, out short zip))
                {
                    person.Zip = zip;
                }

                // Name and city are copied as given and may be null.
                person.FirstName = tax.firstname;
                person.LastName = tax.name;
                person.City = tax.city;
            }

            return person;
        }
    }
}
