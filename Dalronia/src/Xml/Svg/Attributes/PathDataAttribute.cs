/*
 * Parses SVG path data into a PathBuilder whose coordinates are NumberAttribute values, and wraps
 * the result as an attribute value. Parse walks the text one command letter at a time and turns
 * each command into builder calls. Along the way it tracks the current point, the start of the
 * current subpath and the last control point. Uppercase letters take numbers as given, while
 * lowercase letters add them to the current point. ReadArguments supplies each group of numbers,
 * and on any failure Parse restores the position and returns null. Two values compare equal when
 * their written text matches.
 */
using Dalronia.Drawing.Graphics;
using Dalronia.Xml.Attributes;


namespace Dalronia.Xml.Svg.Attributes {
    internal partial class PathDataAttribute : IAttributeValue, System.IEquatable<IAttributeValue> {
        /// <summary>
        /// The builder filled by Parse; ToString reads its Segments to write the value back out.
        /// </summary>
        private readonly PathBuilder<LengthAttribute> path;

        /// <summary>
        /// Private, so instances come only from Parse once the whole text has been read without
        /// failure.
        /// </summary>
        private PathDataAttribute(PathBuilder<LengthAttribute> path) {
            this.path = path;
        }

        public PathBuilder<LengthAttribute> Path {
            get { return path; }
        }

        /// <summary>
        /// Reads exactly count numbers into values from index 0 and returns true only when all of
        /// them were read. Before a command's first group it skips an optional comma; before later
        /// groups it skips whitespace. Each number may be followed by an optional comma. Numbers
        /// read before a gap stay consumed, because position is not rewound.
        /// </summary>
        private static bool ReadArguments(NumberReader text, ref int position, int count, double[] values, ref bool first, ref bool failed) {
            if (first) {
                text.TrySkipOptional(',', ref position);
            } else {
                text.SkipWhitespace(ref position);
            }
            int read = 0;
            for (; read < count; read++) {
                if (!text.TryParseDouble(ref position, out values[read])) {
                    break;
                }
                text.TrySkipOptional(',', ref position);
            }
            // Only the first group of a command can mark the whole path as failed; a short later
            // group just returns false and ends that command's loop. For example, 'L 1 2 3' draws
            // to (1,2), and the lone 3 ends the L command without failing.
            if (first && read != count) {
                failed = true;
            }
            // Cleared after the first call, so later calls for the same command letter skip
            // whitespace instead of a comma and can no longer set failed.
            first = false;
            if (read == count) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null and resets position to its starting value when a command letter is unknown
        /// or its first group of numbers is incomplete. Otherwise the loop runs until
        /// SkipWhitespace finds no more text. Empty or all-whitespace text yields a path with no
        /// commands rather than null.
        /// </summary>
        public static PathDataAttribute Parse(NumberReader text, ref int position) {
            bool failed = false;
            // Seven slots cover the largest group, which is the arc's seven numbers; smaller
            // commands use only the first slots.
            double[] args = new double[7];
            PathBuilder<LengthAttribute> builder = new PathBuilder<LengthAttribute>();
            // startX/startY hold the subpath start that Z returns to, and x/y hold the current
            // point that every relative command adds to.
            double startX = 0.0d;
            double startY = 0.0d;
            double x = 0.0d;
            double y = 0.0d;
            int start = position;
            char previous;
            // Starts as a space so that, for the very first command, previous matches none of the
            // reflection cases used by T, t, S and s.
            char command = ' ';
            // The last control point, reflected through the current point by T, t, S and s.
            double controlX = 0.0d;
            double controlY = 0.0d;
            while (text.SkipWhitespace(ref position)) {
                double reflectedX, reflectedY;
                // Reset for every command letter, so each command's first group is checked anew.
                bool first = true;
                previous = command;
                // The first non-whitespace character is always taken as a command letter; a number
                // appearing here without a letter lands in the default case and fails.
                command = text[position++];
                switch (command) {
                // The first pair starts a new subpath through MoveTo and becomes the target for Z;
                // any further pairs after it go to SetPosition as plain points.
                case 'M':
                    if (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        x = startX = args[0];
                        y = startY = args[1];
                        builder.MoveTo(new NumberAttribute(x), new NumberAttribute(y));
                    }
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = args[0]), new NumberAttribute(y = args[1]));
                    }
                    break;
                // Relative form: with the current point at (10,5), 'm 2 3' moves to (12,8) and
                // sets the subpath start there. Any later pairs are added to the updated point in
                // turn.
                case 'm':
                    if (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        x = startX = x + args[0];
                        y = startY = y + args[1];
                        builder.MoveTo(new NumberAttribute(x), new NumberAttribute(y));
                    }
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = x + args[0]), new NumberAttribute(y = y + args[1]));
                    }
                    break;
                case 'L':
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = args[0]), new NumberAttribute(y = args[1]));
                    }
                    break;
                case 'l':
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = x + args[0]), new NumberAttribute(y = y + args[1]));
                    }
                    break;
                // Reads no numbers; it puts the current point back at the subpath start, so a
                // following relative command measures from there, and calls BeginPath.
                case 'Z':
                case 'z':
                    x = startX;
                    y = startY;
                    builder.BeginPath();
                    break;
                // One number per group changes only x; the current y is passed unchanged.
                case 'H':
                    while (ReadArguments(text, ref position, 1, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = args[0]), new NumberAttribute(y));
                    }
                    break;
                case 'h':
                    while (ReadArguments(text, ref position, 1, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x = x + args[0]), new NumberAttribute(y));
                    }
                    break;
                // One number per group changes only y; the current x is passed unchanged.
                case 'V':
                    while (ReadArguments(text, ref position, 1, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x), new NumberAttribute(y = args[0]));
                    }
                    break;
                case 'v':
                    while (ReadArguments(text, ref position, 1, args, ref first, ref failed)) {
                        builder.SetPosition(new NumberAttribute(x), new NumberAttribute(y = y + args[0]));
                    }
                    break;
                // Each group of four numbers is a control point, saved for a later T, followed by
                // an end point, and both are passed to builder.Ellipse.
                case 'Q':
                    while (ReadArguments(text, ref position, 4, args, ref first, ref failed)) {
                        builder.Ellipse(new NumberAttribute(controlX = args[0]), new NumberAttribute(controlY = args[1]), new NumberAttribute(x = args[2]), new NumberAttribute(y = args[3]));
                    }
                    break;
                // Both points are offsets from the current point as it was before this group,
                // because x and y are reassigned only in the later arguments. For example, from
                // (10,10), 'q 5 0 10 0' gives control (15,10) and end (20,10).
                case 'q':
                    while (ReadArguments(text, ref position, 4, args, ref first, ref failed)) {
                        builder.Ellipse(new NumberAttribute(controlX = x + args[0]), new NumberAttribute(controlY = y + args[1]), new NumberAttribute(x = x + args[2]), new NumberAttribute(y = y + args[3]));
                    }
                    break;
                // Each group of six numbers holds a first control point, a second control point
                // and an end point for SetEndPoint. The second control point is kept for a later S
                // reflection.
                case 'C':
                    while (ReadArguments(text, ref position, 6, args, ref first, ref failed)) {
                        builder.SetEndPoint(new NumberAttribute(args[0]), new NumberAttribute(args[1]), new NumberAttribute(controlX = args[2]), new NumberAttribute(controlY = args[3]), new NumberAttribute(x = args[4]), new NumberAttribute(y = args[5]));
                    }
                    break;
                // C# evaluates arguments left to right, so all three points are offset from the
                // current point before this group; x and y change only in the last two arguments.
                case 'c':
                    while (ReadArguments(text, ref position, 6, args, ref first, ref failed)) {
                        builder.SetEndPoint(new NumberAttribute(x + args[0]), new NumberAttribute(y + args[1]), new NumberAttribute(controlX = x + args[2]), new NumberAttribute(controlY = y + args[3]), new NumberAttribute(x = x + args[4]), new NumberAttribute(y = y + args[5]));
                    }
                    break;
                // The control point is taken from no numbers. When previous is Q, q, T or t, it is
                // the last control point reflected through the current point: from current (10,10)
                // with last control (8,6) it becomes (12,14). Otherwise it is the current point
                // itself.
                case 'T':
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        switch (previous) {
                        case 'Q':
                        case 'q':
                        case 'T':
                        case 't':
                            reflectedX = 2.0d * x - controlX;
                            reflectedY = 2.0d * y - controlY;
                            break;
                        default:
                            reflectedX = x;
                            reflectedY = y;
                            break;
                        }
                        builder.Ellipse(new NumberAttribute(controlX = reflectedX), new NumberAttribute(controlY = reflectedY), new NumberAttribute(x = args[0]), new NumberAttribute(y = args[1]));
                        // Set after each group, so repeated pairs under one T letter keep
                        // reflecting from the control point just used.
                        previous = command;
                    }
                    break;
                // Same reflection as T; only the end point is relative to the current point.
                case 't':
                    while (ReadArguments(text, ref position, 2, args, ref first, ref failed)) {
                        switch (previous) {
                        case 'Q':
                        case 'q':
                        case 'T':
                        case 't':
                            reflectedX = 2.0d * x - controlX;
                            reflectedY = 2.0d * y - controlY;
                            break;
                        default:
                            reflectedX = x;
                            reflectedY = y;
                            break;
                        }
                        builder.Ellipse(new NumberAttribute(controlX = reflectedX), new NumberAttribute(controlY = reflectedY), new NumberAttribute(x = x + args[0]), new NumberAttribute(y = y + args[1]));
                        previous = command;
                    }
                    break;
                // When previous is S, s, C or c, the first control point is the last second
                // control point reflected through the current point; otherwise it is the current
                // point. The given pair becomes the new second control point for the next
                // reflection.
                case 'S':
                    while (ReadArguments(text, ref position, 4, args, ref first, ref failed)) {
                        switch (previous) {
                        case 'S':
                        case 's':
                        case 'C':
                        case 'c':
                            reflectedX = 2.0d * x - controlX;
                            reflectedY = 2.0d * y - controlY;
                            break;
                        default:
                            reflectedX = x;
                            reflectedY = y;
                            break;
                        }
                        builder.SetEndPoint(new NumberAttribute(reflectedX), new NumberAttribute(reflectedY), new NumberAttribute(controlX = args[0]), new NumberAttribute(controlY = args[1]), new NumberAttribute(x = args[2]), new NumberAttribute(y = args[3]));
                        previous = command;
                    }
                    break;
                // Same reflection as S; the given control point and end point are both offsets
                // from the current point before this group.
                case 's':
                    while (ReadArguments(text, ref position, 4, args, ref first, ref failed)) {
                        switch (previous) {
                        case 'S':
                        case 's':
                        case 'C':
                        case 'c':
                            reflectedX = 2.0d * x - controlX;
                            reflectedY = 2.0d * y - controlY;
                            break;
                        default:
                            reflectedX = x;
                            reflectedY = y;
                            break;
                        }
                        builder.SetEndPoint(new NumberAttribute(reflectedX), new NumberAttribute(reflectedY), new NumberAttribute(controlX = x + args[0]), new NumberAttribute(controlY = y + args[1]), new NumberAttribute(x = x + args[2]), new NumberAttribute(y = y + args[3]));
                        previous = command;
                    }
                    break;
                // Each group of seven numbers passes the current point first as the start. Then
                // come two radii, a rotation in degrees converted to radians (90 becomes π/2), and
                // two flags that are true when nonzero. The end point comes last.
                case 'A':
                    while (ReadArguments(text, ref position, 7, args, ref first, ref failed)) {
                        builder.Bezier(new NumberAttribute(x), new NumberAttribute(y), new NumberAttribute(x = args[5]), new NumberAttribute(y = args[6]), new NumberAttribute(args[0]), new NumberAttribute(args[1]), new NumberAttribute((args[2] * System.Math.PI) / 180.0d, AttributeKind.Radian), args[3] != 0.0d, args[4] != 0.0d);
                    }
                    break;
                // Only the end point is relative; radii, rotation and flags are used as given.
                case 'a':
                    while (ReadArguments(text, ref position, 7, args, ref first, ref failed)) {
                        builder.Bezier(new NumberAttribute(x), new NumberAttribute(y), new NumberAttribute(x = x + args[5]), new NumberAttribute(y = y + args[6]), new NumberAttribute(args[0]), new NumberAttribute(args[1]), new NumberAttribute((args[2] * System.Math.PI) / 180.0d, AttributeKind.Radian), args[3] != 0.0d, args[4] != 0.0d);
                    }
                    break;
                // Any other character, including a digit or a sign where a letter was expected,
                // fails the whole path.
                default:
                    failed = true;
                    break;
                }
                // Checked after every command, so the first failure restores the caller's position
                // and drops the partly built path.
                if (failed) {
                    position = start;
                    return null;
                }
            }
            return new PathDataAttribute(builder);
        }

        /// <summary>
        /// Returns -5, the same type code that TransformAttribute.Function returns.
        /// </summary>
        public int Type {
            get { return -5; }
        }

        /// <summary>Writes the path's segments one after another.</summary>
        public void ToString(TextBuilder builder) {
            // Nothing is inserted between segments; each segment's own ToString decides how its
            // numbers are laid out.
            foreach (var segment in path.Segments) {
                builder.Append(segment.ToString());
            }
        }

        /// <summary>Two paths are equal when they write the same text.</summary>
        public bool Equals(IAttributeValue other) {
            // A null argument or any value that is not a PathDataAttribute is unequal. Two paths
            // built by different commands still count as equal when they write the same text.
            PathDataAttribute data = other as PathDataAttribute;
            if (data == null) {
                return false;
            }
            TextBuilder mine = new TextBuilder(), theirs = new TextBuilder();
            ToString(mine);
            data.ToString(theirs);
            return mine.ToString() == theirs.ToString();
        }
    }
}
