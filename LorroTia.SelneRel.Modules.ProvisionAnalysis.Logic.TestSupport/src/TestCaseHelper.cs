/*
 * Reads and writes test case containers as JSON text files and loads a provision variant through
 * the data manager's repository singleton. LoadProvisionVariant calls the repository's non-public
 * instance method Load by reflection, passing the file path and null. It then reads the single
 * variant that the repository holds.
 */
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport
{
    public static class TestCaseHelper
    {
        public static TestCaseContainer LoadTestCaseContainer(string file)
        {
            var jsonString = File.ReadAllText(file);
            return JsonSerializer.Deserialize<TestCaseContainer>(jsonString);
        }

        public static void SaveTestCaseContainer(TestCaseContainer testCaseContainer, string file)
        {
            var jsonString = JsonSerializer.Serialize(testCaseContainer, true);
            File.WriteAllText(file, jsonString);
        }

        public static ProvisionVariant LoadProvisionVariant(string txwxFile)
        {
            // Im DataManager ist die Methode private. Wenn man weiterhin das Repository-Pattern in
            // den Tests haben will, müsste die Methode public werden. Alternativ die Methode 2 Zeilen kopieren.
            typeof(Repository).GetMethod("Load", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Repository.Instance, new object[] { txwxFile, null });

            // Single throws when the repository holds no variant or several, so the loaded file
            // must yield exactly one.
            return Repository.Instance.ProvisionVariants.GetProvisionVariants().Single();
        }
    }
}
