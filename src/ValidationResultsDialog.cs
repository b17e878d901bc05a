/*
 * Shows validation issues in a resizable dialog: a summary line on top, a four-column list filling
 * the middle and a Close button at the bottom. The list keeps the order of the issues it is given,
 * one row each. An empty list leaves only the summary saying nothing is missing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Shows the result of Validate Packet: a summary line and the issues with the form, section
    /// and field each was found in.
    /// </summary>
    public class ValidationResultsDialog : Form
    {
        public ValidationResultsDialog(List<ValidationIssue> issues)
        {
            Text = "Packet Validation";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 560);
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = new Font("Segoe UI", 9F);

            Label summary = new Label();
            // The count picks both the wording and the plural. For example, 0 gives the no-missing
            // line, 1 gives "1 item needs attention before filing." and 3 gives "3 items need
            // attention before filing."
            summary.Text = issues.Count == 0
                ? "No required information is missing."
                : issues.Count + (issues.Count == 1 ? " item needs" : " items need") + " attention before filing.";
            summary.Font = new Font("Segoe UI Semibold", 11F);
            summary.Dock = DockStyle.Top;
            summary.Height = 40;
            summary.Padding = new Padding(12, 0, 0, 0);
            summary.TextAlign = ContentAlignment.MiddleLeft;

            ListView list = new ListView();
            list.View = View.Details;
            list.FullRowSelect = true;
            list.GridLines = true;
            list.Dock = DockStyle.Fill;
            list.Columns.Add("Form", 80);
            list.Columns.Add("Section", 220);
            list.Columns.Add("Field", 280);
            list.Columns.Add("Issue", 280);
            foreach (ValidationIssue issue in issues)
                list.Items.Add(new ListViewItem(new string[] { issue.FormCode, issue.Section, issue.Field, issue.Message }));

            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            close.Size = new Size(90, 28);
            close.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 44;
            // The panel is not yet docked here, so its width is still the Panel default of 200,
            // placing the button at x = 98 and 12 units from the right edge. The Right and Bottom
            // anchor keeps that gap as the docked panel widens with the form.
            close.Location = new Point(buttons.Width - 102, 8);
            buttons.Controls.Add(close);
            // Close serves both Enter and Esc, each closing with DialogResult.OK.
            AcceptButton = close;
            CancelButton = close;

            // The Fill-docked list is added first so that it takes only the space the top and
            // bottom bars leave.
            Controls.Add(list);
            Controls.Add(summary);
            Controls.Add(buttons);
        }
    }
}
