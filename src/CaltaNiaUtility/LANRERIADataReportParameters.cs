/*
 * Holds the filter states that one report run receives and looks them up by name. Every accessor
 * goes through GetParamInfo, which takes the first entry with a matching Name, so if the list
 * holds duplicates only the first is read or written. Reads of an absent name fall back to an
 * empty value or to not visible instead of throwing, while SetParamValue adds an entry when none
 * exists so that a later read finds it.
 */
using System.Collections.Generic;
using System.Linq;

namespace CaltaNiaUtility
{
    /// <summary>
    /// One report parameter (a filter control's state) as the screen sends it.
    /// </summary>
    public class LANRERIADataReportParameterInfo
    {
        public LANRERIADataReportParameterNameEnum Name { get; set; }
        /// <summary>
        /// Starts empty rather than null, so a parameter that is built or deserialized without a
        /// value still reads as an empty string.
        /// </summary>
        public string Value { get; set; } = string.Empty;
        public string ValueDescription { get; set; } = string.Empty;
        public string DisplayText { get; set; } = string.Empty;
        /// <summary>
        /// True by default, so an entry without a Visible element counts as visible;
        /// GetParamVisibility still gives false when the entry is absent.
        /// </summary>
        public bool Visible { get; set; } = true;
        public LANRERIADataReportListStateEnum ListState { get; set; }
        public int ListItemCount { get; set; }
        public int SelectedItemCount { get; set; }
        public string MasterListTableName { get; set; } = string.Empty;
        public LANRERIADataReportParamControlTypeEnum ControlType { get; set; }
        public LANRERIADataReportParamControlSubTypeEnum ControlSubType { get; set; }
    }

    /// <summary>
    /// The parameters of one report run, read from XML through XmlSerializer.
    /// </summary>
    public class LANRERIADataReportParameters
    {
        /// <summary>
        /// Initialised so that lookups on a fresh instance scan an empty list instead of failing on
        /// null.
        /// </summary>
        public List<LANRERIADataReportParameterInfo> Parameters { get; set; } = new List<LANRERIADataReportParameterInfo>();

        /// <summary>The parameter of that name, or null when the screen did not send it.</summary>
        public LANRERIADataReportParameterInfo GetParamInfo(LANRERIADataReportParameterNameEnum name)
        {
            return Parameters.FirstOrDefault(parameter => parameter.Name == name);
        }

        public string GetParamValue(LANRERIADataReportParameterNameEnum name)
        {
            LANRERIADataReportParameterInfo parameter = GetParamInfo(name);
            return parameter == null ? string.Empty : parameter.Value;
        }

        public bool GetParamVisibility(LANRERIADataReportParameterNameEnum name)
        {
            LANRERIADataReportParameterInfo parameter = GetParamInfo(name);
            return parameter != null && parameter.Visible;
        }

        public void SetParamValue(LANRERIADataReportParameterNameEnum name, string value)
        {
            LANRERIADataReportParameterInfo parameter = GetParamInfo(name);
            // A new entry keeps every other field at its default, for example Visible true and
            // ControlType at the enum's zero value.
            if (parameter == null)
                Parameters.Add(parameter = new LANRERIADataReportParameterInfo { Name = name });
            parameter.Value = value;
        }
    }
}
