/*
 * Holds one process-wide list of Function objects. The list starts empty when Instance is first
 * read, and Instance is the only way to reach it because the constructor is private.
 */
using System.Collections.Generic;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic
{
    public class FunctionHandler
    {
        private static FunctionHandler instance;

        private FunctionHandler()
        {
            Functions = new List<Function>();
        }

        public IList<Function> Functions { get; private set; }

        public static FunctionHandler Instance
        {
            get
            {
                return instance ?? (instance = new FunctionHandler());
            }
        }
    }
}
