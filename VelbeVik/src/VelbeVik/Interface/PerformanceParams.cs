/*
 * Describes one performance for the calculation: its identifier, canton code, end date and the
 * parameters of each person group taking part. The only constructor requires all four values and
 * stores the collection reference as passed.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Interface
{
    public class PerformanceParams
    {
        public int PerformanceId { get; set; }
        /// <summary>
        /// Кодовое обозначение кантона
        /// </summary>
        public string Canton { get; set; }
        /// <summary>
        ///     Дата окончания работ
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        ///     Параметры групп
        /// </summary>
        public ICollection<PersonGroupParams> PersonGroupsParams { get; set; }

        public PerformanceParams(int performanceId, string canton, DateTime date,
            ICollection<PersonGroupParams> personGroupsParams)
        {
            PerformanceId = performanceId;
            Canton = canton;
            Date = date;
            // A null or empty collection is accepted unchanged.
            PersonGroupsParams = personGroupsParams;
        }
    }
}
