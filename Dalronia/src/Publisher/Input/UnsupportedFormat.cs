/*
 * Fallback input format for files no other format can read. It accepts only a SinglePageOutput and
 * throws for any other output. With one, it draws a placeholder page, a black frame crossed by two
 * red lines, and returns it as a loaded document. Its type lists, tags and node definitions throw
 * InvalidOperationException, and IsVisible is false.
 */
namespace Dalronia.Publisher.Input
{
	using System;

	using Dalronia.Publisher.Output;
	using Dalronia.IO;
	using Dalronia.Xml.Css;
	using Dalronia.Xml;
	using Dalronia.Collections;
	using Dalronia.Drawing.Colors;

	internal class UnsupportedFormat : IStreamSource, IDocumentSource, IInputNode
	{
		public string Name
		{
			get { return "NotFoundFormat"; }
		}

		public bool IsVisible
		{
			get { return false; }
		}

		public string[] SupportedTypes
		{
			get { throw new InvalidOperationException(); }
		}

		public string[] Children
		{
			get { throw new InvalidOperationException(); }
		}

		public InputDocument Process(InputSource source, IOutputContext output, Log log, BoundingRect bounds)
		{
			if (!(output is SinglePageOutput))
			{
				throw new Exception("File has invalid or unsupported format.");
			}

			InputDocument document = new InputDocument(source);

			if (bounds == null)
			{
				// Without bounds the placeholder is 100 by 100 units.
				bounds = new BoundingRect(0, 0, 100, 100);
			}

			DrawingContext context = new DrawingContext(document, bounds);

			int index = output.BeginElement(bounds, context);

			if (output.Dest != null)
			{
				// One fifth of each side: the cross is inset 1.2 units from each edge and drawn
				// with a pen half a unit wide, so on 100 by 100 the lines start 24 in from the
				// edges and are 10 wide.
				double unitX = bounds.Width / 5;
				double unitY = bounds.Height / 5;

				// The graphics state is saved before colors and widths change and restored
				// afterward, so the caller's settings survive.
				int state = output.Dest.Save();

				output.Dest.SetStrokeColor(Colors.Black);
				output.Dest.SetLineWidth(1);
				output.Dest.Rect(bounds);
				output.Dest.StrokePath();

				output.Dest.SetStrokeColor(Colors.Red);
				output.Dest.SetLineWidth(unitX / 2);
				output.Dest.MoveTo(bounds.Left + 1.2 * unitX, bounds.Top - 1.2 * unitY);
				output.Dest.SetPosition(bounds.Right - 1.2 * unitX, bounds.Bottom + 1.2 * unitY);
				output.Dest.StrokePath();

				output.Dest.MoveTo(bounds.Left + 1.2 * unitX, bounds.Bottom + 1.2 * unitY);
				output.Dest.SetPosition(bounds.Right - 1.2 * unitX, bounds.Top - 1.2 * unitY);
				output.Dest.StrokePath();

				output.Dest.RestoreTo(state);
			}

			document.Pages.Add(context);

			document.PagesLoaded = true;

			output.Discard(index);

			return document;
		}

		#region IDocumentSource Members

		public Dalronia.Collections.ChainedDictionary<Tag, Tag> Tags
		{
			get { throw new InvalidOperationException(); }
		}

		#endregion

		#region IDocumentSource Members

		public ElementDefinition[] Nodes
		{
			get { throw new InvalidOperationException(); }
		}

		/// <summary>
		/// The XML node path takes the source from the node's info and reuses the stream overload
		/// above.
		/// </summary>
		public InputDocument Process(Dalronia.Xml.IXmlNode node, StyleSheet styles, IOutputContext output, Log log, BoundingRect bounds)
		{
			if (!(output is SinglePageOutput))
			{
				throw new Exception("File has invalid or unsupported format.");
			}

			return Process(node.Info.Source, output, log, bounds);
		}

		#endregion
	}
}
