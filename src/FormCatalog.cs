/*
 * Builds the catalog of forms for a family immigration packet: one internal case overview, six
 * government forms and one internal evidence checklist. Create returns them as a new list of
 * FormDefinition objects on every call. Create is one nested expression, and the helpers run
 * inside-out: Field, Choice and Check build fields, Section wraps fields, and Form wraps sections.
 * Each field is identified by a dotted key string, and several keys, such as beneficiary.last,
 * appear in more than one form. No state is kept between calls.
 */
using System.Collections.Generic;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Catalog of adjustment-of-status packet forms.
    /// 
    /// Accuracy: USCIS revises forms and instructions frequently. Please verify
    /// the current editions against the URLs below before filing.
    /// </summary>
    public static class FormCatalog
    {
        /// <summary>
        /// Every call runs all the constructors again, so each caller gets its own list, forms,
        /// sections, field objects and option arrays. Changing one result, such as editing a
        /// field's Required flag, leaves every other call's result untouched. The list is never
        /// null and always holds eight forms. Required flags differ by form: in PACKET only
        /// case.name and case.type are required, and in G-28 every field passes false. In I-864,
        /// sponsor.ssn is required, while petitioner.ssn in I-130 is optional.
        /// </summary>
        public static List<FormDefinition> Create()
        {
            // The list keeps the initializer's order: PACKET, I-130, I-130A, I-485, I-765, I-864,
            // G-28, CHECK. Each entry passes a code, title, edition, link and guidance text to
            // Form, followed by its sections. Edition is free text. The two internal entries use
            // "Internal", and the G-28 entry adds a note after its edition, so edition strings
            // cannot be relied on to parse as dates. Keys are shared only by exact string match.
            // For example, beneficiary.last is in I-130, I-130A, I-485 and I-765, and
            // immigration.i94 is in I-485 and I-765. Nothing here checks that keys are unique
            // within a form.
            return new List<FormDefinition>
            {
                Form("PACKET", "Packet Overview", "Internal", "https://www.uscis.gov/forms",
                    "Create one local case file for the complete family immigration packet.",
                    Section("Case Information",
                        Field("case.name", "Case name", "Text", true),
                        Choice("case.type", "Packet type", true, "Immediate relative adjustment", "Family preference petition", "Consular processing", "Other"),
                        Field("case.internal_number", "Internal case number", "Text", false),
                        Field("case.uscis_receipt", "USCIS receipt number", "Text", false),
                        Field("case.priority_date", "Priority date (MM/DD/YYYY)", "Date", false),
                        Field("case.office", "USCIS office / consulate", "Text", false)),
                    Section("Packet Notes",
                        Field("case.notes", "Case notes", "Multiline", false),
                        Field("case.deadlines", "Deadlines and follow-up", "Multiline", false))),

                Form("I-130", "Petition for Alien Relative", "04/01/24", "https://www.uscis.gov/i-130",
                    "Establish the qualifying family relationship. Verify eligibility and the current form edition before filing.",
                    Section("Petitioner",
                        Field("petitioner.last", "Family name (last name)", "Text", true),
                        Field("petitioner.first", "Given name (first name)", "Text", true),
                        Field("petitioner.middle", "Middle name", "Text", false),
                        Field("petitioner.other_names", "Other names used", "Multiline", false),
                        Field("petitioner.dob", "Date of birth (MM/DD/YYYY)", "Date", true),
                        Choice("petitioner.status", "Citizenship / immigration status", true, "U.S. citizen", "Lawful permanent resident", "U.S. national"),
                        Field("petitioner.a_number", "A-Number", "Text", false),
                        Field("petitioner.uscis_account", "USCIS online account number", "Text", false),
                        Field("petitioner.ssn", "Social Security number", "Text", false)),
                    Section("Petitioner's Mailing Address",
                        Field("petitioner.address.street", "Street number and name", "Text", true),
                        Field("petitioner.address.unit", "Apt./Ste./Flr.", "Text", false),
                        Field("petitioner.address.city", "City or town", "Text", true),
                        Field("petitioner.address.state", "State", "Text", true),
                        Field("petitioner.address.zip", "ZIP code", "Text", true),
                        Field("petitioner.address.country", "Country", "Text", true),
                        Field("petitioner.phone", "Daytime phone", "Text", false),
                        Field("petitioner.email", "Email address", "Text", false)),
                    Section("Beneficiary",
                        Field("beneficiary.last", "Family name (last name)", "Text", true),
                        Field("beneficiary.first", "Given name (first name)", "Text", true),
                        Field("beneficiary.middle", "Middle name", "Text", false),
                        Field("beneficiary.other_names", "Other names used", "Multiline", false),
                        Field("beneficiary.dob", "Date of birth (MM/DD/YYYY)", "Date", true),
                        Field("beneficiary.birth_city", "City / town of birth", "Text", false),
                        Field("beneficiary.birth_country", "Country of birth", "Text", true),
                        Field("beneficiary.citizenship", "Country of citizenship", "Text", true),
                        Field("beneficiary.a_number", "A-Number", "Text", false),
                        Field("beneficiary.uscis_account", "USCIS online account number", "Text", false)),
                    Section("Relationship",
                        Choice("relationship.type", "Relationship to petitioner", true, "Spouse", "Parent", "Child", "Brother or sister", "Other qualifying relative"),
                        Field("relationship.marriage_date", "Date of current marriage (MM/DD/YYYY)", "Date", false),
                        Field("relationship.marriage_place", "Place of current marriage", "Text", false),
                        Choice("relationship.lived_together", "Have the spouses lived together?", false, "Yes", "No", "Not applicable"),
                        Field("relationship.prior_marriages", "Prior marriages and termination details", "Multiline", false),
                        Field("relationship.evidence", "Relationship evidence included", "Multiline", false))),

                Form("I-130A", "Spouse Beneficiary Information", "04/01/24", "https://www.uscis.gov/i-130",
                    "Used for a spouse beneficiary. Information is shared automatically with I-130 and I-485 sections.",
                    Section("Beneficiary Identity",
                        Field("beneficiary.last", "Family name (last name)", "Text", true),
                        Field("beneficiary.first", "Given name (first name)", "Text", true),
                        Field("beneficiary.middle", "Middle name", "Text", false),
                        Field("beneficiary.a_number", "A-Number", "Text", false),
                        Field("beneficiary.uscis_account", "USCIS online account number", "Text", false)),
                    Section("Parents",
                        Field("beneficiary.parent1", "Parent 1 full legal name", "Text", false),
                        Field("beneficiary.parent1_dob", "Parent 1 date of birth", "Date", false),
                        Field("beneficiary.parent1_birth_country", "Parent 1 country of birth", "Text", false),
                        Field("beneficiary.parent2", "Parent 2 full legal name", "Text", false),
                        Field("beneficiary.parent2_dob", "Parent 2 date of birth", "Date", false),
                        Field("beneficiary.parent2_birth_country", "Parent 2 country of birth", "Text", false)),
                    Section("Address and Employment History",
                        Field("beneficiary.current_address", "Current physical address", "Multiline", true),
                        Field("beneficiary.address_history", "Address history with from/to dates", "Multiline", false),
                        Field("beneficiary.last_foreign_address", "Last address outside the United States", "Multiline", false),
                        Field("beneficiary.employment_history", "Employment history with from/to dates", "Multiline", false),
                        Field("beneficiary.last_foreign_employment", "Last employment outside the United States", "Multiline", false))),

                Form("I-485", "Adjustment of Status", "01/20/25", "https://www.uscis.gov/i-485",
                    "Prepare the applicant's adjustment information. The application contains eligibility and admissibility questions that must be reviewed with the current instructions.",
                    Section("Applicant Identity",
                        Field("beneficiary.last", "Family name (last name)", "Text", true),
                        Field("beneficiary.first", "Given name (first name)", "Text", true),
                        Field("beneficiary.middle", "Middle name", "Text", false),
                        Field("beneficiary.other_names", "Other names used", "Multiline", false),
                        Field("beneficiary.dob", "Date of birth (MM/DD/YYYY)", "Date", true),
                        Choice("beneficiary.sex", "Sex", false, "Female", "Male"),
                        Field("beneficiary.birth_city", "City / town of birth", "Text", false),
                        Field("beneficiary.birth_country", "Country of birth", "Text", true),
                        Field("beneficiary.citizenship", "Country of citizenship", "Text", true),
                        Field("beneficiary.a_number", "A-Number", "Text", false),
                        Field("beneficiary.uscis_account", "USCIS online account number", "Text", false),
                        Field("beneficiary.ssn", "Social Security number", "Text", false)),
                    Section("Immigration Information",
                        Field("immigration.passport_number", "Passport number", "Text", false),
                        Field("immigration.passport_country", "Country that issued passport", "Text", false),
                        Field("immigration.passport_expiration", "Passport expiration date", "Date", false),
                        Field("immigration.i94", "Form I-94 arrival-departure number", "Text", false),
                        Field("immigration.last_arrival_date", "Date of last arrival", "Date", false),
                        Field("immigration.last_arrival_place", "Place of last arrival", "Text", false),
                        Field("immigration.status_at_arrival", "Status at last arrival", "Text", false),
                        Field("immigration.current_status", "Current immigration status", "Text", false),
                        Field("immigration.status_expiration", "Status expiration date", "Date", false),
                        Field("immigration.sevis", "SEVIS number (if any)", "Text", false)),
                    Section("Adjustment Basis and History",
                        Field("adjustment.category", "Eligibility category / basis", "Text", true),
                        Field("adjustment.underlying_receipt", "Underlying petition receipt number", "Text", false),
                        Field("adjustment.immigration_history", "Prior immigration applications / proceedings", "Multiline", false),
                        Field("adjustment.admissibility_review", "Admissibility-question review notes", "Multiline", false),
                        Field("adjustment.additional_information", "Additional information", "Multiline", false))),

                Form("I-765", "Employment Authorization", "08/21/25", "https://www.uscis.gov/i-765",
                    "Prepare employment authorization information. Confirm the eligibility category and filing method using the current USCIS instructions.",
                    Section("Applicant",
                        Field("beneficiary.last", "Family name (last name)", "Text", true),
                        Field("beneficiary.first", "Given name (first name)", "Text", true),
                        Field("beneficiary.middle", "Middle name", "Text", false),
                        Field("beneficiary.dob", "Date of birth (MM/DD/YYYY)", "Date", true),
                        Field("beneficiary.birth_country", "Country of birth", "Text", true),
                        Field("beneficiary.citizenship", "Country of citizenship", "Text", true),
                        Field("beneficiary.a_number", "A-Number", "Text", false),
                        Field("beneficiary.uscis_account", "USCIS online account number", "Text", false),
                        Field("immigration.i94", "Form I-94 arrival-departure number", "Text", false)),
                    Section("Eligibility and Prior EAD",
                        Field("ead.eligibility_category", "Eligibility category", "Text", true),
                        Choice("ead.reason", "Reason for applying", true, "Initial permission", "Replacement", "Renewal"),
                        Choice("ead.prior_application", "Previously filed Form I-765?", false, "Yes", "No"),
                        Field("ead.prior_dates", "Prior filing dates / results", "Multiline", false),
                        Choice("ead.ssn_request", "Requesting a Social Security card?", false, "Yes", "No", "Not applicable"),
                        Field("ead.additional_information", "Additional information", "Multiline", false))),

                Form("I-864", "Affidavit of Support", "10/17/24", "https://www.uscis.gov/i-864",
                    "Record the sponsor's household and financial figures. Confirm the applicable poverty guideline and evidence immediately before filing.",
                    Section("Sponsor",
                        Field("sponsor.last", "Family name (last name)", "Text", true),
                        Field("sponsor.first", "Given name (first name)", "Text", true),
                        Field("sponsor.middle", "Middle name", "Text", false),
                        Field("sponsor.dob", "Date of birth", "Date", true),
                        Field("sponsor.ssn", "Social Security number", "Text", true),
                        Choice("sponsor.status", "Citizenship / immigration status", true, "U.S. citizen", "U.S. national", "Lawful permanent resident"),
                        Choice("sponsor.type", "Sponsor type", true, "Petitioning sponsor", "Joint sponsor", "Substitute sponsor")),
                    Section("Sponsor Address and Contact",
                        Field("sponsor.address.street", "Street number and name", "Text", true),
                        Field("sponsor.address.unit", "Apt./Ste./Flr.", "Text", false),
                        Field("sponsor.address.city", "City or town", "Text", true),
                        Field("sponsor.address.state", "State", "Text", true),
                        Field("sponsor.address.zip", "ZIP code", "Text", true),
                        Field("sponsor.phone", "Daytime phone", "Text", false),
                        Field("sponsor.email", "Email address", "Text", false)),
                    Section("Household and Financial Information",
                        Field("sponsor.household_size", "Household size", "Number", true),
                        Field("sponsor.current_income", "Current individual annual income", "Number", true),
                        Field("sponsor.household_income", "Total household income used", "Number", false),
                        Field("sponsor.assets", "Total qualifying assets used", "Number", false),
                        Field("sponsor.tax_year1", "Most recent tax year / total income", "Text", false),
                        Field("sponsor.tax_year2", "Second tax year / total income", "Text", false),
                        Field("sponsor.tax_year3", "Third tax year / total income", "Text", false),
                        Field("sponsor.employer", "Current employer(s)", "Multiline", false),
                        Field("sponsor.evidence", "Financial evidence included", "Multiline", false))),

                Form("G-28", "Attorney or Representative", "09/17/18 — revision announced 08/04/26",
                    "https://www.uscis.gov/g-28",
                    "Complete only when an attorney or accredited representative is entering an appearance. USCIS announced a revision in August 2026; verify the accepted edition before use.",
                    Section("Representative",
                        Field("representative.last", "Family name (last name)", "Text", false),
                        Field("representative.first", "Given name (first name)", "Text", false),
                        Field("representative.middle", "Middle name", "Text", false),
                        Field("representative.organization", "Firm / recognized organization", "Text", false),
                        Field("representative.bar_number", "Bar number", "Text", false),
                        Field("representative.licensing_authority", "Licensing authority", "Text", false),
                        Field("representative.uscis_account", "USCIS online account number", "Text", false)),
                    Section("Representative Contact",
                        Field("representative.address.street", "Street number and name", "Text", false),
                        Field("representative.address.city", "City or town", "Text", false),
                        Field("representative.address.state", "State", "Text", false),
                        Field("representative.address.zip", "ZIP code", "Text", false),
                        Field("representative.phone", "Daytime phone", "Text", false),
                        Field("representative.email", "Email address", "Text", false),
                        Choice("representative.notices", "Notices and documents", false, "Send to representative", "Send to client", "Follow current G-28 selections")),
                    Section("Client Consent",
                        Field("representative.client_name", "Client name", "Text", false),
                        Field("representative.scope", "Matter / form numbers", "Text", false),
                        Field("representative.consent_notes", "Consent and signature notes", "Multiline", false))),

                Form("CHECK", "Evidence Checklist", "Internal", "https://www.uscis.gov/forms/filing-guidance",
                    "Track packet assembly. This checklist is organizational only; the current instructions control.",
                    Section("Forms and Fees",
                        Check("check.current_editions", "Current editions verified on USCIS.gov"),
                        Check("check.forms_complete", "All applicable form questions completed"),
                        Check("check.signatures", "All required signatures and dates reviewed"),
                        Check("check.fees", "Current filing fees and payment method verified"),
                        Check("check.address", "Current filing address / online filing method verified")),
                    Section("Identity and Civil Documents",
                        Check("check.photos", "Passport-style photographs, if required"),
                        Check("check.birth", "Birth certificate and certified translation, if needed"),
                        Check("check.passport", "Passport biographic page and immigration documents"),
                        Check("check.marriage", "Marriage certificate and prior-marriage terminations"),
                        Check("check.relationship", "Relationship evidence organized")),
                    Section("Adjustment and Financial Evidence",
                        Check("check.status", "Lawful entry / status evidence reviewed"),
                        Check("check.medical", "Form I-693 handling reviewed, if applicable"),
                        Check("check.tax", "Tax transcripts / returns and income evidence"),
                        Check("check.sponsor_status", "Sponsor citizenship or resident-status evidence"),
                        Check("check.copies", "Complete filing copy retained locally")),
                    Section("Assembly Notes",
                        Field("check.missing_items", "Missing items", "Multiline", false),
                        Field("check.assembly_order", "Assembly order / cover letter notes", "Multiline", false),
                        Field("check.final_review", "Final review completed by", "Text", false),
                        Field("check.final_review_date", "Final review date", "Date", false)))
            };
        }

        /// <summary>
        /// Form copies its five strings onto a new FormDefinition and appends the given sections.
        /// The params order therefore becomes section order, for example Petitioner before
        /// Beneficiary in I-130. If no sections are passed, the form gets an empty Sections list
        /// rather than a null one. That holds only if FormDefinition creates the Sections list
        /// itself: AddRange is called directly on form.Sections and would throw
        /// NullReferenceException if it were null.
        /// </summary>
        private static FormDefinition Form(string code, string title, string edition, string url, string guidance,
            params FormSection[] sections)
        {
            // The object is built with its parameterless constructor and filled in afterwards. Any
            // defaults set there are overwritten for the five strings, while Sections is appended
            // to, not replaced.
            var form = new FormDefinition();
            form.Code = code;
            form.Title = title;
            form.Edition = edition;
            form.Url = url;
            form.Guidance = guidance;
            // List.AddRange copies the section references into the form's own list. The form does
            // not keep the params array, so later changes to that array would not reach it.
            form.Sections.AddRange(sections);
            return form;
        }

        /// <summary>
        /// Section follows the same pattern for fields. It sets the title and appends the fields in
        /// argument order, which is the order they are written in Create. It has the same
        /// precondition: FormSection must create a non-null Fields list, or AddRange throws.
        /// </summary>
        private static FormSection Section(string title, params FieldDefinition[] fields)
        {
            var section = new FormSection();
            section.Title = title;
            // For example, Section("Packet Notes", ...) with two fields yields a Fields list with
            // case.notes at index 0 and case.deadlines at index 1.
            section.Fields.AddRange(fields);
            return section;
        }

        /// <summary>
        /// Field is the base builder that Choice and Check also call. Kind is a plain string with
        /// no validation, so a misspelled kind still compiles. The values used in Create are Text,
        /// Date, Multiline, Number, Choice and Boolean, and Number appears only in the I-864
        /// household and financial section. Key, label and required are stored unchanged. When
        /// adding a field that reuses an existing key, keep its kind, label and required flag the
        /// same as the other uses so the forms stay consistent.
        /// </summary>
        private static FieldDefinition Field(string key, string label, string kind, bool required)
        {
            // Options is set to a new empty array rather than left null, so every field built here
            // has a non-null Options. Code that reads it can loop over it without a null check.
            // Plain fields keep this zero-length array, while Choice replaces it with its own
            // list.
            return new FieldDefinition { Key = key, Label = label, Kind = kind, Required = required, Options = new string[0] };
        }

        /// <summary>
        /// Choice builds a field of kind "Choice" whose allowed answers are the params strings, in
        /// the order written. Its argument order differs from Field: required comes before the
        /// options because a params parameter must come last. For example, Choice("ead.reason",
        /// "Reason for applying", true, "Initial permission", "Replacement", "Renewal") gives Kind
        /// "Choice", Required true, and Options of length 3, with "Initial permission" at index 0
        /// and "Renewal" at index 2.
        /// </summary>
        private static FieldDefinition Choice(string key, string label, bool required, params string[] options)
        {
            // Calling Field first keeps key, label, kind and required assigned in one place. It
            // also briefly gives the field an empty Options array, which the next line replaces.
            var field = Field(key, label, "Choice", required);
            // Options holds the array passed in, not a copy. When the options are written as
            // separate literal arguments, as in Create, the language builds a new array for each
            // call, so no two fields share one. If a caller passed an existing string[] instead,
            // the field and the caller would share that array. If no options are given, params
            // supplies an empty array, not null.
            field.Options = options;
            return field;
        }

        /// <summary>
        /// Check builds a yes/no checklist item with kind "Boolean" and the empty Options array
        /// from Field. All fifteen tick items in the CHECK form's first three sections come from
        /// here. The free-text and date entries in its Assembly Notes section use Field instead.
        /// </summary>
        private static FieldDefinition Check(string key, string label)
        {
            // Passing false here means every field built by Check has Required set to false,
            // whatever section it belongs to.
            return Field(key, label, "Boolean", false);
        }
    }
}
