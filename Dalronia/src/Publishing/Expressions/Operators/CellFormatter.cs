/*
 * Turns an evaluated cell value into display text. FormatValue returns references, null formats
 * and non-numeric values as plain text. It maps the fixed number format ids to hard-coded .NET
 * numeric or date patterns. Any other id that has a format code goes to NormalizeFormat, which
 * rewrites the spreadsheet pattern into a .NET pattern and extracts the locale tag. GetCulture
 * then turns that tag into the CultureInfo used for formatting. Neither helper keeps state between
 * calls.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using Dalronia.Rendering.Styles;

namespace Dalronia.Publishing.Expressions.Operators
{
    /// <summary>
    /// Класс отвечает за форматирование результата выражения
    /// </summary>
    class CellFormatter
    {
        #region Privates

        /// <summary>
        /// Возвращает культуру по заданному битовому полю для языка из дополнительной информации ячейки (цвет)
        /// </summary>
        /// <param name="bits">Битовое поле, задающие язык и код страны</param>
        /// <returns>Культура</returns>
        static CultureInfo GetCulture(string bits)
        {
            // The current culture is the result whenever the tag is empty, is not hexadecimal, has
            // a zero low byte, or leads only to a neutral culture.
            CultureInfo res = CultureInfo.CurrentCulture;

            int value;
            // The tag is read as hexadecimal. For example, "409" becomes 1033, whose low byte 9 is
            // nonzero, so CultureInfo(1033) is built; "400" becomes 1024, whose low byte is 0, so
            // the current culture stays.
            if (!String.IsNullOrEmpty(bits) && Int32.TryParse(bits, NumberStyles.HexNumber, res, out value))
            {
                var language = value & 0xFFFF;
                int country = value & 0xFF;

                if (country != 0)
                {
                    CultureInfo info = new CultureInfo(language);
                    // A neutral result is retried through its TextInfo culture name, and only a
                    // specific culture replaces the default.
                    if (info.IsNeutralCulture)
                    {
                        info = new CultureInfo(info.TextInfo.CultureName);
                    }
                    if (!info.IsNeutralCulture)
                    {
                        res = info;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Приводит форматную строку из Excel к виду удоноваримому для DateTime и удаляет лишние поля
        /// </summary>
        /// <param name="format">Форматная строка</param>
        /// <param name="isDateTime">Строка является маской для DateTime</param>
        /// <param name="info">Информация о культуре страны из дополнительной информации</param>
        /// <returns></returns>
        static string NormalizeFormat(string format, out bool isDateTime, out string info)
        {
            // Each ';'-separated section is cleaned on its own and the sections are joined again
            // with ';', so the number of sections is kept.
            string result = string.Empty;

            string[] tokens = format.Split(';');
            info = string.Empty;

            foreach (string token in tokens)
            {
                string value = token;

                // A tag such as "[$€-407]" is replaced by its currency text "€", and a bare
                // "[$-409]" is removed. The text after the dash goes to info; when several tags
                // occur, the last one read is kept.
                Regex re2 = new Regex(@"\[\$(?<currency>.*?)-(?<localeinfo>.*?)\]");
                foreach (Match match in re2.Matches(value))
                {
                    var currency = match.Groups["currency"].Value;
                    info = match.Groups["localeinfo"].Value;
                    value = value.Replace(match.Value, currency != "-" ? currency : "");
                }

                // A "_x" padding pair is replaced by one plain space, whatever x is.
                Regex re4 = new Regex(@"_(?<spacing>.)");
                foreach (Match match in re4.Matches(value))
                {
                    value = value.Replace(match.Value, " ");
                }

                // A "*x" fill pair is replaced by a single x, so "*-0" becomes "-0".
                Regex re5 = new Regex(@"\*(?<repetition>.)");
                var matches = re5.Matches(value);
                for (var index = 0; index < matches.Count; index++)
                {
                    Match match = matches[index];
                    var repetition = match.Groups["repetition"].Value;
                    value = value.Replace(match.Value, repetition);
                }

                result = result + (result.Length > 0 ? ";" : "") + value;
            }

            // Removes every ";@" text section marker, so "0;-0;0;@" becomes "0;-0;0".
            Regex re1 = new Regex(@";@");
            result = re1.Replace(result, "");

            // The pattern counts as a date or time when, ignoring case, it has any of h, m, s, y,
            // d and none of e, 0, #. So "h:mm AM/PM" is a date pattern and "0.00" is not.
            Regex re3 = new Regex(@"h|m|s|y|d");
            Regex re6 = new Regex(@"e|0|#");
            isDateTime = re3.IsMatch(result.ToLower()) && !re6.IsMatch(result.ToLower());

            // Every m first becomes the .NET month M, and then the forms next to h or s are turned
            // back into minutes. "mm:ss" goes to "MM:ss" and back to "mm:ss", while "dd/mm/yy"
            // ends as "dd/MM/yy". The order matters, because the later replacements look only for
            // the upper-case forms.
            result = result.Replace("m", "M");
            result = result.Replace("h:MM", "h:mm");
            result = result.Replace("h:M", "h:m");
            result = result.Replace("MM:s", "mm:s");
            result = result.Replace("M:s", "m:s");
            // AM/PM becomes the .NET designator tt. With the earlier steps, "[$-409]h:mm AM/PM"
            // ends as "h:mm tt" with info "409".
            result = result.Replace("AM/PM", "tt");

            return result;
        }

        #endregion Privates

        #region Публичные методы

        /// <summary>
        /// Возвращает отформатированное значение
        /// </summary>
        /// <param name="value">результат вычисления</param>
        /// <param name="format">формат ячейки, в которой находится выражение</param>
        /// <returns>отформатированное значение</returns>
        public static string FormatValue(CellValue value, Dalronia.Rendering.Styles.NumberFormat format, EvaluationContext context, out CellType type)
        {
            // type always reports the incoming value's type, whichever branch returns.
            type = value.Type;

            // A reference is emitted as formula text, prefixed with '='.
            if (value.Type == CellType.Reference)
            {
                return "=" + value;
            }

            if (format == null)
            {
                return value.ToString();
            }

            // Only numbers reach the format switch; any other type comes back unchanged as text.
            if (value.Type != CellType.Number)
            {
                return value.ToString();
            }

            // Both readings are taken up front, so each case can pick the numeric or the date view
            // of the same value.
            double numValue = value.ToDouble();
            DateTime dtValue = value.ToDateTime();

            // The fixed ids below are formatted with the current culture. Ids without a case fall
            // to default.
            switch (format.NumberFormatId)
            {
                case 0:
                    {
                        return value.ToString();
                    }
                case 1:
                    {
                        return numValue.ToString("0");
                    }
                case 2:
                    {
                        return numValue.ToString("0.00");
                    }
                case 3:
                    {
                        return numValue.ToString("#,##0");
                    }
                case 4:
                    {
                        return numValue.ToString("#,##0.00");
                    }
                case 9:
                    {
                        return numValue.ToString("0%");
                    }
                case 10:
                    {
                        return numValue.ToString("0.00%");
                    }
                case 11:
                    {
                        return numValue.ToString("0.00E+00");
                    }
                case 12:
                    {
                        return numValue.ToString("# ?/?");
                    }
                case 13:
                    {
                        return numValue.ToString("# ??/??");
                    }
                case 14:
                    {
                        return dtValue.ToString("MM/dd/yy");
                    }
                case 15:
                    {
                        return dtValue.ToString("d/MMM/yy");
                    }
                case 16:
                    {
                        return dtValue.ToString("d/MMM");
                    }
                case 17:
                    {
                        return dtValue.ToString("MMM/yy");
                    }
                case 18:
                    {
                        return dtValue.ToString("h:mm tt");
                    }
                case 19:
                    {
                        return dtValue.ToString("h:mm:ss tt");
                    }
                case 20:
                    {
                        return dtValue.ToString("H:mm");
                    }
                case 21:
                    {
                        return dtValue.ToString("H:mm:ss");
                    }
                case 22:
                    {
                        return dtValue.ToString("M/d/yy H:mm");
                    }
                case 37:
                    {
                        return numValue.ToString("#,##0 ;(#,##0)");
                    }
                case 38:
                    {
                        return numValue.ToString("#,##0 ;(#,##0)");
                    }
                case 39:
                    {
                        return numValue.ToString("#,##0.00;(#,##0.00)");
                    }
                case 40:
                    {
                        return numValue.ToString("#,##0.00;(#,##0.00)");
                    }
                case 45:
                    {
                        return dtValue.ToString("mm:ss");
                    }
                case 46:
                    {
                        return dtValue.ToString("[H]:mm:ss");
                    }
                case 47:
                    {
                        return dtValue.ToString("mmss.0");
                    }
                case 48:
                    {
                        return numValue.ToString("##0.0E+0");
                    }
                default:
                    {
                        // Any other id uses the stored format code; without one, the plain value
                        // text is returned.
                        if (format.FormatCode != null)
                        {
                            string localeInfo;
                            bool isDateTime;
                            
                            string sf = NormalizeFormat(format.FormatCode, out isDateTime, out localeInfo);

                            // The culture taken from the locale tag is applied on both the date
                            // path and the numeric path.
                            CultureInfo info = GetCulture(localeInfo);
                            if (isDateTime)
                            {
                                return dtValue.ToString(sf, info);
                            }
                            else
                            {
                                return numValue.ToString(sf, info);
                            }
                        }
                        return value.ToString();
                    }
            }
        }
        #endregion Публичные методы
    }
}
