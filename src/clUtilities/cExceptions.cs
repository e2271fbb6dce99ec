/*
 * Builds coded error and warning messages from fixed text templates and unit suffixes, and records
 * caught exceptions. FormatMessage fills a template with two values plus a unit and appends the
 * result to the earlier text on a new line. ManageError instead overwrites both the code and the
 * text.
 */
using System;
using System.Collections.Generic;

namespace clUtilities {
    public class cExceptions {
        /// <summary>
        /// Templates keyed by code, with at most the placeholders {0} and {1}; a code missing here
        /// makes FormatMessage throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> sTexts = new Dictionary<string, string> {
            { "W5577", "Error: LMTD impossible, the temperature differences at the two ends have opposite signs" },
            { "W5001", "Error: unknown flow type {0}" },
            { "W5567", "Error: wall temperature {0} at or below the freezing point {1}" },
            { "W5569", "Error: wall temperature {0} at or below the freezing point {1}" },
            { "W0574", "Warning: wall temperature {0} at or below the freezing point {1}" },
            { "W0571", "Warning: wall temperature {0} at or below the freezing point {1}" },
            { "W0572", "Warning: wall temperature {0} less than 1 K above the freezing point, below {1}" },
            { "W0573", "Warning: wall temperature {0} less than 1 K above the freezing point, below {1}" },
            { "W0570", "Warning: wall temperature {0} less than 1 K above the freezing point, below {1}" },
            { "W5576", "Error: mean wall temperature {0} below the minimum {1}" },
            { "W0902", "Warning: mean wall temperature {0} below the minimum {1}" },
            { "W5517", "Error: fouling {0} below {1}" },
            { "W0017", "Warning: fouling {0} below the minimum {1}" },
            { "W5518", "Error: fouling {0} above the maximum {1}" },
            { "W5504", "Error: temperature difference DT1 {0} not positive" },
            { "W5503", "Error: temperature difference DT2 {0} not positive" },
            { "W0950", "Warning: Reynolds number {0} below {1}, transitional flow" },
            { "W0951", "Warning: Reynolds number {0} below {1}, laminar flow" }
        };

        /// <summary>
        /// Suffix keyed by iUnit; keys 18 and -999 add nothing, and any other missing key throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, string> sUnits = new Dictionary<int, string> {
            { 1, " °C" }, { 22, " m²K/W" }, { 25, " %" }, { 18, "" }, { -999, "" }
        };

        public static string FormatMessage(string sMsg, string sCode, object value1, object value2, int iUnit) {
            string sUnit = sUnits[iUnit];
            // A null value leaves its placeholder empty and drops the unit, while any other value
            // is joined to the unit through ToString. For example, W0017 with "1.0E-05", "2.0E-05"
            // and unit 22 gives "W0017: Warning: fouling 1.0E-05 m²K/W below the minimum 2.0E-05
            // m²K/W".
            string sNew = sCode + ": " + string.Format(sTexts[sCode],
                value1 == null ? "" : value1 + sUnit, value2 == null ? "" : value2 + sUnit);
            if (string.IsNullOrEmpty(sMsg)) {
                return sNew;
            }
            return sMsg + Environment.NewLine + sNew;
        }

        public static void ManageError(string sFunctName, Exception ex, ref long lngErr, ref string sErrMsg) {
            // Replaces rather than appends, so warnings already in sErrMsg are lost.
            lngErr = 500000;
            sErrMsg = sFunctName + ": " + ex.Message;
        }
    }
}
