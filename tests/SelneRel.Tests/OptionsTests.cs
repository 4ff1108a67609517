using LorroTia.SelneRel.ViewModel.Options;
using Xunit;

namespace SelneRel.Tests
{
    /// <summary>
    /// The options window saves each page's view model; a page opened afterwards shows what was saved.
    /// (The protocol and general pages reach message boxes of WPF when they save or load, so they
    /// cannot run here.)
    /// </summary>
    public class OptionsTests
    {
        [Fact]
        public void PersonalDataChangedOnThePersonalizationPageIsSaved()
        {
            var page = new PersonalizationOptionsViewModel { FirstName = "Anna", Name = "Muster", Email = "anna.muster@example.com" };

            page.Save();

            var reopened = new PersonalizationOptionsViewModel();
            Assert.Equal("Anna", reopened.FirstName);
            Assert.Equal("Muster", reopened.Name);
            Assert.Equal("anna.muster@example.com", reopened.Email);
        }
    }
}
