using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Checks a case against the catalog: required answers must be given, and Date and Number
    /// answers must be written in their format.
    /// </summary>
    public static class CaseValidator
    {
        public static List<ValidationIssue> Validate(ImmigrationCase value, List<FormDefinition> forms)
        {
            List<ValidationIssue> issues = new List<ValidationIssue>();
            // Forms, sections and fields are walked in catalog order. A key shared by several
            // forms is reported on each form that holds it.
            foreach (FormDefinition form in forms)
                foreach (FormSection section in form.Sections)
                    foreach (FieldDefinition field in section.Fields)
                    {
                        string message = Check(field, value.GetValue(field.Key).Trim());
                        if (message == null) continue;
                        ValidationIssue issue = new ValidationIssue();
                        issue.FormCode = form.Code;
                        issue.Section = section.Title;
                        issue.Field = field.Label;
                        issue.Message = message;
                        issues.Add(issue);
                    }
            return issues;
        }

        /// <summary>
        /// Returns what is wrong with one answer, or null when nothing is. Checklist items are
        /// never required, so an unticked item is never reported.
        /// </summary>
        private static string Check(FieldDefinition field, string answer)
        {
            if (answer.Length == 0)
                return field.Required ? "Required information is missing." : null;
            DateTime date;
            if (field.Kind == "Date" && !DateTime.TryParseExact(answer, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return "Enter a valid date as MM/DD/YYYY.";
            decimal number;
            if (field.Kind == "Number" && !decimal.TryParse(answer, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return "Enter a number.";
            return null;
        }
    }
}
