/*
 * Represents one output page as a graphics context. It keeps a styled page number and a
 * construction serial, and gathers the page's hyperlinks for a caller-supplied visitor, including
 * links nested inside forms and groups. DrawFooter paints a vector logo in the bottom-left corner
 * of BBox and a two-part text line in the bottom-right corner, and adds a link rectangle over
 * each. FitToPageView loads an embedded document once and scales the first page of it into the
 * middle of this page. Each of these two drawing methods is guarded by its own flag, so repeat
 * calls do nothing, and each draws into the last entry of StateCache.
 */
using System;
using System.IO;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.IO;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Fonts;
using Dalronia.Text;
using Dalronia.Drawing.Links;
using TextStyle = Dalronia.Text.TextStyle;

namespace Dalronia.Publisher.Output
{
    internal class PageView : GraphicsContext
    {
        /// <summary>
        /// Current page number together with its numbering style; NumberingStyle replaces it with a
        /// new value rather than changing it in place.
        /// </summary>
        Number pageNumber;

        /// <summary>
        /// Taken from the shared OutputContext counter at construction, so pages built from the
        /// same context get distinct values; GetHashCode returns it.
        /// </summary>
        private int serial;
        /// <summary>
        /// footerDrawn makes DrawFooter a no-op after its first call, and pageViewFitted does the
        /// same for FitToPageView; each flag is independent of the other.
        /// </summary>
        bool footerDrawn = false, pageViewFitted = false;

        internal PageView(OutputContext info, BoundingRect bbox, GraphicsStyle atoms, int pageNumber)
            : base(info, bbox, atoms)
        {
            // Wraps the integer in a decimal-style Number; NumberingStyle can later swap the style
            // while keeping the same value.
            this.pageNumber = new Number.DecimalStyle(1, null, null)[pageNumber];
            // Post-increment: this page keeps the counter's old value and the context moves on, so
            // the next PageView built from the same context gets the next one.
            serial = info.activeStage++;
        }

        /// <summary>
        /// Visits links in two passes: first those reachable through each cached PathRecorder's
        /// active graphics state, in StateCache order, then the links held in this page's own
        /// Paths. The page's own links are already in page coordinates, so they get the identity
        /// transform.
        /// </summary>
        public void CollectLinks(PageView.ILinkVisitor visitor)
        {
            foreach(PathRecorder atom in StateCache)
            {
                // Recorders with no active state contribute nothing; the walk for the others
                // starts from the state's own Transform.
                if (atom.activeState != null) CollectLinks(atom.activeState, atom.activeState.Transform, visitor);
            }

            foreach (Link link in Paths)
            {
                visitor.VisitLink(link, AffineMatrix.Identity);
            }
        }

        /// <summary>
        /// Walks a graphics element tree and composes the transform on the way down. Only the Form
        /// and Group kinds are handled, so an element of any other kind, and anything beneath it,
        /// is skipped.
        /// </summary>
        public void CollectLinks(GraphicsElement element, AffineMatrix transform, PageView.ILinkVisitor visitor)
        {
            switch(element.Kind)
            {
               case GraphicsKind.Form:
                    FormGraphic form = (FormGraphic)element;
                    // Maps the form's source bounding box onto its placement rectangle and
                    // composes that with the incoming transform. Links recorded in form space are
                    // then reported where the form lands on the page.
                    transform = transform.Multiply(AffineMatrix.CreateRectMapping(form.Form.Parent.BBox, form.Position));

                    foreach(Link link in form.Form.Parent.Paths)
                    {
                        visitor.VisitLink(link, transform);
                    }

                    // The form's own active state is walked next, starting from that state's
                    // Transform.
                    CollectLinks(form.Form.activeState, form.Form.activeState.Transform, visitor);

                    break;
                case GraphicsKind.Group:
                    // Composes the group transform so that every child, at any depth, is reached
                    // with the accumulated matrix.
                    transform = transform.Multiply(((GraphicsGroup)element).Transform);

                    foreach(GraphicsElement child in ((GraphicsGroup)element).Children)
                    {
                        CollectLinks(child, transform, visitor);
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the footer once. Each part is bracketed by Save and RestoreTo, so the matrix,
        /// colours and line width it sets do not leak into the next part or into later drawing on
        /// the page.
        /// </summary>
        public void DrawFooter()
        {
            if (footerDrawn) return;

            // The flag is set before any drawing, so a call made while drawing is in progress also
            // returns at once.
            this.footerDrawn = true;

            LayerPath lastKey = null;

            // Enumerates to the end only to keep the last DepthKey, so the footer goes into the
            // last layer in StateCache order.
            foreach(PathRecorder atom in StateCache)
            {
                lastKey = atom.DepthKey;
            }

            // With an empty StateCache it falls back to layer key 0.
            SwapState(lastKey ?? new LayerPath(0));

            // Produced by logo
            double sThird = 14, s = sThird * 2.5, cx = BBox.Left, cy = BBox.Bottom;
            // Both scales come out at 0.14 (35/250 and 14/100), so the logo is scaled uniformly,
            // and the offsets shift its path space by -29.26 and -44.94 from the corner. For
            // example, the path point (213.04785, 324.50391), its smallest x and y, lands about
            // 0.57 right of BBox.Left and 0.49 above BBox.Bottom.
            double sx = s / 250.0, sy = sThird / 100.0, cxt = cx - sx * 209.0, cyt = cy - sy * 321.0;

            // Saved state index; the RestoreTo below undoes the matrix and colours set for the
            // logo.
            int logoState = Save();
            SetFillColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 102, 0, 0 }));
            AffineMatrix logoMatrix = new AffineMatrix(sx, 0, 0, sy, cxt, cyt);
            // Concatenated onto the current matrix, so every coordinate below is in the logo's own
            // path space.
            ConcatMatrix(logoMatrix);
            SetFillColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 0.39999, 0, 0 }));
            SetStrokeColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 0.39999, 0, 0 }));

            // Each subpath below starts with MoveTo and continues with two-coordinate SetPosition
            // and six-coordinate SetEndPoint calls, with BeginPath calls separating groups of
            // subpaths. All of them are filled together by the single PaintPath call at the end.
            MoveTo(268.91992, 417.52783);
            SetPosition(331.41602, 324.50391);
            SetPosition(249.33594, 324.79199);
            SetPosition(280.51221, 344.52002);
            SetPosition(292.17578, 325.43994);
            SetPosition(329.75977, 325.36816);
            SetPosition(304.41602, 362.52002);
            SetPosition(280.65625, 347.32813);
            SetPosition(268.91992, 370.15186);
            SetPosition(246.38379, 324.50391);
            SetPosition(213.04785, 324.50391);
            SetPosition(268.91992, 417.52783);
            BeginPath();
            MoveTo(303.91211, 356.3999);
            SetPosition(304.2002, 356.3999);
            SetPosition(305.56787, 354.31201);
            SetPosition(307.65625, 351.07178);
            SetPosition(311.75977, 344.80811);
            SetPosition(315, 339.76807);
            SetPosition(316.72803, 337.17578);
            SetPosition(318.88818, 333.93604);
            SetPosition(312.12012, 329.90381);
            SetPosition(309.09619, 335.23193);
            SetPosition(303.91211, 334.94385);
            SetPosition(303.91211, 339.83984);
            SetPosition(306.79199, 340.05615);
            SetPosition(303.91211, 345.74414);
            SetPosition(303.91211, 345.67188);
            SetPosition(303.91211, 356.3999);
            MoveTo(290.08789, 333.57617);
            SetPosition(293.11182, 338.54395);
            SetPosition(293.97607, 339.98389);
            SetPosition(294.76807, 341.35205);
            SetPosition(295.91992, 343.2959);
            SetPosition(297.14404, 345.24023);
            SetPosition(298.51221, 347.61621);
            SetPosition(299.73584, 349.63184);
            SetPosition(300.6001, 351.14404);
            SetPosition(301.53613, 352.65625);
            SetPosition(302.61621, 354.38379);
            SetPosition(303.83984, 356.3999);
            SetPosition(303.91211, 356.3999);
            SetPosition(303.91211, 345.67188);
            SetPosition(303.26416, 344.52002);
            SetPosition(302.68799, 343.22412);
            SetPosition(301.96777, 341.71191);
            SetPosition(300.95996, 339.6958);
            SetPosition(303.91211, 339.83984);
            SetPosition(303.91211, 334.94385);
            SetPosition(298.7998, 334.58398);
            SetPosition(298.2959, 333.57617);
            SetPosition(297.79199, 332.42383);
            SetPosition(297.14404, 331.12793);
            SetPosition(296.56787, 329.90381);
            SetPosition(290.08789, 333.57617);
            BeginPath();
            MoveTo(330.26416, 355.24805);
            SetPosition(330.19189, 349.34375);
            SetPosition(330.12012, 347.04004);
            SetPosition(330.12012, 344.52002);
            SetPosition(330.12012, 342.43213);
            SetPosition(330.12012, 336.88818);
            SetEndPoint(331.27197, 336.88818, 332.64014, 336.88818, 334.36816, 336.95996);
            SetEndPoint(336.09619, 337.03223, 337.17578, 337.03223, 337.75195, 337.03223);
            SetPosition(337.75195, 330.6958);
            SetPosition(335.08789, 330.76807);
            SetPosition(330.62402, 330.91211);
            SetPosition(325.43994, 330.98389);
            SetPosition(322.34375, 330.98389);
            SetPosition(322.34375, 333.50391);
            SetPosition(322.41602, 336.31201);
            SetPosition(322.41602, 342.64795);
            SetPosition(322.34375, 355.24805);
            SetPosition(330.26416, 355.24805);
            BeginPath();
            MoveTo(338.90381, 355.104);
            SetPosition(341.49609, 354.95996);
            SetPosition(344.73584, 354.88818);
            SetPosition(348.19189, 354.88818);
            SetPosition(351.35986, 354.88818);
            SetPosition(352.72803, 354.88818);
            SetPosition(353.95215, 354.88818);
            SetPosition(356.32813, 354.88818);
            SetPosition(357.55176, 354.88818);
            SetPosition(358.63184, 354.95996);
            SetPosition(361.58398, 355.104);
            SetPosition(361.58398, 349.2002);
            SetPosition(358.12793, 349.27197);
            SetPosition(354.09619, 349.34375);
            SetPosition(354.09619, 346.68018);
            SetPosition(354.09619, 344.23193);
            SetPosition(354.16797, 340.12793);
            SetPosition(354.16797, 336.6001);
            SetPosition(354.16797, 331.05615);
            SetPosition(346.39209, 331.05615);
            SetPosition(346.39209, 340.05615);
            SetPosition(346.39209, 343.43994);
            SetPosition(346.46387, 349.34375);
            SetPosition(338.90381, 349.2002);
            SetPosition(338.90381, 355.104);
            BeginPath();
            MoveTo(364.60791, 351.21582);
            SetEndPoint(365.61621, 352.22412, 367.05615, 353.1601, 369.07178, 354.09619);
            SetEndPoint(371.01611, 354.95996, 373.46387, 355.53613, 376.27197, 355.82422);
            SetPosition(377.27979, 350.13574);
            SetEndPoint(376.41602, 350.13574, 375.76807, 350.13574, 375.33594, 350.06396);
            SetEndPoint(374.90381, 350.06396, 374.3999, 349.99219, 373.96777, 349.91992);
            SetEndPoint(373.46387, 349.84814, 373.03223, 349.77588, 372.81592, 349.7041);
            SetEndPoint(372.52783, 349.63184, 372.16797, 349.48779, 371.80811, 349.34375);
            SetEndPoint(371.16016, 349.05615, 370.87207, 348.55176, 370.87207, 347.97607);
            SetEndPoint(370.87207, 347.68799, 371.01611, 347.3999, 371.37598, 347.18408);
            SetEndPoint(371.73584, 346.896, 372.31201, 346.53613, 373.24805, 346.104);
            SetPosition(373.96777, 345.74414);
            SetPosition(374.54395, 345.38379);
            SetPosition(375.04785, 345.09619);
            SetEndPoint(377.56787, 343.7998, 378.86426, 342.07178, 378.86426, 340.12793);
            SetPosition(378.79199, 339.55176);
            SetPosition(378.79199, 339.04785);
            SetEndPoint(378.57617, 337.96777, 378.14404, 336.95996, 377.42383, 336.02393);
            SetEndPoint(376.63184, 335.08789, 375.6958, 334.22412, 374.3999, 333.43213);
            SetEndPoint(373.104, 332.64014, 371.66406, 331.99219, 370.00781, 331.48779);
            SetEndPoint(369.21582, 331.27197, 368.35205, 331.05615, 367.48779, 330.83984);
            SetEndPoint(366.55176, 330.6958, 365.61621, 330.55176, 364.60791, 330.4082);
            SetPosition(363.67188, 336.24023);
            SetEndPoint(365.47217, 336.24023, 367.12793, 336.45605, 368.49609, 336.81592);
            SetEndPoint(369.86426, 337.24805, 370.58398, 337.896, 370.58398, 338.61621);
            SetEndPoint(370.58398, 338.97607, 370.43994, 339.26416, 370.08008, 339.55176);
            SetEndPoint(369.72021, 339.83984, 369.35986, 340.05615, 369.07178, 340.2002);
            SetEndPoint(369, 340.34375, 368.64014, 340.48779, 368.13574, 340.77588);
            SetPosition(366.26416, 341.92822);
            SetEndPoint(363.81592, 343.43994, 362.66406, 345.09619, 362.66406, 346.96777);
            SetEndPoint(362.66406, 347.75977, 362.87988, 348.55176, 363.24023, 349.34375);
            SetEndPoint(363.6001, 350.06396, 364.03223, 350.64014, 364.60791, 351.21582);
            BeginPath();
            MoveTo(395.42383, 350.42383);
            SetEndPoint(0, 0, 395.42383, 350.42383, 395.35205, 350.42383);
            SetPosition(395.35205, 355.68018);
            SetEndPoint(395.42383, 355.68018, 395.42383, 355.68018, 395.42383, 355.68018);
            SetEndPoint(397.87207, 355.68018, 399.81592, 355.46387, 401.18408, 355.03223);
            SetEndPoint(402.62402, 354.6001, 403.84814, 354.02393, 404.85596, 353.3042);
            SetEndPoint(405.43213, 352.94385, 405.86426, 352.58398, 406.2959, 352.15186);
            SetEndPoint(406.65625, 351.72021, 407.01611, 351.28809, 407.37598, 350.71191);
            SetEndPoint(408.02393, 349.77588, 408.52783, 348.62402, 408.88818, 347.32813);
            SetEndPoint(409.24805, 345.95996, 409.39209, 344.5918, 409.39209, 343.22412);
            SetEndPoint(409.39209, 342.43213, 409.31982, 341.64014, 409.17578, 340.99219);
            SetEndPoint(409.03223, 340.27197, 408.74414, 339.47998, 408.38379, 338.61621);
            SetEndPoint(407.73584, 337.104, 406.87207, 335.73584, 405.64795, 334.58398);
            SetEndPoint(404.49609, 333.35986, 403.05615, 332.42383, 401.32813, 331.7041);
            SetEndPoint(400.39209, 331.34375, 399.45605, 331.05615, 398.52002, 330.83984);
            SetEndPoint(397.58398, 330.62402, 396.57617, 330.47998, 395.42383, 330.47998);
            SetEndPoint(0, 0, 395.42383, 330.47998, 395.35205, 330.47998);
            SetPosition(395.35205, 335.73584);
            SetPosition(395.42383, 335.73584);
            SetEndPoint(396.86426, 335.80811, 397.94385, 336.31201, 398.73584, 337.03223);
            SetEndPoint(399.6001, 337.82422, 400.17578, 338.68799, 400.53613, 339.76807);
            SetEndPoint(400.68018, 340.34375, 400.82422, 340.91992, 400.896, 341.49609);
            SetEndPoint(400.96777, 342, 401.04004, 342.57617, 401.04004, 343.22412);
            SetEndPoint(401.04004, 345.52783, 400.53613, 347.32813, 399.6001, 348.62402);
            SetEndPoint(398.66406, 349.84814, 397.36816, 350.42383, 395.78418, 350.42383);
            SetPosition(395.42383, 350.42383);
            SetPosition(395.35205, 350.42383);
            SetEndPoint(394.84814, 350.42383, 394.41602, 350.35205, 393.98389, 350.20801);
            SetEndPoint(393.55176, 350.06396, 393.04785, 349.77588, 392.61621, 349.41602);
            SetEndPoint(391.75195, 348.76807, 391.03223, 347.97607, 390.6001, 346.896);
            SetEndPoint(390.31201, 346.46387, 390.09619, 345.88818, 389.95215, 345.24023);
            SetEndPoint(389.80811, 344.66406, 389.73584, 344.01611, 389.73584, 343.22412);
            SetEndPoint(389.73584, 340.84814, 390.24023, 338.97607, 391.24805, 337.68018);
            SetEndPoint(392.25586, 336.38379, 393.47998, 335.73584, 394.99219, 335.73584);
            SetPosition(395.35205, 335.73584);
            SetPosition(395.35205, 330.47998);
            SetEndPoint(393.26416, 330.47998, 391.39209, 330.83984, 389.66406, 331.41602);
            SetEndPoint(387.93604, 331.99219, 386.42383, 332.85596, 385.2002, 333.93604);
            SetEndPoint(383.90381, 335.01611, 382.96777, 336.24023, 382.31982, 337.60791);
            SetEndPoint(382.03223, 338.25586, 381.81592, 338.97607, 381.6001, 339.76807);
            SetEndPoint(381.45605, 340.48779, 381.38379, 341.20801, 381.38379, 342);
            SetPosition(381.45605, 343.22412);
            SetEndPoint(381.74414, 345.88818, 382.53613, 348.12012, 383.97607, 349.99219);
            SetEndPoint(385.34375, 351.93604, 387.07178, 353.3042, 389.16016, 354.24023);
            SetEndPoint(391.24805, 355.24805, 393.33594, 355.68018, 395.35205, 355.68018);
            SetPosition(395.35205, 350.42383);
            BeginPath();
            MoveTo(414.28809, 355.24805);
            SetPosition(420.91211, 355.39209);
            SetPosition(429.12012, 355.68018);
            SetPosition(429.26416, 350.13574);
            SetPosition(421.7041, 349.91992);
            SetPosition(421.7041, 344.5918);
            SetPosition(425.16016, 344.87988);
            SetPosition(428.54395, 345.02393);
            SetPosition(428.68799, 339.6958);
            SetEndPoint(427.82422, 339.6958, 426.6001, 339.6958, 425.01611, 339.6958);
            SetEndPoint(423.43213, 339.6958, 422.35205, 339.6958, 421.7041, 339.6958);
            SetPosition(421.77588, 331.05615);
            SetPosition(414.28809, 331.05615);
            SetPosition(414.28809, 335.01611);
            SetPosition(414.35986, 337.75195);
            SetPosition(414.35986, 340.77588);
            SetPosition(414.35986, 344.37598);
            SetPosition(414.28809, 355.24805);
            BeginPath();
            MoveTo(430.99219, 355.104);
            SetPosition(433.51221, 354.95996);
            SetPosition(436.75195, 354.88818);
            SetPosition(440.27979, 354.88818);
            SetPosition(443.37598, 354.88818);
            SetPosition(444.74414, 354.88818);
            SetPosition(445.96777, 354.88818);
            SetPosition(448.34375, 354.88818);
            SetPosition(449.56787, 354.88818);
            SetPosition(450.72021, 354.95996);
            SetPosition(453.6001, 355.104);
            SetPosition(453.6001, 349.2002);
            SetPosition(450.14404, 349.27197);
            SetPosition(446.11182, 349.34375);
            SetPosition(446.11182, 346.68018);
            SetPosition(446.18408, 344.23193);
            SetPosition(446.18408, 340.12793);
            SetPosition(446.25586, 336.6001);
            SetPosition(446.25586, 331.05615);
            SetPosition(438.4082, 331.05615);
            SetPosition(438.4082, 340.05615);
            SetPosition(438.47998, 343.43994);
            SetPosition(438.47998, 349.34375);
            SetPosition(430.99219, 349.2002);
            SetPosition(430.99219, 355.104);
            BeginPath();

            // One fill covers the whole logo, using the fill colour set after the matrix was
            // concatenated.
            PaintPath(LineOptions.FillFlag);

            RestoreTo(logoState);

            // produced by url
            BoundingRect logoBounds = new BoundingRect(213.04785, 417.52783, 453.6001, 324.50391);
            // logoBounds holds the smallest and largest x and y used by the logo path above, in
            // path space. Transforming it with logoMatrix gives the page-space rectangle the link
            // covers, so changing the path or its scale means updating these four numbers to
            // match.
            Link l = new Link(logoMatrix.Transform(logoBounds), null, Document.Registry.AddTextStyle("http://www.vendor.example/", null, true, null), null);
            // Stored in Paths, so CollectLinks reports it with the identity transform.
            Paths.Add(l);

            // Produced by message
            double width = BBox.Width;
            double fontSize = 9;
            // The link is the font size plus 4, i.e. 13 units tall.
            double linkHeight = fontSize + 4;
            double textWidth = 122;
            // BBox.Left + width is the right edge, so the text block fills the last 122 units of
            // the bottom line.
            double textLeft = BBox.Left + width - textWidth;
            double baseLine = BBox.Bottom + 3;
            double nameWidth = 69;
            double underlineWidth = 66;
            // Simplifies to BBox.Right - 69, the same x as linkLeft. With Left 0 and width 595,
            // textLeft is 473, nameLeft and linkLeft are 526, and the underline runs to 592.
            double nameLeft = textLeft + textWidth - nameWidth;
            double underlineRight = nameLeft + underlineWidth;
            // The underline sits 1.5 below the baseline, which is itself 3 above the bottom edge.
            double underlineY = baseLine - 1.5;
            double linkLeft = BBox.Right - nameWidth;
            double linkBottom = BBox.Bottom;

            int messageState = Save();
            TextStyle style = new TextStyle(new FontDescriptor(new FontFamilyChain("Times New Roman"), 400, FontStyle.Normal, 100, Hinting.Normal, Smoothing.Normal, false), fontSize);
            TextShaper shaper = new TextShaper();
            // LastNode is captured before and after each AppendText, so the two spans below cover
            // exactly the two appended pieces and can be drawn with different colours and
            // positions.
            TextCursor start = shaper.LastNode;
            shaper.AppendText("Produced by ", style);
            TextCursor middle = shaper.LastNode;
            shaper.AppendText("Dalronia XML2PDF", style);
            TextCursor end = shaper.LastNode;

            SetFillColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 0, 0, 0 }));
            // The first piece is drawn in black starting at textLeft; the second starts at
            // nameLeft in a colour with only a red component.
            ShowTextAt(new TextSpan(start, middle), textLeft, baseLine, TextAlignment.Left);
            SetFillColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 0.3984375, 0, 0 }));
            ShowTextAt(new TextSpan(middle, end), nameLeft, baseLine, TextAlignment.Left);

            SetStrokeColor(new ColorValue(SRgbColorSpace.Instance, new double[] { 0.3984375, 0, 0 }));
            SetLineWidth(0.25);
            MoveTo(nameLeft, underlineY);
            SetPosition(underlineRight, underlineY);
            // Strokes a 0.25-wide line under the second piece only, from nameLeft to
            // underlineRight.
            StrokePath();

            shaper.BuildLayout(0, false, Resources.FontManager);
            // The link rectangle runs in x from linkLeft to linkLeft + 66, the same span as the
            // underline, and in y from the bottom edge up 13 units.
            BoundingRect linkBounds = new BoundingRect(linkLeft, linkBottom, linkLeft + underlineWidth, linkBottom + linkHeight);
            Link messageLink = new Link(linkBounds, null, Document.Registry.AddTextStyle("http://www.vendor.example/", null, true, null), null);
            Paths.Add(messageLink);

            // Restores the state saved before the message, dropping its colours and line width.
            RestoreTo(messageState);
        }

        /// <summary>
        /// Places a watermark once: the first page of an embedded document is scaled, keeping its
        /// aspect ratio, to fit the central 80% of BBox, and is drawn into the last cached
        /// PathRecorder. Unlike DrawFooter, the flag is set only after drawing completes, so a call
        /// that throws can be retried.
        /// </summary>
        public void FitToPageView()
        {
            if (pageViewFitted) return;

            // The embedded document is loaded on the first call made on any page and cached on
            // Document, so later pages reuse it instead of reading the resource again.
            if (Document.inputSource == null)
            {
                using (Stream stream = typeof(PageView).Assembly.GetManifestResourceStream("Aliases.dat"))
                {
                    using (InputSource source = new InputSource(stream, new Uri("http://www.vendor.example"), null, null, "wtm", true, false, Document.resourceManager.registry.Streams))
                    {
                        Document.inputSource = Document.resourceManager.LoadDocument(source, new Log(), null);
                    }
                }
            }

            PathRecorder atom = null;

            foreach(PathRecorder a in StateCache)
            {
                atom = a;
            }

            // With no cached recorders, the recorder at layer key 1 is used instead.
            if (atom == null) atom = StateCache[new LayerPath(1)];

            // Only the first page's active target is drawn, however many pages the loaded document
            // has.
            PathRecorder watermark = Document.inputSource.Pages[0].Dest.ActiveTarget;

            // Takes the smaller of the two ratios so the watermark fits both dimensions. For a
            // 600x800 BBox and a 300x200 watermark this is min(480/300, 640/200) = 1.6, giving a
            // 480x320 image.
            double hScale = Math.Min((0.8 * BBox.Width) / watermark.Parent.BBox.Width, (0.8 * BBox.Height) / watermark.Parent.BBox.Height);
            // Centres the scaled image inside the 80% box and adds the 10% margin. For the
            // example, cxt = (480-480)/2 + 60 = 60 and cyt = (640-320)/2 + 80 = 240.
            double cxt = (0.8 * BBox.Width - watermark.Parent.BBox.Width * hScale) / 2 + BBox.Width / 10;
            double cyt = (0.8 * BBox.Height - watermark.Parent.BBox.Height * hScale) / 2  + BBox.Height / 10;

            // Insetting BBox by cxt on both sides and by cyt on top and bottom gives the target
            // rectangle; in the example that is 480 wide and 320 tall, matching the scaled size.
            atom.DrawChildGraphics(watermark, new BoundingRect(BBox.Left + cxt, BBox.Bottom + cyt, BBox.Right - cxt, BBox.Top - cyt));

            pageViewFitted = true;
        }
        /// <summary>
        /// The page number's numeric value, whatever style it is shown in.
        /// </summary>
        public int PageIndex
        {
            get { return pageNumber.Value; }
        }

        public Number.NumberStyle NumberingStyle
        {
            get { return pageNumber.Style; }
            // Rebuilds pageNumber from the new style at the current value, so changing the style
            // never changes PageIndex.
            set { pageNumber = value[pageNumber.Value]; }
        }

        public Number Number
        {
            get { return pageNumber; }
        }

        /// <summary>
        /// The hash comes from the construction serial, so it stays the same when the numbering
        /// style changes.
        /// </summary>
        public override int GetHashCode()
        {
            return serial;
        }

        public override string ToString()
        {
            return string.Format("page {0}",pageNumber);
        }
        /// <summary>
        /// Callback used by CollectLinks. It receives each link together with the transform that
        /// maps the link's coordinates onto the page; that transform is the identity for links
        /// stored directly in this page's Paths.
        /// </summary>
        public interface ILinkVisitor
        {
            void VisitLink(Link link, AffineMatrix transform);
        }
    }
}
