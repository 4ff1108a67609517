/*
 * Builds placeholder children for a tax year when only their number is known: each gets Full
 * responsibility and a birth date of 1 January, DefaultChildAge years before the tax year. The
 * class holds no state and is reached through a lazily created singleton.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using System;
using System.Collections.Generic;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Interface.Enum;

namespace VelbeVik.BusinessLogic
{
    public class DefaultChildrenLogic
    {
        private const int DefaultChildAge = 10;

        /// <summary>
        /// private, it's a singleton
        /// </summary>
        private DefaultChildrenLogic() { }
        public static DefaultChildrenLogic Instance
        {
            get { return instance.Value; }
        }

        public List<Child> CreateDefaultChildren(int childrenCount, int taxYear)
        {
            // A negative count or a year below DateTime.MinValue.Year, which is 1, throws before
            // any child is made.
            if (childrenCount < 0)
            {
                throw new ArgumentOutOfRangeException("childrenCount");
            }
            else if(taxYear < DateTime.MinValue.Year)
            {
                throw new ArgumentOutOfRangeException("taxYear");
            }


            return childrenCount.CreateList(x =>
                        new Child()
                        {
                            Id = x,
                            DateOfBirth = new DateTime(taxYear - DefaultChildAge, 1, 1),
                            ParentPart = ChildrenResponsibilityType.Full
                        }
             );


        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly Lazy<DefaultChildrenLogic> instance =
            new Lazy<DefaultChildrenLogic>(() => new DefaultChildrenLogic(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);


    }
}
