/*
 * Edits the office defaults as ten labelled text boxes in a two-column grid, filled from the
 * object the caller passes in. The constructor adds rows through AddBox, and the order of those
 * calls is the order on screen. SaveClicked copies every box back into that same object and then
 * writes it through OfficeSettingsStorage. The Cancel button runs no code and closes through its
 * preset DialogResult alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Edits the office and representative defaults. Save writes them and closes with
    /// DialogResult.OK; Cancel closes and changes nothing.
    /// </summary>
    public class OfficeDefaultsDialog : Form
    {
        /// <summary>
        /// The caller's object, edited in place by SaveClicked, so the caller reads the new values
        /// from its own reference.
        /// </summary>
        private readonly OfficeDefaults defaults;
        /// <summary>
        /// Starts with no rows; each AddBox call appends one.
        /// </summary>
        private readonly TableLayoutPanel grid;
        private readonly TextBox organization;
        private readonly TextBox preparerName;
        private readonly TextBox street;
        private readonly TextBox city;
        private readonly TextBox state;
        private readonly TextBox zip;
        private readonly TextBox phone;
        private readonly TextBox email;
        private readonly TextBox barNumber;
        private readonly TextBox licensingAuthority;

        public OfficeDefaultsDialog(OfficeDefaults defaults)
        {
            this.defaults = defaults;
            Text = "Office / Representative Defaults";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 470);
            Font = new Font("Segoe UI", 9F);

            grid = new TableLayoutPanel();
            grid.Location = new Point(16, 16);
            grid.Size = new Size(528, 390);
            grid.ColumnCount = 2;
            // The caption column is a fixed 170 units wide. The box column takes all the width
            // left, about 358 of the grid's 528 units less margins.
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(grid);

            // A property that was never saved is null, and a TextBox shows null Text as an empty
            // box.
            organization = AddBox("Firm / organization", defaults.Organization);
            preparerName = AddBox("Preparer / representative name", defaults.PreparerName);
            street = AddBox("Street number and name", defaults.Street);
            city = AddBox("City or town", defaults.City);
            state = AddBox("State", defaults.State);
            zip = AddBox("ZIP code", defaults.Zip);
            phone = AddBox("Daytime phone", defaults.Phone);
            email = AddBox("Email address", defaults.Email);
            barNumber = AddBox("Bar number", defaults.BarNumber);
            // Ten rows of 39 units give 390, exactly the grid height set above, so an added row
            // needs a taller grid and dialog.
            licensingAuthority = AddBox("Licensing authority", defaults.LicensingAuthority);

            Button save = new Button();
            save.Text = "Save";
            save.Size = new Size(90, 28);
            save.Location = new Point(354, 424);
            // Save has no preset DialogResult, so clicking it does not close the dialog. It closes
            // only when SaveClicked sets one after a successful write.
            save.Click += new EventHandler(SaveClicked);
            Controls.Add(save);

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.Size = new Size(90, 28);
            cancel.Location = new Point(454, 424);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(cancel);

            // Enter clicks Save and runs its handler; Esc acts as Cancel.
            AcceptButton = save;
            CancelButton = cancel;
        }

        /// <summary>
        /// Adds a labelled text box as the next 39-unit row of the grid.
        /// </summary>
        private TextBox AddBox(string label, string value)
        {
            // The postfix increment returns the old count, so the first call gets row 0 and the
            // tenth row 9. Each call also adds the matching 39-unit RowStyle.
            int row = grid.RowCount++;
            grid.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
            Label caption = new Label();
            caption.Text = label;
            caption.Dock = DockStyle.Fill;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            grid.Controls.Add(caption, 0, row);
            TextBox box = new TextBox();
            box.Text = value;
            box.Dock = DockStyle.Fill;
            // The 7-unit top margin lowers the box so it sits level with the caption, which is
            // centred vertically in the 39-unit row.
            box.Margin = new Padding(3, 7, 3, 3);
            grid.Controls.Add(box, 1, row);
            return box;
        }

        private void SaveClicked(object sender, EventArgs e)
        {
            // The defaults object is changed only here, so Cancel leaves it as it was loaded.
            defaults.Organization = organization.Text;
            defaults.PreparerName = preparerName.Text;
            defaults.Street = street.Text;
            defaults.City = city.Text;
            defaults.State = state.Text;
            defaults.Zip = zip.Text;
            defaults.Phone = phone.Text;
            defaults.Email = email.Text;
            defaults.BarNumber = barNumber.Text;
            defaults.LicensingAuthority = licensingAuthority.Text;
            // Setting DialogResult is what closes the modal dialog. It is reached only when Save
            // returns without throwing.
            try
            {
                OfficeSettingsStorage.Save(defaults);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failed write keeps the dialog open, so the entries are not lost.
                MessageBox.Show(this, "The office defaults could not be saved.\r\n\r\n" + ex.Message, "Office Defaults",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
