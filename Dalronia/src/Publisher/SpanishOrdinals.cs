/*
 * Supplies Spanish ordinal words to OrdinalWordTable by filling its Names map with one word per
 * number.
 */
namespace Dalronia.Publisher
{
    class SpanishOrdinals: OrdinalWordTable
    {
        /// <summary>
        /// Keys run from 1 to 20 one by one, then every multiple of ten from 30 to 100. Numbers in
        /// between, such as 21 or 35, have no entry of their own in this table.
        /// </summary>
        protected override void FillNames()
        {
            Names.Add(1, "Primero");
            Names.Add(2, "Segundo");
            Names.Add(3, "Tercero");
            Names.Add(4, "Cuarto");
            Names.Add(5, "Quinto");
            Names.Add(6, "Sexto");
            Names.Add(7, "S\u00e9ptimo");
            Names.Add(8, "Octavo");
            Names.Add(9, "Noveno");
            Names.Add(10, "D\u00e9cimo");

            Names.Add(11, "Und\u00e9cimo");
            Names.Add(12, "Duod\u00e9cimo");
            Names.Add(13, "Decimotercero");
            Names.Add(14, "Decimocuarto");
            Names.Add(15, "Decimoquinto");
            Names.Add(16, "Decimosexto");
            Names.Add(17, "Decimos\u00e9ptimo");
            Names.Add(18, "Decimoctavo");
            Names.Add(19, "Decimonoveno");
            Names.Add(20, "Vig\u00e9simo");

            Names.Add(30, "Trig\u00e9simo");
            Names.Add(40, "Cuadrag\u00e9simo");
            Names.Add(50, "Quincuag\u00e9simo");
            Names.Add(60, "Sexag\u00e9simo");
            Names.Add(70, "Septuag\u00e9simo");
            Names.Add(80, "Octog\u00e9simo");
            Names.Add(90, "Nonag\u00e9simo");
            Names.Add(100, "Cent\u00e9simo");
        }
    }
}
