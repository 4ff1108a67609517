/*
 * Carries the evaluation settings passed through the formula nodes, plus two process-wide caches
 * keyed by cell cursor. Every instance reports tracing, calculating and volatile as false, and its
 * logging methods discard their message.
 */
using System.Collections.Generic;
using Dalronia.Charting.Formatting;

namespace Dalronia.Publishing.Expressions.Operators
{
    internal class EvaluationContext
    {
        /// <summary>
        /// These caches are static, so every context and every workbook shares their entries until
        /// ClearCaches runs. The static constructor creates both caches before first use.
        /// </summary>
        private static readonly Dictionary<CellCursor, string> formatCache;
        public static Dictionary<Dalronia.Charting.Formatting.CellCursor, string> FormatCache
        {
            get
            {
                return formatCache;
            }
        }
        private static readonly Dictionary<CellCursor, string> formulaCache;
        public static Dictionary<Dalronia.Charting.Formatting.CellCursor, string> FormulaCache
        {
            get
            {
                return formulaCache;
            }
        }

        static EvaluationContext()
        {
            formatCache = new Dictionary<Dalronia.Charting.Formatting.CellCursor, string>();
            formulaCache = new Dictionary<Dalronia.Charting.Formatting.CellCursor, string>();
        }

        /// <summary>
        /// Empties both caches together; otherwise entries persist from one evaluation to the next.
        /// </summary>
        public static void ClearCaches()
        {
            formatCache.Clear();
            formulaCache.Clear();
        }

        /// <summary>
        /// Включена ли трассировка вычислений
        /// </summary>
        public bool IsTracing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Разрешены ли логи
        /// </summary>
        public bool IsCalculating
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Разрешена ли нестабильная функциональность
        /// </summary>
        public bool IsVolatile
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Info, Error and LogWarning accept a message and do nothing with it.
        /// </summary>
        public void Info(string message)
        {
        }

        public void Error(string message)
        {
        }

        public void LogWarning(string message)
        {
        }
    }
}
