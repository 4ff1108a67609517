/*
 * Registers the input readers of an engine's render context, choosing them from a bit mask of
 * enabled features in which each tested bit adds one group of readers. Some readers are built from
 * others, so the order of steps matters. The resolver created for bit 0x8 is handed to the Office
 * reader, and the FO input kept from bit 0x2 decides what bit 0x4000 registers. Image and PDF
 * readers are registered whatever the mask holds.
 */
namespace Dalronia.Publisher
{
    using Dalronia.Publisher.Input;
    using Dalronia.Publisher.Input.Elements;
    using Dalronia.Publisher.Input.WMF;
    using Dalronia.PDF.Input;
    using Dalronia.Xml.FoInput;
    using Dalronia.Xml.Layout;
    using Dalronia.Xml.Svg;
    using Dalronia.Xml.Html;
    using Dalronia.Layout.Formatting;
    using Dalronia.Layout.TextPaths;

    internal class InputChainBuilder
    {
        public static void RegisterInputs(APEngine engine, int features)
        {
            // Stays null unless bit 0x2 is set, and the final block tests it to choose between its
            // Options and a separate AltDocumentReader.
            FoInput2 foInput = null;

            if ((features & 0x2) != 0)
            {
                engine.renderContext.Register(foInput = new FoInput2(engine.renderContext));
            }

            if ((features & 0x4) != 0)
            {
                engine.renderContext.Register(new SvgInput(engine.renderContext));
                engine.renderContext.Register(new SvgzInput());
            }
            if ((features & 0x8000) != 0)
            {
                engine.renderContext.Register(new MathMlInput(engine.renderContext));
            }

            // Stays null unless bit 0x8 is set, and is passed as it stands to OfficeXmlInput
            // below.
            Resolver resolver = null;
            MhtInputHandler mhtHandler;

            if ((features & 0x8) != 0)
            {
                resolver = new Resolver(engine.renderContext);
                // The same Resolver is registered under two interfaces, so the context sees it
                // both as a document source and as a stream source.
                engine.renderContext.Register((IDocumentSource) resolver);
                engine.renderContext.Register((IStreamSource) resolver);
                mhtHandler = new MhtInputHandler(engine.renderContext, resolver);
                engine.renderContext.Register(mhtHandler);
            }

            OfficeXmlInput officeInput;
            bool vmlRegistered;

            // 0x1010 combines bits 0x10 and 0x1000, so the Office reader is built if either bit is
            // set. Which of its parts are then registered depends on bits 0x8 and 0x1000.
            if ((features & 0x1010) != 0)
            {
                officeInput = new OfficeXmlInput(engine.renderContext, resolver);
                vmlRegistered = false;

                if ((features & 0x8) != 0)
                {
                    engine.renderContext.Register(officeInput);
                    engine.renderContext.Register(officeInput.BodyReader);
                    engine.renderContext.Register(officeInput.RelationsReader);
                    engine.renderContext.Register(officeInput.DrawingReader);
                    engine.renderContext.Register(new VmlInput(officeInput.Settings, engine.renderContext));
                    vmlRegistered = true;

                }

                if ((features & 0x1000) != 0)
                {
                    engine.renderContext.Register(officeInput.SharedReader);

                    // vmlRegistered keeps VmlInput from being registered twice when bits 0x8 and
                    // 0x1000 are both set.
                    if (!vmlRegistered)
                    {
                        engine.renderContext.Register(new VmlInput
                            (officeInput.Settings, engine.renderContext));
                    }

                    engine.renderContext.Register(officeInput.ImageReader);
                    engine.renderContext.Register(officeInput.TableReader);
                }
            }

            // One GdiImageFormat instance is both given to WmfInput and registered on its own.
            GdiImageFormat gdiImageFormat = new GdiImageFormat();

            engine.renderContext.Register(new ZImageInput());
            engine.renderContext.Register(new WmfInput(gdiImageFormat));
            engine.renderContext.Register(gdiImageFormat);
            engine.renderContext.Register(new PDFInputFormat());

            if ((features & 0x4000) != 0)
            {

                if (foInput != null)
                {
                    engine.renderContext.Register(foInput.Options);
                }
                else
                {
                    engine.renderContext.Register(new AltDocumentReader(engine.renderContext));
                }
            }
        }
    }
}
