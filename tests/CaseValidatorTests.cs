/*
 * Tests CaseValidator against the full catalog from FormCatalog.Create. An empty case must report
 * each required field once for every form that holds it. A case that fills every required field
 * must pass until chosen answers are made invalid.
 */
using System.Collections.Generic;
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class CaseValidatorTests
    {
        private readonly List<FormDefinition> forms = FormCatalog.Create();

        [Fact]
        public void EmptyCaseListsEveryRequiredFieldOnEachFormAndNoChecklistItem()
        {
            List<ValidationIssue> issues = CaseValidator.Validate(new ImmigrationCase(), forms);

            int required = 0;
            foreach (FormDefinition form in forms)
                foreach (FormSection section in form.Sections)
                    foreach (FieldDefinition field in section.Fields)
                        if (field.Required) required++;
            // A key shared by several forms counts once on each form that holds it.
            Assert.Equal(required, issues.Count);
            // Checklist items are never required, so the CHECK form gives no issue.
            Assert.DoesNotContain(issues, issue => issue.FormCode == "CHECK");
        }

        [Fact]
        public void FilledCaseGivesNoIssueUntilADateOrNumberIsMalformed()
        {
            ImmigrationCase value = new ImmigrationCase();
            foreach (FormDefinition form in forms)
                foreach (FormSection section in form.Sections)
                    foreach (FieldDefinition field in section.Fields)
                        if (field.Required)
                            value.SetValue(field.Key, field.Kind == "Date" ? "02/29/1988" : field.Kind == "Number" ? "45,000.50" : field.Kind == "Choice" ? field.Options[0] : "x");
            Assert.Empty(CaseValidator.Validate(value, forms));

            value.SetValue("sponsor.dob", "13/45/1990");
            value.SetValue("sponsor.household_size", "four");
            // An answer of spaces only counts as missing, because the validator trims it before
            // testing its length.
            value.SetValue("case.name", "   ");
            List<ValidationIssue> issues = CaseValidator.Validate(value, forms);
            // The expected order follows the catalog walk, form by form, so the PACKET field comes
            // before the two I-864 ones.
            Assert.Equal(new string[] { "PACKET Case name", "I-864 Date of birth", "I-864 Household size" },
                issues.ConvertAll(issue => issue.FormCode + " " + issue.Field).ToArray());
        }
    }
}
