/*
 * Builds a fixed-size modal about box with a title label, a details label and one OK button. The
 * details show the running assembly's version, and a licence line chosen by the registered flag
 * the caller passes in.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Names the product, its maker, its version and the registration state.
    /// </summary>
    public class AboutDialog : Form
    {
        public AboutDialog(bool registered)
        {
            Text = "About Immigration Forms Software";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(440, 230);
            Font = new Font("Segoe UI", 9F);

            Label product = new Label();
            product.Text = "Immigration Forms Software";
            product.Font = new Font("Segoe UI Semibold", 14F);
            product.Location = new Point(20, 18);
            product.AutoSize = true;
            Controls.Add(product);

            Label details = new Label();
            // The registered flag is taken as given, but the user ID is read again from
            // LicenseService, which returns an empty string when nothing is stored. The version is
            // whatever the assembly declares.
            details.Text = "LANRERIA Incorporated • formdesk.example\r\n" +
                "Version " + typeof(AboutDialog).Assembly.GetName().Version + "\r\n\r\n" +
                (registered ? "Registered to user ID " + LicenseService.GetUserId() : "Unregistered trial — printouts are marked") + "\r\n\r\n" +
                "Document preparation software. Not legal advice.";
            details.Location = new Point(22, 58);
            details.Size = new Size(400, 115);
            Controls.Add(details);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(330, 185);
            ok.Size = new Size(90, 28);
            Controls.Add(ok);
            // The one button serves both Enter and Esc, so either key closes the dialog with
            // DialogResult.OK.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
