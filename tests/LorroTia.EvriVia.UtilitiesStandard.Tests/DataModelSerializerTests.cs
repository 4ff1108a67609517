namespace LorroTia.EvriVia.UtilitiesStandard.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic;
    using Xunit;

    public enum TestGender
    {
        Male,
        Female
    }

    [DataModelClass]
    public class TestPerson
    {
        public string FirstName { get; set; }

        public TestGender Gender { get; set; }
    }

    /// <summary>
    /// Current model version 3. OldRemark exists only up to version 2, Amount only from version 3.
    /// </summary>
    [DataModelClass]
    [DataModelVersion(3)]
    public class TestDossier
    {
        [DataModelCurrentVersion]
        public int Version { get; set; }

        [DataModelRequired]
        public string Name { get; set; }

        public int Count { get; set; }

        [DataModelValidToVersion(2)]
        public string OldRemark { get; set; }

        [DataModelValidFromVersion(3)]
        public decimal Amount { get; set; }

        public TestPerson Leading { get; set; }

        public List<TestPerson> Children { get; set; } = new List<TestPerson>();

        public List<int> Years { get; set; } = new List<int>();
    }

    public class DataModelSerializerTests
    {
        private static DataModelSerializer<TestDossier> Serializer => DataModelSerializer<TestDossier>.Instance;

        [Fact]
        public void RoundTripKeepsValuesAndWritesOnlyPropertiesOfTheCurrentVersion()
        {
            var dossier = new TestDossier
            {
                Name = "Muster",
                Count = 2,
                OldRemark = "gone since version 3",
                Amount = 1234.5m,
                Leading = new TestPerson { FirstName = "Anna", Gender = TestGender.Female },
                Children = { new TestPerson { FirstName = "Ben" }, new TestPerson { FirstName = "Cleo", Gender = TestGender.Female } },
                Years = { 2019, 2020 }
            };

            string xml = Serializer.Serialize(dossier);
            TestDossier read = Serializer.Deserialize(xml);

            // Serialize stamps the current model version into the object itself, not only into the
            // XML.
            Assert.Equal(3, dossier.Version);
            // OldRemark is set, yet left out because the written version is 3.
            Assert.DoesNotContain("OldRemark", xml);
            Assert.Equal(3, read.Version);
            Assert.Equal("Muster", read.Name);
            Assert.Equal(1234.5m, read.Amount);
            Assert.Null(read.OldRemark);
            Assert.Equal(TestGender.Female, read.Leading.Gender);
            Assert.Equal(new[] { "Ben", "Cleo" }, read.Children.Select(c => c.FirstName));
            Assert.Equal(new[] { 2019, 2020 }, read.Years);
        }

        [Fact]
        public void OlderDocumentReadsOnlyThePropertiesOfItsVersion()
        {
            // A version 2 document. OldRemark is read, while Amount is skipped and keeps its
            // default because it only exists from version 3.
            const string xml = "<TestDossier><Version>2</Version><Name>Alt</Name><OldRemark>kept</OldRemark><Amount>99</Amount></TestDossier>";

            TestDossier read = Serializer.Deserialize(xml);

            Assert.Equal("kept", read.OldRemark);
            Assert.Equal(0m, read.Amount);
        }

        [Fact]
        public void UnknownElementIsIgnoredAndUnreadableOptionalValueBecomesTechnicalWarning()
        {
            // Unknown is skipped silently, and "many" cannot be read into the optional int Count.
            const string xml = "<TestDossier><Version>3</Version><Name>Muster</Name><Unknown>x</Unknown><Count>many</Count><Amount>7</Amount></TestDossier>";
            var errorLogger = new ErrorLogger();

            TestDossier read = Serializer.Deserialize(xml, errorLogger);

            Assert.Equal("Muster", read.Name);
            Assert.Equal(7m, read.Amount);
            // An unreadable optional value leaves the property at its default and yields exactly
            // one warning naming the object and property, with no error.
            Assert.Equal(0, read.Count);
            TechnicalWarning warning = Assert.Single(errorLogger.TechnicalWarnings);
            Assert.Same(read, warning.DataObject);
            Assert.Equal("Count", warning.PropertyInfo.Name);
            Assert.Empty(errorLogger.Errors);
        }

        [Fact]
        public void UnreadableItemOfAnOptionalNumberListBecomesZero()
        {
            // The second Int32 item is not a number.
            const string xml = "<TestDossier><Version>3</Version><Name>Muster</Name><Years><Int32>2019</Int32><Int32>x</Int32></Years></TestDossier>";

            TestDossier read = Serializer.Deserialize(xml);

            // The bad item keeps its slot as 0, so list positions stay the same.
            Assert.Equal(new[] { 2019, 0 }, read.Years);
        }

        [Fact]
        public void MissingRequiredElementFailsTheRead()
        {
            const string xml = "<TestDossier><Version>3</Version><Count>1</Count></TestDossier>";
            var errorLogger = new ErrorLogger();

            // Pins the culture so the message text below is the same on every machine.
            using (new TemporaryLanguageSwitcher(CultureInfo.InvariantCulture))
            {
                // Name is required and missing, so the read throws and also logs the same text as
                // an error.
                var exception = Assert.Throws<SerializeException>(() => Serializer.Deserialize(xml, errorLogger));

                Assert.Equal("Der Knoten 'Name' wurde in der Übergabedatei nicht gefunden.", exception.Message);
                Assert.Equal(exception.Message, Assert.Single(errorLogger.Errors));
            }
        }

        [Fact]
        public void WrongRootElementIsNotReadable()
        {
            // The root element must be named after the model class, TestDossier.
            Assert.False(Serializer.CanRead(new XElement("Dossier", new XElement("Name", "x")).ToString()));
        }
    }
}
