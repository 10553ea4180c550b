/*
 * List of exactly four dates, checked at construction, with order-sensitive equality and a hash
 * built from every date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PM1703MO1BTWorkerLibrary
{
    public class VerificationDateCollection : List<DateTime>, IEqualityComparer<VerificationDateCollection>
    {        
        public VerificationDateCollection(IEnumerable<DateTime> verificationDates):base(verificationDates)
        {            
            // The base constructor has already copied the dates, and Count() enumerates the source
            // a second time. Any count other than four throws, with this text as ParamName.
            if(verificationDates.Count() != 4)
            {
                throw new ArgumentOutOfRangeException("verificationDates count of elements not equal 4");
            }
        }

        #region Implementation of IEqualityComparer<VerificationDateCollection>

        /// <summary>
        /// Equalses the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public bool Equals(VerificationDateCollection x, VerificationDateCollection y)
        {
            // Collections are equal only when they hold the same dates in the same order.
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public new int GetHashCode(VerificationDateCollection obj)
        {
            // Combines each date's hash in order, so the same dates in another order usually hash
            // differently.
            return obj.Aggregate(0, (hash, p) => hash * 31 + p.GetHashCode());
        }

        #endregion
    }
}
