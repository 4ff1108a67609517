/*
 * Loads a tax1 XML file into a SelneRelData object graph. ReadSelneRelData parses the file and
 * lets XmlHelper fill the root object by reflection. It then fills or replaces the nested parts
 * through the private readers, which walk named child elements and call XmlHelper for each node.
 * Person, child and company-data nodes whose fields are all blank are dropped or returned as null,
 * so placeholder records do not reach the result. Load or parse failures and a missing root are
 * logged and surface as InvalidTaxDataException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using LorroTia.SelneRel.Modules.Tax1Migration.Properties;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Logic
{
    /// <summary>
    /// Holds no state besides the logger; each call builds a fresh result graph from the file.
    /// </summary>
    internal static class Tax1DataReader
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Tax1DataReader));

        /// <summary>
        /// Reads the whole file as text in the Tax1DataConfig encoding, parses it and maps the root
        /// element; callers get a populated object or an exception, never null.
        /// </summary>
        public static SelneRelData ReadSelneRelData(string path)
        {
            // An empty path is rejected with the same ArgumentNullException as a null one.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            XDocument rawData;
            SelneRelData result;

            // Any failure while reading or parsing, such as a missing file or malformed XML, is
            // logged and rewrapped, keeping the original as inner exception.
            try
            {
                rawData = XDocument.Parse(File.ReadAllText(path, Tax1DataConfig.TaxDataEncoding));
            }
            catch (Exception caughtException)
            {
                Logger.Error("Cannot load selnerel data", caughtException);
                throw new InvalidTaxDataException(Resources.ExceptionTextCannotLoadTaxData, caughtException);
            }

            // Guards the Root dereferences below.
            if (rawData.Root == null)
            {
                Logger.Error("Cannot load tax1 file, root element is missing");
                throw new InvalidTaxDataException(Resources.ExceptionTextRootElementMissing);
            }

            // The reflective pass fills the root's properties; the steps below complete the parts
            // that need filtering or merging.
            result = XmlHelper.ReadXmlObject<SelneRelData>(rawData.Root);

            // Personalien is read here only when the reflective pass left it null; ReadFamilie
            // yields null for a missing Personalien element, so the property can stay null.
            if (result.Personalien == null)
            {
                result.Personalien = ReadFamilie(rawData.Root.Element("Personalien"));
            }

            // Unternehmensdaten is always replaced by the filtered result, which is null when the
            // element is missing or all its fields are blank.
            result.Unternehmensdaten = ReadUnternehmensdaten(rawData.Root.Element("Unternehmensdaten"));
            // Each list is appended to with the items read from the matching direct children of
            // the root, in document order.
            result.Steuerdaten.AddRange(ReadSteuerdatenListe(rawData.Root));
            result.Steuererklaerung.AddRange(ReadErklaerungenListe(rawData.Root));
            result.Immobilien.AddRange(ReadLiegenschaften(rawData.Root));
            result.Unternehmen.AddRange(ReadUnternehmensListe(rawData.Root));

            return result;
        }

        /// <summary>
        /// Returns null for a missing node; otherwise adds only the Person and Kind entries that
        /// carry data.
        /// </summary>
        private static SelneRelDataPersonalien ReadFamilie(XElement masterNode)
        {
            if (masterNode == null)
            {
                return null;
            }

            var result = XmlHelper.ReadXmlObject<SelneRelDataPersonalien>(masterNode);

            // Persons for which ReadPerson returns null are skipped.
            foreach (XElement personNode in masterNode.Elements("Person"))
            {
                SelneRelDataPersonalienPerson person = ReadPerson(personNode);
                if (person != null)
                {
                    result.Person.Add(person);
                }
            }

            // Only the first Kinder element is read.
            XElement kidsNode = masterNode.Element("Kinder");

            if (kidsNode != null)
            {
                List<SelneRelDataPersonalienKinderKind> kids = ReadChildren(kidsNode);
                result.Kinder.AddRange(kids);
            }

            return result;
        }

        private static SelneRelDataPersonalienPerson ReadPerson(XElement personNode)
        {
            if (personNode == null)
            {
                throw new ArgumentNullException("personNode");
            }

            var result = XmlHelper.ReadXmlObject<SelneRelDataPersonalienPerson>(personNode);

            // The person is dropped only when AHVNr equals this literal and the listed fields,
            // concatenated and trimmed, are empty; null fields concatenate as empty text. Example:
            // AHVNr equal to the literal and every field blank gives null, the same AHVNr with a
            // non-blank Name is kept, and any other AHVNr is always kept.
            if (result.AHVNr != "xxx.xx.xxx.xxx"
                || !string.IsNullOrEmpty(
                        (result.Adresse +
                         result.Alter +
                         result.FaxGesch +
                         result.FaxPrivat +
                         result.Firma +
                         result.Geburtsdatum +
                         result.Heiratsjahr +
                         result.Mobile +
                         result.Name +
                         result.Ort +
                         result.PLZ +
                         result.TelGesch +
                         result.TelPrivat +
                         result.Vorname).Trim()))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Collects the Kind children, skipping those for which ReadChild returns null; a null node
        /// is an argument error.
        /// </summary>
        private static List<SelneRelDataPersonalienKinderKind> ReadChildren(XElement children)
        {
            if (children == null)
            {
                throw new ArgumentNullException("children");
            }

            var result = new List<SelneRelDataPersonalienKinderKind>();

            foreach (XElement kind in children.Elements("Kind"))
            {
                SelneRelDataPersonalienKinderKind child = ReadChild(kind);
                if (child != null)
                {
                    result.Add(child);
                }
            }

            return result;
        }

        private static SelneRelDataPersonalienKinderKind ReadChild(XElement kind)
        {
            if (kind != null)
            {
                var result = XmlHelper.ReadXmlObject<SelneRelDataPersonalienKinderKind>(kind);

                // The child is kept when its fields concatenated with its ToString text are not
                // empty; no trimming is applied here.
                if (!string.IsNullOrEmpty(result.Alter + result.EndalterKinderabzug + result.GebDate + result.Geschlecht + result.Vorname + result.ToString()))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps every Steuerdaten child of the root one to one; nothing is filtered.
        /// </summary>
        private static Collection<SelneRelDataSteuerdaten> ReadSteuerdatenListe(XElement rawData)
        {
            if (rawData == null)
            {
                throw new ArgumentNullException("rawData");
            }

            var result = new Collection<SelneRelDataSteuerdaten>();

            foreach (XElement steuerxElement in rawData.Elements("Steuerdaten"))
            {
                result.Add(ReadSteuerdaten(steuerxElement));
            }

            return result;
        }

        /// <summary>
        /// After the reflective read, the four sub-objects are set from their named child elements;
        /// each becomes null when its element is missing, replacing whatever the reflective pass
        /// set.
        /// </summary>
        private static SelneRelDataSteuerdaten ReadSteuerdaten(XElement steuerelement)
        {
            if (steuerelement != null)
            {
                var result = XmlHelper.ReadXmlObject<SelneRelDataSteuerdaten>(steuerelement);

                result.VermoegenZusatz = ReadVermoegenZusatz(steuerelement.Element("VermoegenZusatz"));
                result.QualBet = ReadQualBet(steuerelement.Element("QualBet"));
                result.EinkommenKantonGemeindeZusatz = ReadKantonGemeindeZuastz(steuerelement.Element("EinkommenKantonGemeindeZusatz"));
                result.SteuerEinkVermDetails = ReadEinkVermDetails(steuerelement.Element("SteuerEinkVermDetails"));

                return result;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the element is absent; the three readers below follow the same
        /// pattern.
        /// </summary>
        private static SelneRelDataSteuerdatenVermoegenZusatz ReadVermoegenZusatz(XElement zusatz)
        {
            SelneRelDataSteuerdatenVermoegenZusatz result = null;

            if (zusatz != null)
            {
                result = XmlHelper.ReadXmlObject<SelneRelDataSteuerdatenVermoegenZusatz>(zusatz);
            }

            return result;
        }

        private static SelneRelDataSteuerdatenQualBet ReadQualBet(XElement qualBet)
        {
            SelneRelDataSteuerdatenQualBet result = null;

            if (qualBet != null)
            {
                result = XmlHelper.ReadXmlObject<SelneRelDataSteuerdatenQualBet>(qualBet);
            }

            return result;
        }

        private static SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz ReadKantonGemeindeZuastz(XElement zusatz)
        {
            SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz result = null;

            if (zusatz != null)
            {
                result = XmlHelper.ReadXmlObject<SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz>(zusatz);
            }

            return result;
        }

        private static SelneRelDataSteuerdatenSteuerEinkVermDetails ReadEinkVermDetails(XElement detail)
        {
            SelneRelDataSteuerdatenSteuerEinkVermDetails result = null;

            if (detail != null)
            {
                result = XmlHelper.ReadXmlObject<SelneRelDataSteuerdatenSteuerEinkVermDetails>(detail);
            }

            return result;
        }

        private static Collection<SelneRelDataSteuererklaerung> ReadErklaerungenListe(XElement rawData)
        {
            if (rawData == null)
            {
                throw new ArgumentNullException("rawData");
            }

            var result = new Collection<SelneRelDataSteuererklaerung>();

            foreach (XElement erklaerungxElement in rawData.Elements("Steuererklaerung"))
            {
                result.Add(ReadSteuererklaerungen(erklaerungxElement));
            }

            return result;
        }

        /// <summary>
        /// Beyond the reflective read, appends participations and corrections found inside their
        /// wrapper elements.
        /// </summary>
        private static SelneRelDataSteuererklaerung ReadSteuererklaerungen(XElement erklaerung)
        {
            if (erklaerung != null)
            {
                var result = XmlHelper.ReadXmlObject<SelneRelDataSteuererklaerung>(erklaerung);

                // Several Beteiligungen wrappers may occur; the Beteiligung items of all of them
                // are merged into one list in document order.
                foreach (XElement beteiligungen in erklaerung.Elements("Beteiligungen"))
                {
                    foreach (XElement beteiligung in beteiligungen.Elements("Beteiligung"))
                    {
                        result.Beteiligungen.Add(ReadBeteiligung(beteiligung));
                    }
                }

                // Corrections are gathered the same way from every Korrekturen wrapper.
                foreach (XElement korrekturen in erklaerung.Elements("Korrekturen"))
                {
                    foreach (XElement korrektur in korrekturen.Elements("Korrektur"))
                    {
                        result.Korrekturen.Add(ReadKorrektur(korrektur));
                    }
                }

                return result;
            }

            return null;
        }

        private static SelneRelDataSteuererklaerungBeteiligungenBeteiligung ReadBeteiligung(XElement beteiligung)
        {
            if (beteiligung != null)
            {
                return XmlHelper.ReadXmlObject<SelneRelDataSteuererklaerungBeteiligungenBeteiligung>(beteiligung);
            }

            return null;
        }

        private static SelneRelDataSteuererklaerungKorrekturenKorrektur ReadKorrektur(XElement korrektur)
        {
            if (korrektur != null)
            {
                return XmlHelper.ReadXmlObject<SelneRelDataSteuererklaerungKorrekturenKorrektur>(korrektur);
            }

            return null;
        }

        /// <summary>
        /// Maps each Immobilien child of the root to one object without further processing.
        /// </summary>
        private static Collection<SelneRelDataImmobilien> ReadLiegenschaften(XElement rawData)
        {
            var result = new Collection<SelneRelDataImmobilien>();

            foreach (XElement liegenschaftxElement in rawData.Elements("Immobilien"))
            {
                result.Add(ReadLiegenschaft(liegenschaftxElement));
            }

            return result;
        }

        private static SelneRelDataImmobilien ReadLiegenschaft(XElement liegenschaft)
        {
            if (liegenschaft != null)
            {
                return XmlHelper.ReadXmlObject<SelneRelDataImmobilien>(liegenschaft);
            }

            return null;
        }

        private static Collection<SelneRelDataUnternehmen> ReadUnternehmensListe(XElement rawData)
        {
            if (rawData == null)
            {
                throw new ArgumentNullException("rawData");
            }

            var result = new Collection<SelneRelDataUnternehmen>();

            foreach (XElement enterpriseXElement in rawData.Elements("Unternehmen"))
            {
                result.Add(ReadEnterprise(enterpriseXElement));
            }

            return result;
        }

        private static SelneRelDataUnternehmen ReadEnterprise(XElement enterprise)
        {
            if (enterprise != null)
            {
                var result = XmlHelper.ReadXmlObject<SelneRelDataUnternehmen>(enterprise);

                // The details come from an element named UnternehmenDetails and are stored in
                // SteuerUnternehmenDetails; null when that element is missing.
                result.SteuerUnternehmenDetails = ReadEnterpriseDetils(enterprise.Element("UnternehmenDetails"));

                return result;
            }

            return null;
        }

        private static SelneRelDataUnternehmenSteuerUnternehmenDetails ReadEnterpriseDetils(XElement details)
        {
            if (details != null)
            {
                return XmlHelper.ReadXmlObject<SelneRelDataUnternehmenSteuerUnternehmenDetails>(details);
            }

            return null;
        }

        /// <summary>
        /// Returns the company data only when at least one of the six fields holds non-whitespace
        /// text; a missing element or all-blank fields give null.
        /// </summary>
        private static SelneRelDataUnternehmensdaten ReadUnternehmensdaten(XElement rawData)
        {
            if (rawData != null)
            {
                var result = XmlHelper.ReadXmlObject<SelneRelDataUnternehmensdaten>(rawData);

                // Example: every field empty except Telefon holding only spaces trims to an empty
                // string, so null is returned.
                if (!string.IsNullOrEmpty(
                        (result.Addresse +
                         result.Fax +
                         result.Ort +
                         result.PLZ +
                         result.Telefon +
                         result.Unternehmen).Trim()))
                {
                    return result;
                }
            }

            return null;
        }
    }
}
