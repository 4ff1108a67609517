/*
 * Turns a parsed HTML-like element tree into flow content, boxes, text styles, tables, page
 * sections and PDF bookmarks for the publishing pipeline. Flags classifies each source node and
 * may load images, embedded documents or form controls into its source attribute. BuildText and
 * FormatElement then give each element its text style and box properties, and ResolveBox picks the
 * box factory. Finish builds the body, splits it wherever an element names a known page, and
 * registers one ContentState per piece with the matching page layout. OnBuildTable turns table
 * children into rows and cells and carries open row spans between rows. The builders and parsers
 * that EnsureBuilder creates are shared by every later call, so it must run before any of them is
 * used.
 */
namespace Dalronia.Xml.Html.Formatting
{
	using Dalronia.Collections;
	using Dalronia.Drawing.Colors;
	using Dalronia.Fonts;
	using Dalronia.Formatting;
	using Dalronia.Formatting.Contents;
	using Dalronia.Formatting.Contents.Positions;
	using Dalronia.Formatting.Layout;
	using Dalronia.Formatting.Writers;
	using Dalronia.Publisher;
	using Dalronia.Publisher.Configuration;
	using Dalronia.Publisher.Input;
	using Dalronia.Publisher.Output;
	using Dalronia.Publisher.Output.Collections;
	using Dalronia.Text;
	using Dalronia.Xml.Alignment.Attributes2;
	using Dalronia.Xml.Attributes;
	using Dalronia.Xml.Css;
	using Dalronia.Xml.Forms.Controls;
	using Dalronia.Xml.Forms.Elements;
	using System;
	using System.Collections.Generic;
	using ElementKind = Dalronia.Formatting.Layout.ElementKind;

	/// <summary>
	/// Its state is built lazily by EnsureBuilder, and its table scratch lists are reused by
	/// OnBuildTable, BuildRowGroup and BuildRow.
	/// </summary>
	internal class ContentFormatter : FlowContentBuilder
	{
		/// <summary>
		/// Returned by GetStyleSheet; it stays null until EnsureBuilder has run.
		/// </summary>
		internal ComputedStyle.StyleBuilder stylesheet;
		/// <summary>
		/// Reused by every FormatElement call: the side builders are loaded with values first, and
		/// then Read produces the border map.
		/// </summary>
		internal Border.BorderReader borderStyles;
		/// <summary>
		/// Reused by FormatElement for the four corner values; FormatElement can set a length on
		/// each side before Parse runs.
		/// </summary>
		private Border2.BorderParser cornerParser;
		/// <summary>
		/// Reused by FormatElement; spacing attributes are written into its side builders before
		/// Parse reads the node's own margins.
		/// </summary>
		private LengthValue.MarginParser marginParser;
		private readonly ElementNode rootNode;
		private readonly HtmlDtdSchema schema;
		private readonly PropertyTable properties;
		private readonly HtmlInputSettings settings;

		/// <summary>
		/// Runs only once per instance, because it returns as soon as ContentBuilder exists.
		/// FormatElement and BuildText call it first, so the shared builders are always ready for
		/// them.
		/// </summary>
		protected internal override void EnsureBuilder()
		{
			if (ContentBuilder != null)
			{
				return;
			}

			// These sets are shared by several builders created below. Each set is seeded with its
			// empty value.
			Set<FuzzyValue.Scalar> scalars = new Set<FuzzyValue.Scalar> { (FuzzyValue.Scalar)FuzzyValue.Empty };
			Set<FuzzyValue.Data> data = new Set<FuzzyValue.Data> { FuzzyValue.EmptyData };
			Set<FontFamilyChain> families = new Set<FontFamilyChain>();
			Set<FontDescriptor> fonts = new Set<FontDescriptor>();
			Set<TextStyle> styles = new Set<TextStyle>();
			Layout = new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, FuzzyValue.EmptyData), scalars, (FuzzyValue.Scalar)FuzzyValue.Empty);
			FontDescriptor.FontDescriptorBuilder fontBuilder = new FontDescriptor.FontDescriptorBuilder(fonts, new FontFamilyChain.FontFamilyChainBuilder(families));
			// This data builder starts from NaN and int.MaxValue, unlike the one given to Layout,
			// which starts from EmptyData.
			FuzzyValue.Data.DataBuilder dataBuilder = new FuzzyValue.Data.DataBuilder(data, new FuzzyValue.Data(Double.NaN, int.MaxValue));
			FuzzyValue.Scalar.ScalarBuilder scalarBuilder = new FuzzyValue.Scalar.ScalarBuilder(dataBuilder, scalars, new FuzzyValue.Scalar(dataBuilder.Original, false));
			// The last argument converts pixels to points at 72 per inch. If PixelsPerInch is 96,
			// the factor is 0.75.
			ContentBuilder = new TextStyle.TextStyleBuilder(styles, null, scalarBuilder, fontBuilder, (FontsSettings)Output.Resources.Configuration[Dalronia.Configuration.SettingsSection.FontsSettings], 72d / GeneralSettings.PixelsPerInch);
			// Default text style: the Times family, size 10, weight 400, stretch 100 and normal
			// style. Every BuildText call starts from the style created here, with these defaults.
			ContentBuilder.FontDescriptor.Families.Add("Times");
			ContentBuilder.Shadow = TextOptions.FindPattern("en", CharWidthTable.Zyyy, "US");
			ContentBuilder.FontSize = 10;
			ContentBuilder.LineHeight = Double.NaN;
			ContentBuilder.FontDescriptor.Stretch = 100;
			ContentBuilder.FontDescriptor.Style = Dalronia.Fonts.FontStyle.Normal;
			ContentBuilder.FontDescriptor.Stretch2 = Hinting.Normal;
			ContentBuilder.FontDescriptor.Weight = 400;
			ContentBuilder.Spacing = ScriptClass.Normal;
			ContentBuilder.Decoration = CaseMode.None;
			ContentBuilder.IsPositioned = true;
			ContentBuilder.IsSpaced = true;
			ContentBuilder.Justification = BreakClass.Normal;
			ContentBuilder.Data.Data.Set(11.47, true, true, true, 1);
			// The default style is created once and then set as the builder's Base. Reset clears
			// the working values, so later BuildText calls start from this base.
			TextTarget = ContentBuilder.Create();
			ContentBuilder.Base = TextTarget;
			ContentBuilder.Reset();
			FuzzyValue.Data emptyData = FuzzyValue.EmptyData;
			FuzzyValue.Scalar emptyScalar = (FuzzyValue.Scalar)FuzzyValue.Empty;
			// One length builder for each of the four sides. All of them draw on the same data and
			// scalar sets, and only the second is created with isLocked set.
			marginParser = new LengthValue.MarginParser(new SideSet<LengthValue.LengthBuilder>(new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, emptyData), scalars, emptyScalar)), new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, emptyData), scalars, emptyScalar)) { isLocked = true }, new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, emptyData), scalars, emptyScalar)), new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, emptyData), scalars, emptyScalar))));
			Set<Border2> corners = new Set<Border2> { Border2.Empty };
			cornerParser = new Border2.BorderParser(new SideSet<Border2.BorderBuilder>(new Border2.BorderBuilder(corners), new Border2.BorderBuilder(corners), new Border2.BorderBuilder(corners), new Border2.BorderBuilder(corners)));
			Set<Border> borders = new Set<Border>();
			borders.Add(Border.Empty);
			// Every side's border builder is given the medium border width from the HTML input
			// settings.
			double mediumWidth = settings.BorderMedium;
			borderStyles = new Border.BorderReader(new SideSet<Border.BorderBuilder>(new Border.BorderBuilder(borders, mediumWidth), new Border.BorderBuilder(borders, mediumWidth), new Border.BorderBuilder(borders, mediumWidth), new Border.BorderBuilder(borders, mediumWidth)));
			// The style builder gets a style created by itself as its parent, so it has a non-null
			// parent from the start.
			stylesheet = new ComputedStyle.StyleBuilder(null, null, null, null);
			stylesheet.SetParent(stylesheet.Create());
		}

		/// <summary>
		/// Builds margins, corners and borders for one box. Each of the three parts is either
		/// computed or replaced by a default, as the apply flags choose. The result is a plain
		/// BoxProperties only when both borders and corners are the shared empty instances;
		/// otherwise it is a BorderedCellLayout that carries them.
		/// </summary>
		internal BoxProperties FormatElement(IXmlNode node, TableBox box, bool isFirst, bool isLast, bool applyMargins, bool applyBorders, bool applyCorners, CellState state)
		{
			EnsureBuilder();
			// Converts the pixel attribute values below into points. At 96 pixels per inch, an
			// hspace of 8 gives a fixed left and right margin of 6.
			double scale = 72d / GeneralSettings.PixelsPerInch;
			SideSet<LengthValue> margins;
			if (applyMargins)
			{
				bool hasSpacing = false;
				// Only the two element codes below turn their spacing attributes into fixed
				// margins. hspace is used only when it is positive, but vspace is used for any
				// value, including zero.
				if (node.Name != null)
				{
					switch (node.Name.HashKey)
					{
						case 2666:
						case 3708:
							{
								NumberAttribute vspace = node.Attributes.Get(5964) as NumberAttribute;
								NumberAttribute hspace = node.Attributes.Get(2576) as NumberAttribute;
								if (hspace != null && hspace.Number > 0)
								{
									marginParser.Builders[box.Edges.Left].SetFixed(hspace.Number * scale, 0);
									marginParser.Builders[box.Edges.Right].SetFixed(hspace.Number * scale, 0);
									hasSpacing = true;
								}

								if (vspace != null)
								{
									marginParser.Builders[box.Edges.Top].SetFixed(vspace.Number * scale, 0);
									marginParser.Builders[box.Edges.Bottom].SetFixed(vspace.Number * scale, 0);
									hasSpacing = true;
								}

								break;
							}
					}
				}

				// hasSpacing tells Parse that fixed margins were already loaded into the builders
				// for this node.
				margins = marginParser.Parse(node, box, box.Parent.Edges, isFirst, isLast, hasSpacing);
			}
			else
			{
				// With margins off, default margins are still computed, using the first and last
				// flags and the parent's edges.
				margins = marginParser.CreateDefault(isFirst, box.Parent.Edges, isLast);
			}

			SideMap<Border2> corners;
			if (applyCorners)
			{
				bool hasCorners = false;
				if (node.Name != null)
				{
					// For the two cell codes, the nearest ancestor with code 5310 is found. Its
					// attribute 761 becomes a corner length on all four sides. If there is no such
					// ancestor or no such attribute, Parse gets hasCorners false.
					switch (node.Name.HashKey)
					{
						case 5446:
						case 5544:
							{
								IXmlNode table = node.Parent;
								while (table != null && table.Name.HashKey != 5310)
								{
									table = table.Parent;
								}

								if (table != null)
								{
									NumberAttribute spacing = table.Attributes.Get(761) as NumberAttribute;
									if (spacing != null)
									{
										cornerParser.Builders[box.Edges.Left].SetLength(spacing.Number * scale, 0);
										cornerParser.Builders[box.Edges.Right].SetLength(spacing.Number * scale, 0);
										cornerParser.Builders[box.Edges.Top].SetLength(spacing.Number * scale, 0);
										cornerParser.Builders[box.Edges.Bottom].SetLength(spacing.Number * scale, 0);
										hasCorners = true;
									}
								}

								break;
							}
					}
				}

				corners = cornerParser.Parse(node, box, hasCorners);
			}
			else
			{
				corners = BoxProperties.EmptyCorners;
			}

			SideMap<Border> borders;
			// A body box inside a row with a previous cell state gets dotted over and under
			// borders. Their lengths are the previous value minus the current value on each side;
			// for example, 12 and 8 give 4. The node itself is not read here, since Read gets
			// null.
			if (box.Definition.type == ElementKind.Body && box.Parent.Definition.type == ElementKind.Row && state.previous != null)
			{
				WritingOrientation orientation = box.Parent.Edges;
				borderStyles.Builders[orientation.Over].SetLength(state.previous[orientation.Over] - state.Current[orientation.Over], 1);
				borderStyles.Builders[orientation.Over].SetStyle(Dalronia.Formatting.BorderStyle.Dotted, 1);
				borderStyles.Builders[orientation.Under].SetLength(state.previous[orientation.Under] - state.Current[orientation.Under], 1);
				borderStyles.Builders[orientation.Under].SetStyle(Dalronia.Formatting.BorderStyle.Dotted, 1);
				borders = borderStyles.Read(null, box, true);
			}
			else if (applyBorders)
			{
				bool hasBorder = false;
				if (node.Name != null)
				{
					// For the same two element codes used for spacing, a positive attribute 540
					// gives solid black borders of that width in points. Otherwise a body box gets
					// a one-pixel border in a light grey of 0.7 on each channel. In all other
					// cases width stays NaN and no border is preset.
					switch (node.Name.HashKey)
					{
						case 2666:
						case 3708:
							{
								NumberAttribute border = node.Attributes.Get(540) as NumberAttribute;
								double width = Double.NaN;
								ColorValue color = null;
								if (border != null && border.Number > 0)
								{
									width = border.Number * scale;
									// A three-element zero array is black in sRGB.
									color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
								}
								else if (box.Definition.Type == ElementKind.Body)
								{
									width = scale;
									color = new ColorValue(SRgbColorSpace.Instance, new double[] { 0.7d, 0.7d, 0.7d });
								}

								if (!Double.IsNaN(width))
								{
									hasBorder = true;
									borderStyles.Builders[Side.Top].SetStyle(Dalronia.Formatting.BorderStyle.Solid, 0);
									borderStyles.Builders[Side.Top].SetColor(color, 0);
									borderStyles.Builders[Side.Top].SetLength(width, 0);
									borderStyles.Builders[Side.Bottom].SetStyle(Dalronia.Formatting.BorderStyle.Solid, 0);
									borderStyles.Builders[Side.Bottom].SetColor(color, 0);
									borderStyles.Builders[Side.Bottom].SetLength(width, 0);
									borderStyles.Builders[Side.Left].SetStyle(Dalronia.Formatting.BorderStyle.Solid, 0);
									borderStyles.Builders[Side.Left].SetColor(color, 0);
									borderStyles.Builders[Side.Left].SetLength(width, 0);
									borderStyles.Builders[Side.Right].SetStyle(Dalronia.Formatting.BorderStyle.Solid, 0);
									borderStyles.Builders[Side.Right].SetColor(color, 0);
									borderStyles.Builders[Side.Right].SetLength(width, 0);
								}

								break;
							}
					}
				}

				// hasBorder tells Read whether all four sides were preset above, before the node's
				// own border properties are applied.
				borders = borderStyles.Read(node, box, hasBorder);
			}
			else
			{
				borders = BoxProperties.EmptyBorders;
			}

			// Reference equality with the shared empty instances decides whether the lighter
			// BoxProperties is enough.
			if (System.Object.ReferenceEquals(borders, BoxProperties.EmptyBorders) && System.Object.ReferenceEquals(corners, BoxProperties.EmptyCorners))
			{
				return new BoxProperties(box, new Thickness(), margins);
			}
			else
			{
				return new BorderedCellLayout(box, new Thickness(), margins, borders, corners);
			}
		}

		/// <summary>
		/// Builds a text style for an element by inheriting from parentStyle and the source node.
		/// Font faces and the preformatted flags are set before ApplyAttributes. The legacy size
		/// attribute and the spacing modes are set after it, so they are applied on top of what
		/// ApplyAttributes set.
		/// </summary>
		protected internal override TextStyle BuildText(ContentElement element, TextStyle parentStyle)
		{
			EnsureBuilder();
			ContentBuilder.Parent = parentStyle;
			ContentBuilder.InheritFrom(element.source);
			if (element.source != null)
			{
				// The first pass runs before ApplyAttributes.
				switch (element.source.Name.LocalName.Code)
				{
					case 2164:
						{
							ListAttribute faces = element.source.Attributes[this.Context2.FaceAttribute] as ListAttribute;
							if (faces != null)
							{
								// Each face item is added in list order: generic kinds by their
								// Type code, and named families (Type -2) by their string value.
								foreach (IAttributeValue face in faces.Children)
								{
									switch (face.Type)
									{
										case 3:
											ContentBuilder.FontDescriptor.Families.Add(FontFlags.Cursive);
											break;
										case 4:
											ContentBuilder.FontDescriptor.Families.Add(FontFlags.Fantasy);
											break;
										case 5:
											ContentBuilder.FontDescriptor.Families.Add(FontFlags.Monospace);
											break;
										case 2:
											ContentBuilder.FontDescriptor.Families.Add(FontFlags.SansSerif);
											break;
										case 1:
											ContentBuilder.FontDescriptor.Families.Add(FontFlags.Serif);
											break;
										case -2:
											ContentBuilder.FontDescriptor.Families.Add(new FontFamily(((StringAttribute)face).Value));
											break;
									}
								}
							}

							break;
						}

					case 2328:
						{
							// Only nodes carrying the 4096 depth bit get this treatment, which is
							// the same bit ExpandMarkers sets on some generated marker nodes. Bit
							// 16 is then set on the node and its right padding is forced to zero
							// percent.
							if ((element.source.Depth & 4096) != 0)
							{
								ContentBuilder.IsSpaced = false;
								ContentBuilder.Justification = BreakClass.Preserve;
								element.source.Attributes[properties.PaddingRight] = new NumberAttribute(0, AttributeKind.Percent);
								element.source.Depth |= 16;
							}

							break;
						}
				}
			}

			// Applies the element's own attributes to the builder, between the two passes over the
			// element code.
			ContentBuilder.ApplyAttributes(element.source);
			if (element.source != null)
			{
				switch (element.source.Name.LocalName.Code)
				{
					case 2164:
						{
							ListAttribute size = element.source.Attributes[this.Context2.SizeAttribute] as ListAttribute;
							if (size != null)
							{
								// The second list item is the size number, and the first item's
								// Type tells a relative size (Type 1) from an absolute one. A
								// value of 0 gives 3 whatever the sign. A relative +2 gives 5,
								// which maps to identifier 6, and a relative -4 gives -1, which is
								// clamped to identifier 2.
								IntegerAttribute value = (IntegerAttribute)size.Children[1];
								int fontSize;
								if (value.Value == 0)
								{
									fontSize = 3;
								}
								else if (size.Children[0].Type == 1)
								{
									fontSize = 3 + value.Value;
								}
								else
								{
									fontSize = value.Value;
								}

								// Legacy sizes 1 to 7 map to identifiers 2 to 7; sizes 6 and 7
								// both give 7. Values below 1 or above 7 are clamped to the
								// nearest end.
								switch (fontSize)
								{
									case 1:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(2, null));
										break;
									case 2:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(3, null));
										break;
									case 3:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(4, null));
										break;
									case 4:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(5, null));
										break;
									case 5:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(6, null));
										break;
									case 6:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(7, null));
										break;
									case 7:
										ContentBuilder.ApplyFontSize(new IdentifierAttribute(7, null));
										break;
									default:
										if (fontSize < 1)
										{
											ContentBuilder.ApplyFontSize(new IdentifierAttribute(2, null));
										}
										else if (fontSize > 7)
										{
											ContentBuilder.ApplyFontSize(new IdentifierAttribute(7, null));
										}

										break;
								}
							}

							break;
						}
					case 627:
						{
							ContentBuilder.Spacing = ScriptClass.Preserve;
							break;
						}

					// For this code the text is fully preserved: spacing is preserved, positioning
					// and spacing are off, and breaks are preserved.
					case 4098:
						{
							ContentBuilder.Spacing = ScriptClass.Preserve;
							ContentBuilder.IsPositioned = false;
							ContentBuilder.IsSpaced = false;
							ContentBuilder.Justification = BreakClass.Preserve;
							break;
						}
				}
			}

			return ContentBuilder.Create();
		}

		/// <summary>
		/// Tag lookups in this class go through this table. BuildPageReference compares page names
		/// by reference, so those names have to be the Tag instances returned here.
		/// </summary>
		private readonly TagTable tags = new TagTable(7, true);
		/// <summary>
		/// Scratch lists shared by the table methods. columnSpans and pendingCells are cleared at
		/// the start of OnBuildTable, and each use of elementBuffer removes what it added.
		/// </summary>
		private readonly List<int> columnSpans = new List<int>();
		private readonly List<TableCollection.TableCell> pendingCells = new List<TableCollection.TableCell>();
		private readonly List<ContentElement> elementBuffer = new List<ContentElement>();

		public ContentFormatter(ElementNode rootNode, HtmlDtdSchema schema, PropertyTable properties, InputFormatRegistry publisherSettings, IOutputContext output, BoundingRect context)
			: base(rootNode.Info.Source, output, context, publisherSettings)
		{
			this.rootNode = rootNode;
			this.schema = schema;
			this.properties = properties;
			// The HTML input settings are read once here. The page size, crop margins and medium
			// border width are all taken from them.
			this.settings = (HtmlInputSettings)output.Resources.Configuration[Dalronia.Configuration.SettingsSection.HtmlInputSettings];
		}

		/// <summary>
		/// Returns null when the document has no page rules. Otherwise it maps each named page rule
		/// to a page reference, and Split and Finish look these up by name. Every layout shares one
		/// body region, with the source node as its XmlSource.
		/// </summary>
		private ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>> BuildNamedPageLayouts(IXmlNode source)
		{
			if (this.rootNode.Info.TextState.Pages.Count == 0)
			{
				return null;
			}

			var pageBounds = new Thickness(0, 0, this.settings.Page.Width, this.settings.Page.Height);
			var margins = this.settings.Page.CropMargins;

			var bodyTag = tags.LookupTag("body");
			var region = new ContentRegion(bodyTag, new Thickness(), Anchor.Start) { XmlSource = source };
			var entries = new List<FlowEntry> { new FlowEntry(bodyTag, region) };
			var regions = new ChainedDictionary<Tag, ContentRegion> { { region.Name, region } };

			var layouts = new ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>>();
			ContentLayout.Reference reference;
			foreach (PageNode page in this.rootNode.Info.TextState.Pages)
			{
				if (page.Name != null)
				{
					reference = BuildPageReference(page.Name, pageBounds, margins, regions, entries);
					layouts.Add(page.Name, new RangeMap<ContentLayout.Reference>(0, reference));
				}
			}

			return layouts;
		}

		/// <summary>
		/// Builds the layout used when no named page applies. Without page rules it is one plain
		/// page of the configured size. With page rules it is built from the unnamed rules by
		/// BuildPageReference with a null name.
		/// </summary>
		private RangeMap<ContentLayout.Reference> BuildDefaultPageLayout(IXmlNode source)
		{
			var reference = new ContentLayout.Reference();
			var pageBounds = new Thickness(0, 0, this.settings.Page.Width, this.settings.Page.Height);
			var margins = this.settings.Page.CropMargins;

			var bodyTag = tags.LookupTag("body");
			var region = new ContentRegion(bodyTag, new Thickness(), Anchor.Start) { XmlSource = source };
			var entries = new List<FlowEntry> { new FlowEntry(bodyTag, region) };
			var regions = new ChainedDictionary<Tag, ContentRegion> { { region.Name, region } };

			if (this.rootNode.Info.TextState.Pages.Count == 0)
			{
				reference.Add(new ContentLayout(pageBounds.Clone(), margins.Clone(), regions, entries));
			}
			else
			{
				reference = BuildPageReference(null, pageBounds, margins, regions, entries);
			}

			return new RangeMap<ContentLayout.Reference>(0, reference);
		}

		/// <summary>
		/// Collects the page rules whose name is the same Tag instance as name (null means the
		/// unnamed rules) into slots 0 to 3 by scope. A later rule with the same scope replaces an
		/// earlier one. Three page layouts are then added, each with its own clones of bounds and
		/// margins.
		/// </summary>
		private ContentLayout.Reference BuildPageReference(Tag name, Thickness pageBounds, Thickness margins, ChainedDictionary<Tag, ContentRegion> regions, List<FlowEntry> entries)
		{
			var pages = new PageNode[4];
			var reference = new ContentLayout.Reference();

			foreach (PageNode page in this.rootNode.Info.TextState.Pages)
			{
				if ((object)page.Name == (object)name)
				{
					switch (page.Scope)
					{
						case Dalronia.Xml.Css.Position.Default2:
							pages[0] = page;
							break;
						case Dalronia.Xml.Css.Position.First:
							pages[1] = page;
							break;
						case Dalronia.Xml.Css.Position.Left:
							pages[2] = page;
							break;
						case Dalronia.Xml.Css.Position.Right:
							pages[3] = page;
							break;
					}
				}
			}

			if (pages[2] != null)
			{
				var bounds = pageBounds.Clone();
				var pageMargins = margins.Clone();
				reference.Add(true, null, null, null, null, null, new ContentLayout(bounds, pageMargins, regions, entries));
			}
			else
			{
				reference.Add(true, null, null, null, null, null, new ContentLayout(pageBounds.Clone(), margins.Clone(), regions, entries));
			}

			reference.Add(false, null, null, null, null, null, new ContentLayout(pageBounds.Clone(), margins.Clone(), regions, entries));
			reference.Add(null, null, true, true, null, null, new ContentLayout(pageBounds.Clone(), margins.Clone(), regions, entries));
			return reference;
		}

		/// <summary>
		/// A text alignment recorded in Tags for the element is used only when a cell state with
		/// text exists. Otherwise the area's own edges are returned unchanged.
		/// </summary>
		private WritingOrientation GetOrientation(ContentElement element, Area area, CellState state)
		{
			TextAlignment alignment;
			if (element != null && state != null && state.Text != null && this.Tags.TryGetValue(element.Id, out alignment))
			{
				return WritingOrientation.Create(area.Edges.Angle, alignment);
			}

			return area.Edges;
		}

		/// <summary>
		/// Chooses the box and content factory for an element. Children of an element whose options
		/// carry a source node get a transparent box. Positioned, non-inline cells get a nested
		/// box. Everything else is chosen by the requested kind. A null element is accepted only
		/// for a line position, and any other unmatched case throws.
		/// </summary>
		public override Area ResolveBox(ContentElement element, Area area, CellState state, ContentPosition position, ElementKind type)
		{
			if (element != null)
			{
				// Options.source is set by Flags for floated nodes. When a non-inline, non-frame
				// grandparent exists, an empty group element is added to it as well.
				if (element.ParentElement2.Options.source != null)
				{
					ContentElement grandParent = element.ParentElement2.ParentElement2;
					if (grandParent != null && !grandParent.Options.IsInline && grandParent.Kind != ElementKind.Frame)
					{
						grandParent.Children4.Add(new ContentElement(null, this, grandParent, null, ElementKind.Group, new ContentKind(null, true, false, false)));
					}

					return new TableBox(this, new HtmlContentFactory(true, false, element.Kind) { Transparent = true }, area, element, element, area.Edges, state);
				}

				// GetCellKind returns 1 unless the node has depth bit 64 and a position type of 3
				// or 4, so only those positioned nodes take this branch.
				int cellKind = this.GetCellKind(element);
				if (cellKind != 1 && cellKind != 2 && !element.Options.IsInline)
				{
					return new TableBox(this, new HtmlContentFactory(element.Options.IsBlock, element.Options.IsInline, element.Kind) { Nested = true }, area, element, element, area.Edges, state);
				}

				switch (type)
				{
					case ElementKind.Section:
						return new TableBox(this, HtmlContentFactory.GroupInline, area, element, area.Edges, state);
					case ElementKind.Field2:
						return new TableBox(this, HtmlContentFactory.DetachedFormatter, area, element, element, area.Edges, state);
					case ElementKind.FieldEnd:
						return new TableBox(this, HtmlContentFactory.DetachedInlineFormatter, area, element, element, area.Edges, state);
					case ElementKind.Group:
						if (element.Options.IsInline)
						{
							return new TableBox(this, HtmlContentFactory.GroupBlock, area, element, this.GetOrientation(element, area, state), state);
						}
						else
						{
							return new TableBox(this, HtmlContentFactory.GroupInline, area, element, area.Edges, state);
						}
					case ElementKind.Frame:
						return new TableBox(this, HtmlContentFactory.SpanFormatter, area, element, area.Edges, state);
					case ElementKind.Image:
						return new TableBox(this, element.Options.IsInline ? HtmlContentFactory.ImageBlock : HtmlContentFactory.ImageInline, area, element, area.Edges, state);
					case ElementKind.Text:
						return new TableBox(this, HtmlContentFactory.Text, area, element, this.GetOrientation(element, area, state), state);
					case ElementKind.Row:
						return new TableBox(this, HtmlContentFactory.TrailingFormatter, area, element, area.Edges, state);
					case ElementKind.Body:
						return new TableBox(this, element.Options.IsBlock ? HtmlContentFactory.TableCellInline : HtmlContentFactory.TableCellBlock, area, element, area.Edges, state);
				}
			}

			// This is also reached by a non-null element whose kind matches none of the cases
			// above.
			if (position is LineContentPosition)
			{
				return new TableBox(this, HtmlContentFactory.LeadingFormatter, area, element, area.Edges, state);
			}

			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// Builds the content tree from the first root child with code 512 and then splits it into
		/// sections by named page. The stack keeps the trailing pieces still to be processed, and
		/// layouts keeps the page layout that applies to each level. Each split pushes a named
		/// layout, and each finished piece pops one.
		/// </summary>
		public override void Finish()
		{
			var wrapper = new ContentElement(this.rootNode, this, null, new List<ContentElement>(), ElementKind.None, ContentKind.Block);
			var body = new ContentElement(null, this, wrapper, new List<ContentElement>(), ElementKind.None, ContentKind.Block);
			IXmlNode source = null;
			foreach (IXmlNode child in this.rootNode.Children)
			{
				if (child.Name.LocalName.Code == 512)
				{
					source = child;
					BuildNodes(child, body, (List<ContentElement>)body.Children4, false);

					break;
				}
			}

			// source stays null when no child with code 512 exists. In that case body has no
			// children and no section is registered.
			var namedLayouts = BuildNamedPageLayouts(source);
			var defaultLayout = BuildDefaultPageLayout(source);
			var stack = new Stack<ContentElement>();
			var layouts = new Stack<RangeMap<ContentLayout.Reference>>();
			layouts.Push(defaultLayout);
			while (body != null)
			{
				ContentElement before, after;
				Tag pageName;
				// Split keeps only the path to the element that names a page inside body, and
				// returns the content before and after it. For body [A, P, B], where P names page
				// "wide": [A] is registered with the current layout, [B] is pushed, and "wide"
				// becomes the layout for the next pass over body, which now holds only P.
				if (Split(body, out before, out after, namedLayouts, out pageName))
				{
					if (after != null)
					{
						stack.Push(after);
					}

					// A section is registered only when the piece has exactly one top child.
					// Markers are expanded in it first, and it is placed in the body region.
					if (before != null && before.Children4.Count == 1)
					{
						var section = new ContentState(this, before, layouts.Peek());
						var atStart = true;
						ExpandMarkers(((List<ContentElement>)before.Children4)[0], ref atStart);
						section.RegisterElement(((List<ContentElement>)before.Children4)[0], tags.LookupTag("body"));
						SectionList.Add(section);
					}

					// body is not replaced here. The next pass splits it again, and the 1024 depth
					// bit set by Split stops the same element from matching twice.
					layouts.Push(namedLayouts[pageName]);
				}
				else
				{
					if (body.Children4.Count == 1)
					{
						var section = new ContentState(this, body, layouts.Peek());
						var atStart = true;
						ExpandMarkers(((List<ContentElement>)body.Children4)[0], ref atStart);
						section.RegisterElement(((List<ContentElement>)body.Children4)[0], tags.LookupTag("body"));
						SectionList.Add(section);
					}

					// The next piece is the latest trailing part, and the layout pushed for the
					// finished piece is popped.
					body = stack.Count > 0 ? stack.Pop() : null;
					layouts.Pop();
				}
			}
		}

		/// <summary>
		/// Walks the tree depth-first. It removes the default top margin from leading block
		/// elements, inserts generated marker content for elements with display type 3 and
		/// attribute 3103, and recurses into floated source elements with a fresh atStart. atStart
		/// stays true until the first block without a source node has been fully walked.
		/// </summary>
		private void ExpandMarkers(ContentElement element, ref bool atStart)
		{
			if (atStart && element.Options.IsBlock && element.Options.source == null && element.Attributes != null)
			{
				element.Attributes.Remove(properties.DefaultMarginTop);
			}

			IAttributeValue display = null, marker = null;
			if (element != null && element.Attributes != null)
			{
				display = properties.Display.GetAttribute(element);
				marker = element.Attributes.Get(3103);
			}

			if (display != null && display.Type == 3 && marker != null)
			{
				// The marker text comes from attribute 3103 and is added to a generated node. That
				// node gets depth 4096 when attribute 3124 has Type 1.
				IXmlNode markerNode = new ElementNode(this.Context2.GeneratedElement, element.source, element.source.Info);
				if (element.Attributes.Get(3124).Type == 1)
				{
					markerNode.Depth = 4096;
				}

				var markerChildren = new List<ContentElement>(1);
				var markerElement = new ContentElement(markerNode, this, element, markerChildren, ElementKind.Group, ContentKind.Inline);
				this.Context2.PcDataElement.CreateNamedInstance(marker.ToString(), false, markerNode, null, element.source.Info);

				// CreateNamedInstance gives the marker node its text child, which is read back
				// here as Children3[0].
				var markerText = new ContentElement(markerNode.Children3[0], this, markerElement, new List<ContentElement>(1), ElementKind.Text, ContentKind.Inline);
				markerChildren.Add(markerText);

				ContentElement frame = null;
				var children = (List<ContentElement>)element.Children4;
				if (element.Children4 == null)
				{
					children = new List<ContentElement>(1);
				}

				// The marker goes into the first frame found along the chain of first children. If
				// there is none, a new block frame holding the marker is inserted as the element's
				// first child.
				if (children.Count > 0)
				{
					frame = FindMarkerFrame(children[0]);
				}

				if (frame == null)
				{
					children.Insert(0, new ContentElement(null, this, element, new List<ContentElement>() { markerElement }, ElementKind.Frame, ContentKind.Block));
				}
				else
				{
					children = (List<ContentElement>)frame.Children4;
					children.Insert(0, markerElement);
				}
			}

			// Children are walked after any marker insertion, so a newly inserted frame is walked
			// too.
			if (element != null && element.Children4 != null)
			{
				foreach (var child in element.Children4)
				{
					ExpandMarkers(child, ref atStart);
				}
			}

			if (atStart && element.Options.IsBlock && element.Options.source == null)
			{
				atStart = false;
			}

			if (element != null && element.Options.source != null)
			{
				var sourceStart = true;
				ExpandMarkers((ContentElement)element.Options.source, ref sourceStart);
			}
		}

		/// <summary>
		/// Follows first children down until it finds a frame. An image or row on the path ends the
		/// search with null.
		/// </summary>
		private static ContentElement FindMarkerFrame(ContentElement element)
		{
			switch (element.Kind)
			{
				case ElementKind.Image:
				case ElementKind.Row:
					return null;
				case ElementKind.Frame:
					return element;
			}

			var children = element.Children4 as List<ContentElement>;
			if (children != null && children.Count > 0)
			{
				return FindMarkerFrame(children[0]);
			}

			return null;
		}

		protected override bool IsStaticContent(ContentElement element)
		{
			return false;
		}

		/// <summary>
		/// Searches current depth-first for an element whose page attribute names a key in
		/// namedLayouts and that lacks depth bit 1024. That element is marked with the bit, and its
		/// ancestors are cut around it. Each level's preceding siblings go into a clone returned as
		/// before, its following siblings into a clone returned as after, and only the path to the
		/// match is kept in current.
		/// </summary>
		private bool Split(ContentElement current, out ContentElement before, out ContentElement after, IDictionary<Tag, RangeMap<ContentLayout.Reference>> namedLayouts, out Tag pageName)
		{
			before = after = null;
			pageName = null;

			var hasPage = false;
			if (current.source != null)
			{
				var page = current.source.Attributes[this.properties.Page];
				// A page attribute of Type 1 means no page name is given.
				if (page.Type != 1)
				{
					hasPage = true;
				}

				if (hasPage)
				{
					pageName = tags.LookupTag(((StringAttribute)page).Value);
					if (namedLayouts.ContainsKey(pageName) && (current.source.Depth & 1024) == 0)
					{
						current.source.Depth |= 1024;
						return true;
					}
				}
			}

			// Rows are never searched, so a page name inside a table does not cause a split.
			if (current.Kind == ElementKind.Row)
			{
				return false;
			}

			var children = current.Children4 as List<ContentElement>;
			if (children == null)
			{
				return false;
			}

			for (int index = 0; index < children.Count; index++)
			{
				var child = children[index];
				ContentElement childBefore, childAfter;
				if (Split(child, out childBefore, out childAfter, namedLayouts, out pageName))
				{
					if (childBefore != null || index > 0)
					{
						// For [A, P, B] with P at index 1, before receives A and any before-part
						// of P, the first entry is removed, and index becomes 0, so current now
						// holds [P, B].
						before = current.Clone(new List<ContentElement>(index + 1));
						for (int i = 0; i < index; i++)
						{
							children[i].Attach(before);
						}

						if (childBefore != null)
						{
							childBefore.Attach(before);
						}

						if (index > 0)
						{
							children.RemoveRange(0, index);
						}

						index = 0;
					}

					// Continuing the example, after receives any after-part of P and then B. B is
					// removed, so current keeps only [P].
					if (childAfter != null || index < children.Count - 1)
					{
						after = current.Clone(new List<ContentElement>(children.Count - index));
						if (childAfter != null)
						{
							childAfter.Attach(after);
						}

						for (int i = index + 1; i < children.Count; i++)
						{
							children[i].Attach(after);
						}

						if (index < children.Count - 1)
						{
							children.RemoveRange(index + 1, children.Count - index - 1);
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true only for an enabled named-value source whose white-space,
		/// white-space-collapse and text-wrap properties all have Type 1.
		/// </summary>
		protected override bool TryPlaceNode(ContentElement element, bool isFirst)
		{
			var text = element.source as INamedValue;
			if (text != null && text.IsEnabled &&
				this.properties.WhiteSpace.GetAttribute(element).Type == 1 &&
				this.properties.WhiteSpaceCollapse.GetAttribute(element).Type == 1 &&
				this.properties.TextWrap.GetAttribute(element).Type == 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// An inline group whose children all report IsEmpty, including a group with no children,
		/// is dropped (keep is set to false). Its options are replaced with a ContentKind that
		/// keeps the same source node.
		/// </summary>
		protected override void OnFinalizeNodes(ContentElement element, List<ContentElement> children, ref bool keep)
		{
			if (element.Options.IsInline && element.Kind == ElementKind.Group)
			{
				foreach (ContentElement child in children)
				{
					if (!child.Options.IsEmpty)
					{
						return;
					}
				}

				keep = false;
				element.Options = new ContentKind(element.Options.source, false, false, true);
			}
		}

		/// <summary>
		/// Classifies a source node. It first checks display, then position and float, and then the
		/// element code. From these it sets inline or block options, the element kind, and whether
		/// the node or its children are skipped. Several codes load external or embedded content
		/// and store the result in the node's source attribute. A floated node becomes a
		/// placeholder group whose options carry the node.
		/// </summary>
		protected override void Flags(IXmlNode node, ContentElement parent, bool isNested, out bool isInline, out ContentKind options, out ElementKind kind, out bool skipElement, out bool skipChildren, out bool isDetached)
		{
			skipElement = false;
			isDetached = false;
			skipChildren = false;
			options = null;
			kind = ElementKind.None;
			isInline = false;

			var display = this.properties.Display.GetAttribute(node);
			if (display != null)
			{
				bool handled = true;
				// For the display types marked handled, the method returns right away and the
				// element code is not looked at. Type 17 skips the node and its children. Types 1
				// and 2, and any unlisted type, only preset options and go on.
				switch (display.Type)
				{
					case 2: handled = false; options = ContentKind.Block; break;
					case 1: handled = false; isInline = true; options = ContentKind.Inline; break;
					case 5: options = ContentKind.Block; break;
					case 8: kind = ElementKind.Row; options = ContentKind.Inline; break;
					case 6: options = ContentKind.Block; break;
					case 4: options = ContentKind.Block; break;
					case 17: skipElement = true; skipChildren = true; options = ContentKind.Block; break;
					default: handled = false; break;
				}

				if (handled)
				{
					return;
				}
			}

			var position = this.properties.Position.GetAttribute(node);
			var floating = this.properties.Float.GetAttribute(node);
			int floatType = 0;
			bool isPositioned = false;
			// Position types 3 and 4 mark the node as positioned, and such a node is skipped
			// entirely when its visibility has Type 2. Floats are ignored for positioned nodes.
			if (position != null)
			{
				switch (position.Type)
				{
					case 3:
					case 4:
						isPositioned = true;
						var visibility = this.properties.Visibility.GetAttribute(node);
						if (visibility != null && visibility.Type == 2)
						{
							skipElement = true;
							skipChildren = true;
							options = ContentKind.Block;
							return;
						}

						break;
				}
			}

			if (floating != null && !isPositioned)
			{
				switch (floating.Type)
				{
					case 1:
					case 2:
						floatType = floating.Type;
						// A float turns an inline display into a block.
						if (ReferenceEquals(options, ContentKind.Inline))
						{
							options = ContentKind.Block;
							isInline = false;
						}

						break;
				}
			}

			// Makes isInline agree with whatever options were chosen so far, before the element
			// code adjusts them.
			if (options != null)
			{
				isInline = ReferenceEquals(options, ContentKind.Inline);
			}

			switch (node.Name.LocalName.Code)
			{
				case 1:
				case 627:
					kind = ElementKind.Text; isInline = true; options = ContentKind.Inline; break;

				case 2:
					kind = ElementKind.Group;
					if (options == null || options.IsInline)
					{
						if (isPositioned)
						{
							isInline = false;
							options = ContentKind.Block;
						}
						else
						{
							isInline = true;
							options = ContentKind.Inline;
						}
					}

					break;

				case 3:
				case 37:
				case 361:
				case 407:
				case 421:
				case 464:
				case 854:
				case 916:
				case 1461:
				case 1503:
				case 1775:
				case 2164:
				case 2603:
				case 2734:
				case 2851:
				case 2897:
				case 3000:
				case 4230:
				case 4556:
				case 4559:
				case 4923:
				case 5018:
				case 5160:
				case 5197:
				case 5221:
				case 5253:
				case 5673:
				case 5701:
				case 5878:
					kind = ElementKind.Group;
					if (options == null || options.IsInline)
					{
						isInline = true;
						options = ContentKind.Inline;
					}

					break;

				case 59:
				case 504:
				case 776:
				case 1593:
				case 2015:
				case 2252:
				case 3615:
				case 5633:
					kind = ElementKind.Group;
					if (options == null || options.IsBlock)
					{
						options = ContentKind.Block;
						isInline = false;
					}

					break;

				case 257:
					kind = ElementKind.Body;
					if (options == null || options.IsBlock)
					{
						options = ContentKind.Block;
						isInline = false;
					}
					else
					{
						kind = ElementKind.Group;
					}

					break;

				case 512:
					kind = ElementKind.Group; options = ContentKind.Block; break;

				// These codes are skipped together with all their children.
				case 664:
				case 2467:
				case 2801:
				case 3589:
				case 3822:
				case 3825:
				case 3947:
				case 4616:
				case 5461:
					skipElement = true;
					skipChildren = true;
					break;

				// Always blocks, whatever the display said. The six codes that GetHeadingLevel
				// maps to levels 1 to 6 are among them.
				case 715:
				case 2424:
				case 2425:
				case 2426:
				case 2427:
				case 2428:
				case 2429:
				case 3874:
				case 4098:
					kind = ElementKind.Group; options = ContentKind.Block; isInline = false; break;

				case 1389:
				case 1534:
				case 1603:
				case 1719:
				case 3365:
				case 3742:
				case 5719:
					kind = ElementKind.Group;
					if (options == null)
					{
						options = ContentKind.Block;
						isInline = false;
					}

					break;

				// The align attribute sets the float only when no float is already set and the
				// node is not positioned; the other embedding codes follow the same rule.
				case 1776:
					{
						var align = node.Attributes.Get(90);
						if (align != null && floatType == 0 && !isPositioned)
						{
							switch (align.Type)
							{
								case 1: floatType = 1; break;
								case 2: floatType = 2; break;
							}
						}

						// If the attribute is already a StringSourceAttribute, the node is treated
						// as an image and nothing is loaded again.
						var existing = node.Attributes.Get(5071) as StringSourceAttribute;
						if (existing != null)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
							break;
						}

						var reference = node.Attributes.Get(5071) as PrimitiveAttribute;
						if (reference == null)
						{
							skipElement = true;
							skipChildren = true;
							floatType = 0;
							break;
						}

						InputDocument document = null;
						// The reference is resolved against its source to get the path used for
						// loading. The path is then set back to the raw attribute value for the
						// stored source.
						var path = Dalronia.IO.InputSource.ResolveUri(reference.Value, reference.Source).OriginalString;
						var mimeType = string.Empty;
						IAttributeValue typeAttribute = node.Attributes.Get(5695);
						if (typeAttribute != null)
						{
							mimeType = typeAttribute.ToString();
						}

						var width = node.Attributes.Get(5996) as NumberAttribute;
						var height = node.Attributes.Get(2486) as NumberAttribute;
						BoundingRect bounds = null;
						if (width != null && height != null)
						{
							bounds = new BoundingRect(0, 0, width.GetLength(AttributeKind.Percent, null, null), height.GetLength(AttributeKind.Percent, null, null));
						}

						// The document is loaded only when the MIME type from attribute 5695 is
						// supported, and that type is empty when the attribute is missing. Width
						// and height from attributes 5996 and 2486 are passed as bounds only when
						// both are present.
						if (Output.Resources.Resources.IsMimeTypeSupported(mimeType))
						{
							var input = Dalronia.IO.InputSource.CreateOrLog(path, mimeType, this.Source, reference.Position, this.PublisherSettings.Streams, this.Output.Log);
							if (input != null)
							{
								document = Output.Resources.Resources.LoadDocument(input, this.Output.Log, bounds);
								input.Dispose();
							}
							else
							{
								document = null;
							}

							path = reference.Value;
						}

						// When nothing is loaded, the node and its children are dropped and any
						// float is cancelled.
						if (document == null)
						{
							skipElement = true;
							skipChildren = true;
							floatType = 0;
							break;
						}

						// The first page of the loaded document becomes the node's source, marked
						// as string content.
						node.Attributes[Context2.src] = new StringSourceAttribute(document.Pages[0], path, true);
						if (floatType == 0)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
						}

						break;
					}

				case 2280:
				case 2290:
					options = ContentKind.Block; isInline = false; break;

				case 2328:
					if (options == null)
					{
						options = ContentKind.Inline;
						isInline = true;
					}

					kind = ElementKind.Group;
					break;

				case 2560:
					kind = ElementKind.Group;
					if (options == null || options.IsBlock)
					{
						options = ContentKind.Block;
					}

					break;

				case 2629:
					isInline = true;
					options = ContentKind.Inline;
					skipElement = true;
					skipChildren = true;
					break;

				case 2666:
					{
						var align = node.Attributes.Get(90);
						if (align != null && floatType == 0 && !isPositioned)
						{
							switch (align.Type)
							{
								case 1: floatType = 1; break;
								case 2: floatType = 2; break;
							}
						}

						var image = node.Attributes.Get(5071) as StringSourceAttribute;
						if (image != null)
						{
							if (image.IsStringContent)
							{
								kind = ElementKind.Image;
								skipChildren = true;
							}
							else
							{
								kind = ElementKind.Body;
							}

							if (options == null)
							{
								options = ContentKind.Inline;
								isInline = true;
							}

							break;
						}

						// Unlike the previous case, loading is tried with an empty MIME type and
						// no bounds.
						var reference = node.Attributes.Get(5071) as PrimitiveAttribute;
						InputDocument document = null;
						var path = string.Empty;
						if (reference != null)
						{
							path = Dalronia.IO.InputSource.ResolveUri(reference.Value, reference.Source).OriginalString;
							var input = Dalronia.IO.InputSource.CreateOrLog(path, string.Empty, this.Source, reference.Position, this.PublisherSettings.Streams, this.Output.Log);
							path = reference.Value;
							document = input != null ? Output.Resources.Resources.LoadDocument(input, this.Output.Log, (BoundingRect)null) : null;
						}

						// If the load fails, the alternative text from attribute 142 replaces the
						// node's children, and the node becomes a body with a "#alt" source. Since
						// that source is not string content, the text is laid out as ordinary
						// content. Without alternative text, the node is skipped.
						if (document == null)
						{
							kind = ElementKind.Body;
							options = ContentKind.Inline;
							var alternative = node.Attributes.Get(142);
							if (alternative != null)
							{
								node.Children3.Clear();
								node.Children3.Add(new TextNode(this.Context2.PcDataElement, node, node.Info, alternative.ToString(), false));
								image = new StringSourceAttribute(null, "#alt", false);
							}
							else
							{
								skipElement = true;
								skipChildren = true;
								floatType = 0;
								break;
							}
						}
						else
						{
							image = new StringSourceAttribute(document.Pages[0], path, true);
						}

						node.Attributes[Context2.src] = image;
						if (floatType == 0)
						{
							if (image.IsStringContent)
							{
								kind = ElementKind.Image;
								skipChildren = true;
							}
							else
							{
								kind = ElementKind.Body;
							}

							if (options == null)
							{
								options = ContentKind.Inline;
							}
						}

						break;
					}

				case 2732:
				case 4659:
					// A successful control build is stored as the node's source, vertically
					// centred, flagged with depth bit 128 and laid out as an inline image. The
					// node's children are never built, whether the control was built or not.
					var control = ControlBuilder.BuildControl(node, this.PublisherSettings, this.Source, this.Output.Log, this.Output.Resources.Resources);
					if (control != null)
					{
						node.Attributes[Context2.src] = control;
						node.Attributes[PublisherSettings.XmlIndex.VerticalAlign] = new IdentifierAttribute(2, "middle");
						node.Depth |= 128;
						options = ContentKind.Inline;
						kind = ElementKind.Image;
					}
					else
					{
						skipElement = true;
					}

					skipChildren = true;

					break;

				case 3022:
					// Always a group with any float cancelled. It becomes a block only if no
					// options were set earlier.
					kind = ElementKind.Group; floatType = 0; if (options != null) { break; }
					options = ContentKind.Block; isInline = false; break;

				case 3233:
					skipElement = true;
					options = ContentKind.Block;
					isInline = false;
					break;

				case 3292:
				case 5274:
					{
						var align = node.Attributes.Get(90);
						if (align != null && floatType == 0 && !isPositioned)
						{
							switch (align.Type)
							{
								case 1: floatType = 1; break;
								case 2: floatType = 2; break;
							}
						}

						var existing = node.Attributes.Get(5071) as StringSourceAttribute;
						if (existing != null)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
							break;
						}

						// Nodes with no children are skipped, because the embedded document is
						// loaded from the node's own content.
						if (node.Children3 == null || node.Children3.Count == 0)
						{
							skipElement = true;
							skipChildren = true;
							floatType = 0;
							break;
						}

						InputDocument document = Output.Resources.Resources.LoadXmlElement(node, (StyleSheet)null, this.Output.Log, (BoundingRect)null, (InputDocument)null);
						if (document == null)
						{
							skipElement = true;
							skipChildren = true;
							floatType = 0;
							break;
						}

						// The source name is made from the base URI, line and position of the
						// node.
						node.Attributes[Context2.src] = new StringSourceAttribute(document.Pages[0], string.Format("{0}#{1}#{2}", node.BaseURI, node.LineNumber, node.LinePosition), true);
						if (floatType == 0)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
						}

						break;
					}

				case 3708:
					{
						var align = node.Attributes.Get(90);
						if (align != null && floatType == 0 && !isPositioned)
						{
							switch (align.Type)
							{
								case 1: floatType = 1; break;
								case 2: floatType = 2; break;
							}
						}

						var existing = node.Attributes.Get(5071) as StringSourceAttribute;
						if (existing != null)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
							break;
						}

						// Attribute 1287 is preferred as the reference, with attribute 5695 as its
						// type. Otherwise attribute 857 is used, with attribute 920 as its type.
						bool isData = false;
						var reference = node.Attributes.Get(1287) as PrimitiveAttribute;
						if (reference != null)
						{
							isData = true;
						}
						else
						{
							reference = node.Attributes.Get(857) as PrimitiveAttribute;
						}

						InputDocument document = null;
						var path = string.Empty;
						if (reference != null)
						{
							path = Dalronia.IO.InputSource.ResolveUri(reference.Value, reference.Source).OriginalString;
							var mimeType = string.Empty;
							IAttributeValue typeAttribute = (isData ? node.Attributes.Get(5695) : node.Attributes.Get(920));
							if (typeAttribute != null)
							{
								mimeType = typeAttribute.ToString();
							}

							if (Output.Resources.Resources.IsMimeTypeSupported(mimeType))
							{
								var input = Dalronia.IO.InputSource.CreateOrLog(path, mimeType, this.Source, reference.Position, this.PublisherSettings.Streams, this.Output.Log);
								// Bounds come only from length attributes here, and only when both
								// width and height are present.
								var width = node.Attributes.Get(5996) as LengthAttribute;
								var height = node.Attributes.Get(2486) as LengthAttribute;
								BoundingRect bounds = null;
								if (width != null && height != null)
								{
									bounds = new BoundingRect(0, 0, width.GetLength(AttributeKind.Percent, null, null), height.GetLength(AttributeKind.Percent, null, null));
								}

								if (input != null)
								{
									document = Output.Resources.Resources.LoadDocument(input, this.Output.Log, bounds);
								}

								path = reference.Value;
							}
						}

						// skipChildren is left false, so the node is removed but its children are
						// still built.
						if (document == null)
						{
							skipElement = true;
							floatType = 0;
							break;
						}

						node.Attributes[Context2.src] = new StringSourceAttribute(document.Pages[0], path, true);

						if (floatType == 0)
						{
							kind = ElementKind.Image;
							if (options == null)
							{
								options = ContentKind.Inline;
							}

							skipChildren = true;
						}

						break;
					}

				case 5310:
					{
						var align = node.Attributes.Get(90);
						if (align != null && floatType == 0 && !isPositioned)
						{
							switch (align.Type)
							{
								case 1: floatType = 1; break;
								case 2: floatType = 2; break;
							}
						}

						kind = ElementKind.Row;
						if (options == null)
						{
							options = ContentKind.Block;
						}
					}
					break;

				// Cells are never floated. A cell displayed inline becomes a group instead of a
				// body.
				case 5446:
				case 5544:
					kind = ElementKind.Body;
					floatType = 0;
					if (options == null || options.IsBlock)
					{
						options = ContentKind.Block;
						isInline = false;
					}
					else
					{
						kind = ElementKind.Group;
					}

					break;

				// Unknown codes drop only the node itself. Its children are still built, as block
				// content.
				default:
					skipElement = true;
					options = ContentKind.Block;
					return;
			}

			// When Flags meets the floated node again as its placeholder's own source, the
			// placeholder link is cleared and the node is classified normally as a block. The
			// first time, the node becomes a group placeholder whose options carry the node, and
			// its children are skipped.
			if (floatType != 0)
			{
				if (ReferenceEquals(parent.source, node))
				{
					isInline = false;
					parent.source = null;
				}
				else
				{
					isInline = false;
					kind = ElementKind.Group;
					skipChildren = true;
					options = new ContentKind(node, false, false, true);
				}
			}
		}

		/// <summary>
		/// Code 1 returns the node's Name2 value and code 627 returns a line break. Every other
		/// code has no text.
		/// </summary>
		protected internal override string GetNodeText(ContentElement source)
		{
			switch (source.source.Name.LocalName.Code)
			{
				case 1:
					return ((INamedValue)source.source).Name2;
				case 627:
					return "\n";
			}

			return String.Empty;
		}

		#region Helpers

		/// <summary>
		/// Returns 1 unless depth bit 64 is set; with the bit set, position types 4 and 3 return
		/// themselves and anything else returns 1.
		/// </summary>
		internal int GetCellKind(IXmlNode node)
		{
			if ((node.Depth & 64) == 0)
			{
				return 1;
			}

			switch (this.properties.Position.GetAttribute(node).Type)
			{
				case 4:
					return 4;
				case 3:
					return 3;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Does nothing unless PDF bookmarks are enabled. Each enabled heading level n sets bit 1
		/// &lt;&lt; n, so enabling levels 1 and 3 gives 2 | 8 = 10, which CollectHeadings tests
		/// with the same shift.
		/// </summary>
		protected override void OnWriteOutput(OutputContext context, AnnotationCollection annotations)
		{
			int levels = 0;
			if (!((PdfOutputSettings)Output.Resources.Configuration[Dalronia.Configuration.SettingsSection.PdfOutputSettings]).UseBookmarks)
				return;

			List<IXmlNode> headings = new List<IXmlNode>();
			var hSettings = (HtmlInputSettings)Output.Resources.Configuration[Dalronia.Configuration.SettingsSection.HtmlInputSettings];
			if (hSettings.H1)
				levels |= 2;
			if (hSettings.H2)
				levels |= 4;
			if (hSettings.H3)
				levels |= 8;
			if (hSettings.H4)
				levels |= 16;
			if (hSettings.H5)
				levels |= 32;
			if (hSettings.H6)
				levels |= 64;

			CollectHeadings(rootNode, headings, levels);
			BuildBookmarks(headings, context, annotations);
		}

		/// <summary>
		/// Collects matching headings in document order, parent before children, so bookmarks
		/// follow reading order.
		/// </summary>
		private void CollectHeadings(IXmlNode node, ICollection<IXmlNode> headings, int config)
		{
			if (node == null)
			{
				return;
			}

			var level = GetHeadingLevel(node);
			if (level > 0 && (config & (1 << level)) != 0)
			{
				headings.Add(node);
			}

			if (node.Children3 != null)
			{
				foreach (var child in node.Children3)
				{
					CollectHeadings(child, headings, config);
				}
			}
		}

		/// <summary>
		/// Nests bookmarks with a stack of levels whose bottom entry has level 0 and is never
		/// popped. For headings at levels 1, 3 and 2, the level 3 bookmark nests under the level 1
		/// one. The level 2 heading then pops level 3 and also nests under level 1. A heading with
		/// no title adds no level, so the headings after it attach to the previous level.
		/// </summary>
		private void BuildBookmarks(IEnumerable<IXmlNode> headings, OutputContext context, AnnotationCollection annotations)
		{
			var levels = new Stack<BookmarkLevel>(7);
			levels.Push(new BookmarkLevel(annotations, 0));
			foreach (var heading in headings)
			{
				var level = GetHeadingLevel(heading);

				while (levels.Peek().Level >= level)
				{
					levels.Pop();
				}

				var title = GetHeadingText(heading);
				if (!String.IsNullOrEmpty(title))
				{
					// The heading gets an id if it has none, and a destination for that id is
					// obtained from Registry.AddFont. Each bookmark is drawn in black.
					var id = EnsureId(heading);
					var destination = Output.Resources.Registry.AddFont(id, this);
					var bookmark = new Dalronia.Drawing.Links.Bookmark(title, Dalronia.Drawing.Links.TextStyle.Normal, new ColorValue(SRgbColorSpace.Instance, new double[3]), this, destination, false, context);
					levels.Peek().Bookmarks.Items.Add(bookmark);
					levels.Push(new BookmarkLevel(bookmark.Children, level));
				}
			}
		}

		/// <summary>
		/// Maps the six heading codes to levels 1 to 6. Any other node, or null, gives -1.
		/// </summary>
		private int GetHeadingLevel(IXmlNode node)
		{
			if (node == null)
			{
				return -1;
			}

			switch (node.Name.LocalNameHash)
			{
				case 2424:
					return 1;
				case 2425:
					return 2;
				case 2426:
					return 3;
				case 2427:
					return 4;
				case 2428:
					return 5;
				case 2429:
					return 6;
			}

			return -1;
		}

		/// <summary>
		/// Reads attribute 2615. When it is missing, a new GUID string is stored under the schema's
		/// id attribute, so later calls for the same node return the same id.
		/// </summary>
		private string EnsureId(IXmlNode node)
		{
			var id = node.Attributes.Get(2615);
			if (id == null)
			{
				var newId = System.Guid.NewGuid().ToString();
				node.Attributes[schema.IdAttribute] = new StringAttribute(newId);
				return newId;
			}
			else
			{
				return id.ToString();
			}
		}

		/// <summary>
		/// Follows first children down to the first named value. An enabled value gives an empty
		/// title, and the heading is then left out of the bookmarks.
		/// </summary>
		private string GetHeadingText(IXmlNode node)
		{
			while (node.Children3 != null && node.Children3.Count > 0)
			{
				var text = node.Children3[0] as INamedValue;
				if (text != null)
				{
					if (text.IsEnabled)
					{
						return string.Empty;
					}

					return text.ToString();
				}
				else
				{
					node = node.Children3[0];
				}
			}

			return String.Empty;
		}

		public override ComputedStyle.StyleBuilder GetStyleSheet()
		{
			return stylesheet;
		}

		/// <summary>
		/// Each page box uses the page factory, the section's root element and the layout's span.
		/// </summary>
		protected override Area CreateBox(ContentState state, ContentLayout layout)
		{
			return new TableBox(this, HtmlContentFactory.Page, null, state.Element, layout.Span, null);
		}

		protected override Area CreateBoxFor(Area page, ContentRegion region)
		{
			return new TableBox(this, HtmlContentFactory.PlainFormatter, page, page.Content, region.XmlSource, region.Span, null);
		}

		/// <summary>
		/// Builds a table from its direct children. Row groups and loose rows are added in source
		/// order, only one header is allowed, and a single footer is kept until the end. Column
		/// spans are recorded, and the caption-like child (code 715) becomes the collection's
		/// owner. A second header or footer throws with its line and position.
		/// </summary>
		protected override void OnBuildTable(ContentElement table, TableCollection collection)
		{
			this.columnSpans.Clear();
			this.pendingCells.Clear();

			bool inBody = false;
			IXmlNode footer = null;
			bool hasHeader = false;
			foreach (IXmlNode child in table.source.Children3)
			{
				switch (child.Name.LocalName.Code)
				{
					case 5435:
						BuildRowGroup(child, table, collection, GetSectionKind(child));
						inBody = false;
						break;
					case 5633:
						// A run of loose rows switches the collection to the body section once. A
						// row group ends the run, so loose rows after it switch again.
						if (!inBody)
						{
							inBody = true;
							collection.SwitchSection(ContentKind2.Body);
						}

						collection.AddElement(child);
						BuildRow(child, table, collection);
						break;
					case 5541:
						if (footer != null)
						{
							throw new XmlParseException(string.Format("Multiple footer in table line:{0}, position:{1}", child.LineNumber, child.LinePosition));
						}

						footer = child;
						break;
					case 5545:
						if (hasHeader)
						{
							throw new XmlParseException(string.Format("Multiple header in table line:{0}, position:{1}", child.LineNumber, child.LinePosition));
						}

						BuildRowGroup(child, table, collection, GetSectionKind(child));
						inBody = false;
						hasHeader = true;
						break;
					case 929:
						var span = ((IntegerAttribute)child.Attributes[schema.SpanAttribute]).Value;
						if (span >= 1)
						{
							columnSpans.Add(span);
						}

						break;
					case 715:
						BuildNodes(child, table, elementBuffer, false);
						// The element built last from this child becomes the owner, and it is
						// removed so elementBuffer returns to its earlier size.
						collection.Owner = elementBuffer[elementBuffer.Count - 1];
						elementBuffer.RemoveAt(elementBuffer.Count - 1);
						break;
				}
			}

			// The footer is built after everything else, so its section comes last wherever it
			// appears in the source.
			if (footer != null)
			{
				BuildRowGroup(footer, table, collection, GetSectionKind(footer));
			}

			collection.Flush();
		}

		/// <summary>
		/// Display type 17 gives None, which makes BuildRowGroup skip the group. Any display other
		/// than the two listed gives a body section.
		/// </summary>
		private ContentKind2 GetSectionKind(IXmlNode node)
		{
			var display = properties.Display.GetAttribute(node);
			if (display != null)
			{
				switch (display.Type)
				{
					case 10: // header
						return ContentKind2.Header;
					case 11: // footer
						return ContentKind2.Footer;
					case 17:
						return ContentKind2.None;
				}
			}

			return ContentKind2.Body;
		}

		/// <summary>
		/// Adds every row of one group to the given section. Cells with row span 0 stay open only
		/// until the end of the group, because pendingCells is cleared afterwards.
		/// </summary>
		private void BuildRowGroup(IXmlNode source, ContentElement parent, TableCollection collection, ContentKind2 type)
		{
			if (type == ContentKind2.None)
			{
				return;
			}

			var group = new ContentElement(source, this, parent, null, ElementKind.None, ContentKind.Block);
			collection.SwitchSection(type);
			foreach (var row in source.Children3)
			{
				if (IsRow(row))
				{
					collection.AddElement(row);
					foreach (var cell in pendingCells)
					{
						collection[cell.Column] = cell;
					}

					BuildRow(row, group, collection);
				}
			}

			pendingCells.Clear();
		}

		/// <summary>
		/// Extends each open zero-span cell by one row over all its columns and then adds this
		/// row's cells. Both spans of 0 become 1. Otherwise a column span of 0 or less becomes 1, a
		/// negative row span becomes 1, and a row span of 0 stays 0. Such a cell starts with
		/// RowSpan 1 and grows by one for each later row in the group, so over three rows it
		/// reaches 3.
		/// </summary>
		private void BuildRow(IXmlNode source, ContentElement parent, TableCollection collection)
		{
			var row = new ContentElement(source, this, parent, null, ElementKind.None, ContentKind.Block);
			if (pendingCells.Count > 0)
			{
				foreach (var pending in pendingCells)
				{
					pending.RowSpan += 1;
					for (int column = pending.Column; column < pending.Column + pending.ColumnSpan; column++)
					{
						collection[column] = pending;
					}
				}
			}

			foreach (var cellNode in source.Children3)
			{
				if (IsCell(cellNode))
				{
					var colSpan = ((IntegerAttribute)cellNode.Attributes[schema.ColSpanAttribute]).Value;
					var rowSpan = ((IntegerAttribute)cellNode.Attributes[schema.RowSpanAttribute]).Value;
					if (colSpan == 0 && rowSpan == 0)
					{
						colSpan = rowSpan = 1;
					}
					else
					{
						if (colSpan <= 0)
						{
							colSpan = 1;
						}

						if (rowSpan < 0)
						{
							rowSpan = 1;
						}
					}

					// A cell enters the collection only when BuildNodes appended an element for
					// it. The last element appended is taken as the cell and removed from the
					// shared buffer.
					var count = this.elementBuffer.Count;
					BuildNodes(cellNode, row, elementBuffer, false);
					if (elementBuffer.Count != count)
					{
						var cellElement = elementBuffer[elementBuffer.Count - 1];
						elementBuffer.RemoveAt(elementBuffer.Count - 1);
						var cell = collection.AddCell(cellElement, rowSpan, colSpan);
						if (rowSpan == 0)
						{
							pendingCells.Add(cell);
							cell.RowSpan = 1;
						}
					}
				}
			}
		}

		private static bool IsRow(IXmlNode node)
		{
			return node.Name.LocalName.Code == 5633;
		}

		private static bool IsCell(IXmlNode node)
		{
			switch (node.Name.LocalName.Code)
			{
				case 5544:
				case 5446: return true;
			}

			return false;
		}

		#endregion

		#region structs

		#region public

		/// <summary>
		/// Gives the schema to code outside this class, and to this class's own attribute and
		/// element lookups.
		/// </summary>
		public HtmlDtdSchema Context2
		{
			get
			{
				return this.schema;
			}
		}

		/// <summary>
		/// Gives out the same property table this class uses for display, position and other style
		/// lookups.
		/// </summary>
		public PropertyTable AttributeNames
		{
			get
			{
				return this.properties;
			}
		}

		#endregion

		#region private

		/// <summary>
		/// One level of the bookmark stack: the collection new bookmarks are added to, and the
		/// heading level that owns it.
		/// </summary>
		private struct BookmarkLevel
		{
			public AnnotationCollection Bookmarks;
			public int Level;

			public BookmarkLevel(AnnotationCollection bookmarks, int level)
			{
				this.Level = level;
				this.Bookmarks = bookmarks;
			}
		}

		#endregion

		#endregion
	}
}
