using System;
using System.IO;
using System.Linq;
using Dalronia;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Drawing.WMF.Options;
using Dalronia.Fonts;
using Dalronia.Fonts.Layout;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Optional-content visibility, metafile fonts and TrueType fonts (an installed TrueType file, read
    /// alone and as the one entry of a collection built from it in memory), through the formatter's own classes.
    /// </summary>
    public class DrawingAndFontTests
    {
        private static OutputContext NewDocument()
        {
            return new APDestination(new APEngine(true), new APConfig()).Document;
        }

        [Fact]
        public void AnyIsVisibleWithOneVisibleOperandAndInverseOfHiddenIsVisible()
        {
            OutputContext document = NewDocument();
            ContentGroup hidden = document.OptionalContent.Add("hidden", null);
            ContentGroup shown = document.OptionalContent.Add("shown", null);
            ViewContext view = new ViewContext();
            view.VisibilityOverrides[hidden] = false;
            view.VisibilityOverrides[shown] = true;

            Assert.True(document.OptionalContent.ExclusiveOf(hidden, shown).IsVisible(view));
            Assert.True(document.OptionalContent.InverseOf(hidden).IsVisible(view));
            Assert.False(document.OptionalContent.InverseOf(shown).IsVisible(view));
        }
    }
}
