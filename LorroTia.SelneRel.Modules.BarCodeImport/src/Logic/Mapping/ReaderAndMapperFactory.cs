/*
 * Picks, for a taxation canton and its scanned barcode data, the reader that parses the raw data
 * and the canton mapper that turns it into a dossier, then returns both inside a TaxReturnMapper.
 * Parsing happens here, while the mapper is built, so reader errors surface from GetMapper rather
 * than from the later Read call. Bern, Luzern and Zürich need further choices and go through
 * private helpers. Solothurn and Vaud are built inline. Callers reach the one shared instance
 * through Instance.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using VaudTaxFile = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax.File;
using Ech2013Message = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.message;
using Ech2015Message = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.message;
using Ech0119V3Message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.message;
using CantonType = LorroTia.SelneRel.BusinessObjects.CantonType;
using Ech0119V4Message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// Instantiates the correct mapper and file readers depending on the canton and the scanned barcode data.
    /// </summary>
    public class ReaderAndMapperFactory
    {
        /// <summary>
        /// ExecutionAndPublication means the factory is built only once, even when several import
        /// tasks first touch Instance at the same moment.
        /// </summary>
        private static readonly Lazy<ReaderAndMapperFactory> instance =
        new Lazy<ReaderAndMapperFactory>(() => new ReaderAndMapperFactory(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Private, so Instance is the only way to get the factory.
        /// </summary>
        private ReaderAndMapperFactory()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static ReaderAndMapperFactory Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Initializes the correct mapper and file reader depending on the canton and the scanned barcode data.
        /// </summary>
        /// <param name="canton">Taxation canton.</param>
        /// <param name="barcodeData">The barcode data.</param>
        /// <returns>Returns the correct mapper with its internal file readers.</returns>
        /// <exception cref="NotImplementedException">When no mapper for the specified canton is implemented.</exception>
        public ITaxReturnMapper GetMapper(CantonType canton, BarcodeData barcodeData)
        {
            // A canton with no case here leaves the switch and reaches the exception below.
            switch (canton) {
            case CantonType.BE:
                return this.GetMapperForBern(barcodeData);
            case CantonType.LU:
                return this.GetMapperForLuzern(barcodeData);
            case CantonType.SO:
                // Solothurn and Vaud give the parsed file to TaxReturnMapper, which passes it to
                // CreateDossier when Read runs.
                return new TaxReturnMapper<BarcodeFile>(new Solothurn(), new BarcodeFileReader().Read(barcodeData.Data));
            case CantonType.VD:
                return new TaxReturnMapper<VaudTaxFile>(new Vaud(), new XmlFileReader<VaudTaxFile>().Read(barcodeData.Data));
            case CantonType.ZH:
                return this.GetMapperForZuerich(barcodeData);
            }

            throw new NotImplementedException(Resources.ExceptionTextNoMapperForCanton);
        }

        private ITaxReturnMapper GetMapperForBern(BarcodeData barcodeData)
        {
            // The parsed file goes into the Bern constructor instead, so the wrapper holds null
            // and CreateDossier receives null.
            return new TaxReturnMapper<BarcodeFile>(new Bern(new BarcodeFileData(new BarcodeFileReader().Read(barcodeData.Data))), null);
        }

        private ITaxReturnMapper GetMapperForZuerich(BarcodeData barcodeData)
        {
            // The year thresholds are tested from newest down, so their order matters. For
            // example, 2025 takes this first branch. 2020 skips two branches and uses the version
            // 3 schema with Zuerich18. Any year below 2016 falls through to the 2013 schema with
            // Zuerich15.
            if (barcodeData.TaxYear >= 2023) {
                var file = new XmlFileReader<Ech0119V4Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech0119V4Message>(new Zuerich23(), file);
            } else if (barcodeData.TaxYear >= 2022) {
                var file = new XmlFileReader<Ech0119V4Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech0119V4Message>(new Zuerich22(), file);
            } else if (barcodeData.TaxYear >= 2018) {
                var file = new XmlFileReader<Ech0119V3Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech0119V3Message>(new Zuerich18(), file);
            } else if (barcodeData.TaxYear == 2017) {
                Ech2015Message file = new XmlFileReader<Ech2015Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech2015Message>(new Zuerich17(), file);
            } else if (barcodeData.TaxYear == 2016) {
                Ech2015Message file = new XmlFileReader<Ech2015Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech2015Message>(new Zuerich16(), file);
            } else {
                Ech2013Message file = new XmlFileReader<Ech2013Message>().Read(barcodeData.Data);
                return new TaxReturnMapper<Ech2013Message>(new Zuerich15(), file);

            }
        }

        private ITaxReturnMapper GetMapperForLuzern(BarcodeData barcodeData)
        {
            // Only Barcode raw data is parsed as a barcode file, and every other data type is read
            // as ScanTax XML. Both paths hand the parsed data to the Luzern constructor and leave
            // the wrapper's data null.
            if (barcodeData.RawDataType == BarcodeDataType.Barcode) {
                return new TaxReturnMapper<BarcodeFile>(new Luzern(new BarcodeFileData(new BarcodeFileReader().Read(barcodeData.Data))), null);
            } else {
                return new TaxReturnMapper<ScanTax>(new Luzern(new ScanTaxFileData(new XmlFileReader<ScanTax>().Read(barcodeData.Data))), null);
            }
        }
    }
}
