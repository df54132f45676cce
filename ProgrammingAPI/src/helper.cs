/*
 * Reports the configured beta period as a plain int and decides whether a beta build's trial
 * window has run out, measuring that window from the executing assembly's file timestamps.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using System;
using System.Linq;

namespace ProgrammingAPI
{
    public static class Helper
    {
        /// <summary>
        /// Returns 0 when ApplicationHelper has no beta period set, so callers never see a null.
        /// </summary>
        public static int BetaPeriod
        {
            get
            {
                if (ApplicationHelper.BetaPeriod != null)
                {
                    return (int)ApplicationHelper.BetaPeriod;
                }
                return 0;
            }
        }

        #region Enum
        /// <summary>
        /// Communication Interface Types
        /// </summary>
        public enum InterfaceType : int
        {

            AUTO = 0,
            NFC = 4,
            DALI = 1,
            OSRSER = 2
        }
        #endregion

        #region  Internal Helper Methods

        /// <summary>
        /// Checks the current date expired from the installed date + beta period days only if the product is beta
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>
        ///   <c>true</c> if the date is expired; otherwise <c>false</c>.
        /// </returns>
        internal static bool IsExpired(string version)
        {
            // With no beta period configured, nothing ever expires.
            if(ApplicationHelper.BetaPeriod!=null)
            {
                int betaPeriodDays = (int)ApplicationHelper.BetaPeriod;
                // An exact match on this version string is never treated as expired, whether or
                // not the build is a beta.
                if (String.Compare(version, "3.0.0.11") == 0)
                {
                    return false;
                }
                else
                {
                    if (ApplicationHelper.IsBeta())
                    {

                        DateTime rDate;
                        // Each timestamp plus the beta period gives a date-only deadline. The
                        // earlier of the two wins: created on day 1, last written on day 5, with
                        // 30 days, gives day 31.
                        DateTime d1 = System.IO.File.GetCreationTime(System.Reflection.Assembly.GetExecutingAssembly().Location).AddDays(betaPeriodDays).Date;
                        DateTime d2 = System.IO.File.GetLastWriteTime(System.Reflection.Assembly.GetExecutingAssembly().Location).AddDays(betaPeriodDays).Date;
                        rDate = d1 < d2 ? d1 : d2;
                        DateTime current = DateTime.Now.Date;
                        // The comparison is inclusive, so the build counts as expired on the
                        // deadline day itself.
                        return current >= rDate.Date ? true : false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
            
        }
        #endregion
    }
}
