namespace CaltaNiaUtility
{
    /// <summary>
    /// A report filter as it is applied: the field it filters, how and under which parameter.
    /// </summary>
    public class PrintControlProperty
    {
        public string ControlName;
        public string ControlLabelCaption;
        public string ComboItems;
        public string DefaultValue;
        public string FieldOperator;
        public string FilterFieldName;
        public string FltCriterion;
        public string FltName;
        public string ParamName;
        public LANRERIAReportFilterSelectionOption SelectionOption;
    }
}
