/*
 * Runs the main window of a desktop case-preparation tool. A left list shows form definitions from
 * FormCatalog, and a right pane rebuilds input controls for whichever form is selected. Each input
 * carries its field key, so InputChanged writes edits straight into the current ImmigrationCase
 * and sets the dirty flag that New, Open and Close check before discarding work. Saving, export,
 * validation, office defaults and registration go through CaseStorage, CsvExporter, CaseValidator
 * and their dialogs. Printing turns the chosen forms into one list of PrintRow records, and
 * PrintPage walks that list page by page using an index shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// One window owns one case at a time; every field below describes that case or the controls
    /// showing it.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Pixel width of the navigation pane, used both as the splitter position and as Panel1's
        /// minimum, and enforced again by EnsureNavigationWidth on every resize.
        /// </summary>
        private const int NavigationPaneWidth = 330;
        private readonly Color teal = Color.FromArgb(17, 89, 99);
        private readonly Color darkTeal = Color.FromArgb(13, 61, 69);
        private readonly Color lightBackground = Color.FromArgb(244, 247, 248);

        /// <summary>
        /// Form definitions in display order; entry 0 is what a new case opens on and what
        /// current-form printing falls back to when nothing is selected.
        /// </summary>
        private List<FormDefinition> forms;

        /// <summary>
        /// Replaced wholesale by New and Open, so controls built for an earlier case hold stale
        /// values until RenderForm runs again.
        /// </summary>
        private ImmigrationCase currentCase;
        /// <summary>
        /// Null until the case is saved or opened; SaveCase asks for a path whenever this is null
        /// or empty.
        /// </summary>
        private string currentPath;
        /// <summary>
        /// Set by edits and by applying defaults, cleared by new, open and successful save;
        /// ConfirmSaveChanges prompts only while it is true.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// True while RenderForm fills controls from stored values, so the change events those
        /// assignments raise are not taken as user edits.
        /// </summary>
        private bool suppressDirty;
        /// <summary>
        /// Cached result from LicenseService, read when the window is shown and after the
        /// registration dialog; drives the status text and the trial marker on printouts.
        /// </summary>
        private bool registered;

        private ListBox navigation;
        private Panel contentPanel;
        private Label formTitle;
        private Label editionLabel;
        private Label guidanceLabel;
        private ToolStripStatusLabel fileStatus;
        private ToolStripStatusLabel registrationStatus;
        /// <summary>
        /// Maps field keys, ignoring case, to the input controls of the form on screen; rebuilt by
        /// each RenderForm.
        /// </summary>
        private Dictionary<string, Control> activeControls;

        private PrintDocument printDocument;
        private SplitContainer mainSplit;
        /// <summary>
        /// Print state shared by PreparePrintRows, BeginPrint and PrintPage: the rows to draw, the
        /// next row, the page counter and the heading text.
        /// </summary>
        private List<PrintRow> printRows;
        private int printRowIndex;
        private int printPageNumber;
        private string printTitle;

        /// <summary>
        /// The interface is built before the first case is created, because CreateNewCase selects a
        /// navigation item and renders into controls that BuildInterface makes.
        /// </summary>
        public MainForm()
        {
            Text = "Immigration Forms Software — LANRERIA Incorporated";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1320, 830);
            MinimumSize = new Size(1050, 700);
            Font = new Font("Segoe UI", 9F);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = lightBackground;
            // Falls back to the stock application icon if the executable's associated icon cannot
            // be read.
            try { Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); } catch { Icon = SystemIcons.Application; }
            // KeyPreview lets MainFormKeyDown see F7 even while an input control has focus.
            KeyPreview = true;

            // The catalog is loaded first because BuildNavigation adds every definition to the
            // list.
            forms = FormCatalog.Create();
            activeControls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);

            BuildInterface();
            // False leaves focus alone, since the window is not shown yet.
            CreateNewCase(false);

            // Registration is checked when the window first appears rather than during
            // construction.
            Shown += new EventHandler(MainFormShown);
            FormClosing += new FormClosingEventHandler(MainFormClosing);
            KeyDown += new KeyEventHandler(MainFormKeyDown);
            // Each resize reasserts the fixed navigation width.
            Resize += delegate { EnsureNavigationWidth(); };
        }

        private void BuildInterface()
        {
            // Menus are added first, then the toolbar. Both are docked to the top, which
            // creates the familiar File/Tools band followed by the toolbar.
            MenuStrip menu = BuildMenu();
            Controls.Add(menu);

            ToolStrip toolbar = BuildToolbar();
            toolbar.Dock = DockStyle.Top;
            Controls.Add(toolbar);
            toolbar.BringToFront();

            StatusStrip status = new StatusStrip();
            fileStatus = new ToolStripStatusLabel();
            // Spring lets the file label take all spare width, pushing the registration label to
            // the right end.
            fileStatus.Spring = true;
            fileStatus.TextAlign = ContentAlignment.MiddleLeft;
            registrationStatus = new ToolStripStatusLabel();
            status.Items.Add(fileStatus);
            status.Items.Add(registrationStatus);
            Controls.Add(status);

            // The provisional 1200-pixel width leaves room for the 330 and 650 minimums before
            // docking sizes the split to the window.
            mainSplit = new SplitContainer();
            mainSplit.Size = new Size(1200, 700);
            // Keep the form list at its designed 330-pixel navigation width.
            mainSplit.SplitterDistance = NavigationPaneWidth;
            mainSplit.Panel1MinSize = NavigationPaneWidth;
            mainSplit.Panel2MinSize = 650;
            mainSplit.Dock = DockStyle.Fill;
            // FixedPanel keeps the navigation width unchanged when the window grows, and
            // IsSplitterFixed stops the user dragging it.
            mainSplit.FixedPanel = FixedPanel.Panel1;
            mainSplit.IsSplitterFixed = true;
            Controls.Add(mainSplit);
            // Bringing the fill-docked split to the front makes it take only the space left by the
            // menu, toolbar and status strip.
            mainSplit.BringToFront();

            BuildNavigation(mainSplit.Panel1);
            BuildContentArea(mainSplit.Panel2);

            // One PrintDocument serves both preview and print; its content comes from printRows,
            // which each preview or print call prepares first.
            printDocument = new PrintDocument();
            printDocument.DocumentName = "Immigration Forms Packet";
            printDocument.DefaultPageSettings.Margins = new Margins(65, 65, 70, 70);
            printDocument.BeginPrint += new PrintEventHandler(BeginPrint);
            printDocument.PrintPage += new PrintPageEventHandler(PrintPage);
        }

        private MenuStrip BuildMenu()
        {
            MenuStrip menu = new MenuStrip();

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(Item("&New Case", Keys.Control | Keys.N, delegate { NewCaseClicked(); }));
            file.DropDownItems.Add(Item("&Open Case...", Keys.Control | Keys.O, delegate { OpenCase(); }));
            file.DropDownItems.Add(Item("&Save", Keys.Control | Keys.S, delegate { SaveCase(false); }));
            file.DropDownItems.Add(Item("Save &As...", Keys.None, delegate { SaveCase(true); }));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(Item("Export Case &Data...", Keys.None, delegate { ExportCsv(); }));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(Item("Preview Current &Form", Keys.Control | Keys.Shift | Keys.P, delegate { ShowPrintPreview(true); }));
            file.DropDownItems.Add(Item("Preview Complete &Packet", Keys.None, delegate { ShowPrintPreview(false); }));
            file.DropDownItems.Add(Item("Print Current Form...", Keys.None, delegate { PrintPacket(true); }));
            file.DropDownItems.Add(Item("&Print Complete Packet...", Keys.Control | Keys.P, delegate { PrintPacket(false); }));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(Item("E&xit", Keys.None, delegate { Close(); }));

            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add(Item("&Validate Packet", Keys.F7, delegate { ValidatePacket(); }));
            tools.DropDownItems.Add(Item("Office / Representative &Defaults...", Keys.None, delegate { EditOfficeDefaults(); }));
            tools.DropDownItems.Add(Item("&Apply Office Defaults", Keys.None, delegate { ApplyOfficeDefaults(); }));
            tools.DropDownItems.Add(new ToolStripSeparator());
            tools.DropDownItems.Add(Item("Check USCIS Form &Editions", Keys.None, delegate { CheckEditions(); }));
            tools.DropDownItems.Add(Item("Open Current USCIS Form &Page", Keys.None, delegate { OpenSelectedFormPage(); }));
            tools.DropDownItems.Add(new ToolStripSeparator());
            tools.DropDownItems.Add(Item("&Registration Status", Keys.None, delegate { ShowRegistration(); }));

            ToolStripMenuItem help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add(Item("USCIS &Forms", Keys.None, delegate { OpenUrl("https://www.uscis.gov/forms/all-forms"); }));
            help.DropDownItems.Add(Item("USCIS Filing &Guidance", Keys.None, delegate { OpenUrl("https://www.uscis.gov/forms/filing-guidance"); }));
            help.DropDownItems.Add(new ToolStripSeparator());
            help.DropDownItems.Add(Item("&About", Keys.None, delegate { ShowAbout(); }));

            menu.Items.AddRange(new ToolStripItem[] { file, tools, help });
            MainMenuStrip = menu;
            return menu;
        }

        /// <summary>
        /// Wraps an action in a menu item; Keys.None means no shortcut is assigned.
        /// </summary>
        private ToolStripMenuItem Item(string text, Keys shortcut, Action action)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (shortcut != Keys.None)
                item.ShortcutKeys = shortcut;
            item.Click += new EventHandler(delegate { action(); });
            return item;
        }

        /// <summary>
        /// Toolbar buttons call the same methods as the menu entries, so either route behaves the
        /// same.
        /// </summary>
        private ToolStrip BuildToolbar()
        {
            ToolStrip strip = new ToolStrip();
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Padding = new Padding(7, 4, 7, 4);
            // AutoSize is off so the fixed 43-pixel height applies.
            strip.AutoSize = false;
            strip.Height = 43;
            strip.BackColor = Color.White;

            strip.Items.Add(Button("New Case", delegate { NewCaseClicked(); }));
            strip.Items.Add(Button("Open", delegate { OpenCase(); }));
            strip.Items.Add(Button("Save", delegate { SaveCase(false); }));
            strip.Items.Add(new ToolStripSeparator());
            strip.Items.Add(Button("Validate", delegate { ValidatePacket(); }));

            ToolStripDropDownButton preview = new ToolStripDropDownButton("Preview");
            preview.DropDownItems.Add(Item("Current Form", Keys.None, delegate { ShowPrintPreview(true); }));
            preview.DropDownItems.Add(Item("Complete Packet", Keys.None, delegate { ShowPrintPreview(false); }));
            strip.Items.Add(preview);

            ToolStripDropDownButton print = new ToolStripDropDownButton("Print");
            print.DropDownItems.Add(Item("Current Form", Keys.None, delegate { PrintPacket(true); }));
            print.DropDownItems.Add(Item("Complete Packet", Keys.None, delegate { PrintPacket(false); }));
            strip.Items.Add(print);

            strip.Items.Add(new ToolStripSeparator());
            strip.Items.Add(Button("USCIS Form Page", delegate { OpenSelectedFormPage(); }));
            strip.Items.Add(Button("Apply Office Defaults", delegate { ApplyOfficeDefaults(); }));
            return strip;
        }

        private ToolStripButton Button(string text, Action action)
        {
            ToolStripButton b = new ToolStripButton(text);
            b.DisplayStyle = ToolStripItemDisplayStyle.Text;
            b.AutoSize = true;
            b.Margin = new Padding(3, 2, 3, 2);
            b.Click += new EventHandler(delegate { action(); });
            return b;
        }

        private void BuildNavigation(Control parent)
        {
            parent.BackColor = darkTeal;
            Label brand = new Label();
            brand.Text = "IMMIGRATION\r\nFORMS SOFTWARE";
            brand.ForeColor = Color.White;
            brand.Font = new Font("Segoe UI Semibold", 16F);
            brand.Location = new Point(24, 24);
            brand.Size = new Size(235, 65);
            parent.Controls.Add(brand);

            Label subtitle = new Label();
            subtitle.Text = "Local records • No subscription";
            subtitle.ForeColor = Color.FromArgb(188, 219, 222);
            subtitle.Location = new Point(27, 92);
            subtitle.AutoSize = true;
            parent.Controls.Add(subtitle);

            Label firm = new Label();
            firm.Text = "formdesk.example";
            firm.ForeColor = Color.White;
            firm.Font = new Font("Segoe UI Semibold", 9F);
            firm.Location = new Point(27, 116);
            firm.AutoSize = true;
            parent.Controls.Add(firm);

            navigation = new ListBox();
            navigation.Location = new Point(17, 153);
            navigation.Size = new Size(296, 469);
            // Anchored on all sides so the list stretches with the pane while the labels above
            // stay in place.
            navigation.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            navigation.BorderStyle = BorderStyle.None;
            // With IntegralHeight off the list fills its anchored height exactly instead of
            // snapping to whole 39-pixel rows.
            navigation.IntegralHeight = false;
            navigation.BackColor = darkTeal;
            navigation.ForeColor = Color.White;
            navigation.Font = new Font("Segoe UI", 10.0F);
            navigation.ItemHeight = 39;
            // Owner drawing lets DrawNavigationItem paint white text on the two teal backgrounds.
            navigation.DrawMode = DrawMode.OwnerDrawFixed;
            navigation.DrawItem += new DrawItemEventHandler(DrawNavigationItem);
            navigation.SelectedIndexChanged += new EventHandler(NavigationChanged);

            // The list holds the FormDefinition objects themselves, so handlers cast SelectedItem
            // back instead of looking it up by index.
            foreach (FormDefinition form in forms)
                navigation.Items.Add(form);

            parent.Controls.Add(navigation);

            Label disclaimer = new Label();
            disclaimer.Text = "Document preparation software\r\nNot legal advice";
            disclaimer.ForeColor = Color.FromArgb(188, 219, 222);
            disclaimer.Location = new Point(27, 645);
            disclaimer.Size = new Size(220, 45);
            disclaimer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            parent.Controls.Add(disclaimer);
        }

        /// <summary>
        /// Lays out two rows: a fixed 115-pixel white header for title, edition and guidance, and a
        /// scrolling panel that RenderForm refills.
        /// </summary>
        private void BuildContentArea(Control parent)
        {
            parent.BackColor = lightBackground;
            TableLayoutPanel outer = new TableLayoutPanel();
            outer.Dock = DockStyle.Fill;
            outer.ColumnCount = 1;
            outer.RowCount = 2;
            outer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            outer.RowStyles.Add(new RowStyle(SizeType.Absolute, 115F));
            outer.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            parent.Controls.Add(outer);

            Panel header = new Panel();
            header.Dock = DockStyle.Fill;
            header.BackColor = Color.White;
            outer.Controls.Add(header, 0, 0);

            formTitle = new Label();
            formTitle.Font = new Font("Segoe UI Semibold", 20.0F);
            formTitle.ForeColor = Color.FromArgb(31, 47, 51);
            formTitle.Location = new Point(28, 18);
            formTitle.AutoSize = true;
            header.Controls.Add(formTitle);

            editionLabel = new Label();
            editionLabel.Location = new Point(31, 60);
            editionLabel.AutoSize = true;
            editionLabel.ForeColor = teal;
            editionLabel.Font = new Font("Segoe UI Semibold", 9F);
            header.Controls.Add(editionLabel);

            guidanceLabel = new Label();
            guidanceLabel.Location = new Point(31, 82);
            guidanceLabel.Size = new Size(920, 30);
            guidanceLabel.ForeColor = Color.DimGray;
            // AutoEllipsis trims guidance that does not fit the 920 by 30 box instead of letting
            // it overflow.
            guidanceLabel.AutoEllipsis = true;
            header.Controls.Add(guidanceLabel);

            contentPanel = new Panel();
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.AutoScroll = true;
            contentPanel.BackColor = lightBackground;
            outer.Controls.Add(contentPanel, 0, 1);
        }

        /// <summary>
        /// If the registration dialog is cancelled the window closes at once; any other result
        /// rereads the license, so the status shows whatever the dialog left behind.
        /// </summary>
        private void MainFormShown(object sender, EventArgs e)
        {
            EnsureNavigationWidth();
            registered = LicenseService.IsRegistered();
            if (!registered)
            {
                using (RegistrationDialog dialog = new RegistrationDialog())
                {
                    DialogResult result = dialog.ShowDialog(this);
                    if (result == DialogResult.Cancel)
                    {
                        // Close goes through MainFormClosing, so the unsaved-changes check still
                        // applies here.
                        Close();
                        return;
                    }
                }
                registered = LicenseService.IsRegistered();
            }
            UpdateStatus();
        }

        /// <summary>
        /// Returns early while the split is too narrow to hold 330 pixels plus the Panel2 minimum
        /// and the splitter, where a forced SplitterDistance would clash with Panel2MinSize; with a
        /// 4-pixel splitter any width up to 984 is skipped. Otherwise it restores the distance if
        /// layout has moved it.
        /// </summary>
        private void EnsureNavigationWidth()
        {
            if (mainSplit == null || mainSplit.Width <= NavigationPaneWidth + mainSplit.Panel2MinSize + mainSplit.SplitterWidth)
                return;

            if (mainSplit.SplitterDistance != NavigationPaneWidth)
                mainSplit.SplitterDistance = NavigationPaneWidth;
        }

        /// <summary>
        /// Cancelling the prompt, or a save that fails or is cancelled, keeps the window open.
        /// </summary>
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!ConfirmSaveChanges())
                e.Cancel = true;
        }

        private void MainFormKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key handled keeps F7 from reaching the focused control.
            if (e.KeyCode == Keys.F7)
            {
                ValidatePacket();
                e.Handled = true;
            }
        }

        private void DrawNavigationItem(object sender, DrawItemEventArgs e)
        {
            // Index is negative when there is no item to draw, so nothing is painted.
            if (e.Index < 0) return;
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Color background = selected ? teal : darkTeal;
            using (SolidBrush brush = new SolidBrush(background))
                e.Graphics.FillRectangle(brush, e.Bounds);

            FormDefinition form = (FormDefinition)navigation.Items[e.Index];
            // The two internal entries, PACKET and CHECK, show only their title; others show the
            // code, two spaces, then the title, e.g. code I-130 gives "I-130  " followed by its
            // title.
            string text = (form.Code == "PACKET" || form.Code == "CHECK") ? form.Title : form.Code + "  " + form.Title;
            // Text starts 13 pixels in and stops 5 pixels short of the right edge; EndEllipsis
            // trims long titles.
            Rectangle textBounds = new Rectangle(e.Bounds.X + 13, e.Bounds.Y, e.Bounds.Width - 18, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, text, navigation.Font, textBounds, Color.White,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Ignores selection changes that leave nothing selected or arrive before a case exists.
        /// </summary>
        private void NavigationChanged(object sender, EventArgs e)
        {
            if (navigation.SelectedItem != null && currentCase != null)
                RenderForm((FormDefinition)navigation.SelectedItem);
        }

        /// <summary>
        /// Rebuilds the content pane from a form definition: one GroupBox per section, each holding
        /// a two-column grid of label and input, with inputs loaded from currentCase and registered
        /// in activeControls by field key.
        /// </summary>
        private void RenderForm(FormDefinition form)
        {
            // Stays true until the end, since setting control values below raises the same change
            // events as typing.
            suppressDirty = true;
            // Layout is suspended so the panel arranges all new controls once when it resumes.
            contentPanel.SuspendLayout();
            // Clear only removes the previous form's controls. They are disposed afterwards, with
            // the fonts they were given, so window and GDI handles do not build up with every
            // form switch.
            List<IDisposable> previousControls = new List<IDisposable>();
            CollectOwnedResources(contentPanel, previousControls);
            contentPanel.Controls.Clear();
            foreach (IDisposable previous in previousControls)
                previous.Dispose();
            // A newly rendered form always opens scrolled to the top. The scroll is reset before
            // the sections are placed, because a panel still scrolled from the previous form would
            // shift every new control down by that amount.
            contentPanel.AutoScrollPosition = new Point(0, 0);
            // Cleared together with the controls so the key map never refers to disposed inputs.
            activeControls.Clear();

            formTitle.Text = (form.Code == "PACKET" || form.Code == "CHECK") ? form.Title : form.Code + " — " + form.Title;
            // Forms marked Internal are packet workspaces with no tracked edition.
            editionLabel.Text = form.Edition == "Internal" ? "Packet workspace" : "Edition tracked: " + form.Edition + "  •  Verify on USCIS.gov before filing";
            guidanceLabel.Text = form.Guidance;

            // Sections start 24 pixels down. Width follows the panel but never drops below 760, so
            // a narrow panel scrolls sideways instead of squeezing the grids.
            int y = 24;
            int width = Math.Max(760, contentPanel.ClientSize.Width - 70);
            foreach (FormSection section in form.Sections)
            {
                // Box height is 48 pixels for caption and padding plus 45 per single-line field or
                // 92 per multiline one; three text fields and one multiline give 48 + 135 + 92 =
                // 275.
                int height = 48;
                foreach (FieldDefinition field in section.Fields)
                    height += field.Kind == "Multiline" ? 92 : 45;

                GroupBox group = new GroupBox();
                group.Text = section.Title;
                group.Font = new Font("Segoe UI Semibold", 10F);
                group.ForeColor = Color.FromArgb(31, 47, 51);
                group.Location = new Point(25, y);
                group.Size = new Size(width, height);
                // Anchoring right lets the box widen with the panel after its initial width is
                // set.
                group.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                group.BackColor = Color.White;
                contentPanel.Controls.Add(group);

                TableLayoutPanel grid = new TableLayoutPanel();
                grid.Dock = DockStyle.Fill;
                grid.Padding = new Padding(16, 13, 16, 12);
                grid.ColumnCount = 2;
                // One grid row per field, each with an absolute height so the rows add up to the
                // box height computed above.
                grid.RowCount = section.Fields.Count;
                // Labels get a fixed 285-pixel column; the input column takes the rest.
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 285F));
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                group.Controls.Add(grid);

                int row = 0;
                foreach (FieldDefinition field in section.Fields)
                {
                    float rowHeight = field.Kind == "Multiline" ? 87F : 40F;
                    grid.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

                    Label label = new Label();
                    // Required fields get a trailing asterisk and a darker label colour.
                    label.Text = field.Label + (field.Required ? "  *" : string.Empty);
                    label.Dock = DockStyle.Fill;
                    label.TextAlign = ContentAlignment.MiddleLeft;
                    label.Font = new Font("Segoe UI", 9F);
                    label.ForeColor = field.Required ? Color.FromArgb(28, 67, 73) : Color.FromArgb(63, 72, 74);
                    grid.Controls.Add(label, 0, row);

                    Control input = CreateInput(field);
                    // The field key in Tag is how InputChanged knows where to store an edit.
                    input.Tag = field.Key;
                    grid.Controls.Add(input, 1, row);
                    // Indexer assignment means a key repeated across sections keeps only its last
                    // control.
                    activeControls[field.Key] = input;
                    row++;
                }
                // 18 pixels separate consecutive section boxes.
                y += height + 18;
            }

            // Force the scroll area to expose every section with some space below the last one.
            Panel scrollSpacer = new Panel();
            scrollSpacer.Location = new Point(0, y);
            scrollSpacer.Size = new Size(10, 24);
            contentPanel.Controls.Add(scrollSpacer);

            contentPanel.ResumeLayout();
            suppressDirty = false;
        }

        /// <summary>
        /// Gathers every descendant control, depth first, plus each font that differs from its
        /// parent's, so RenderForm can dispose them after detaching them.
        /// </summary>
        private static void CollectOwnedResources(Control parent, List<IDisposable> owned)
        {
            foreach (Control control in parent.Controls)
            {
                // Children come first, so each control is disposed after the controls it holds.
                CollectOwnedResources(control, owned);
                owned.Add(control);
                // A control without a font of its own returns its parent's, which is not its to
                // dispose.
                if (!ReferenceEquals(control.Font, parent.Font))
                    owned.Add(control.Font);
            }
        }

        /// <summary>
        /// Builds the input for one field from its Kind: Choice gives a drop-down list, Boolean a
        /// check box, and anything else a text box, multiline when Kind is Multiline. Each starts
        /// with the stored value and reports changes to InputChanged.
        /// </summary>
        private Control CreateInput(FieldDefinition field)
        {
            string value = currentCase.GetValue(field.Key);
            if (field.Kind == "Choice")
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Dock = DockStyle.Top;
                combo.Margin = new Padding(3, 7, 3, 3);
                // An empty first entry lets a choice be cleared and is what a value outside the
                // options falls back to.
                combo.Items.Add(string.Empty);
                combo.Items.AddRange(field.Options);
                // A stored value missing from the options shows as blank, while the case keeps the
                // old value until the user picks again.
                if (combo.Items.Contains(value))
                    combo.SelectedItem = value;
                else
                    combo.SelectedIndex = 0;
                // The handler is attached after the initial selection, so that setup raises no
                // change.
                combo.SelectedIndexChanged += new EventHandler(InputChanged);
                return combo;
            }

            if (field.Kind == "Boolean")
            {
                CheckBox check = new CheckBox();
                check.Text = "Completed";
                // Any stored value other than True, in any letter case, leaves the box unchecked.
                check.Checked = string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
                check.AutoSize = true;
                check.Margin = new Padding(3, 10, 3, 3);
                check.CheckedChanged += new EventHandler(InputChanged);
                return check;
            }

            TextBox text = new TextBox();
            text.Text = value;
            text.Dock = DockStyle.Fill;
            // Multiline boxes get a larger bottom margin to suit their taller 87-pixel row.
            text.Margin = new Padding(3, 6, 3, field.Kind == "Multiline" ? 8 : 5);
            // Each text box gets its own font object, which CollectOwnedResources later disposes.
            text.Font = new Font("Segoe UI", 9F);
            if (field.Kind == "Multiline")
            {
                text.Multiline = true;
                text.ScrollBars = ScrollBars.Vertical;
                text.AcceptsReturn = true;
            }
            text.TextChanged += new EventHandler(InputChanged);
            return text;
        }

        /// <summary>
        /// Writes the edited value back to currentCase under the key in the sender's Tag: check
        /// boxes store True or False, combos the selected text or empty, text boxes their text.
        /// </summary>
        private void InputChanged(object sender, EventArgs e)
        {
            // Skipped while RenderForm is filling controls.
            if (suppressDirty || currentCase == null) return;
            Control control = sender as Control;
            string key = control.Tag as string;
            // Controls without a string key are ignored.
            if (string.IsNullOrEmpty(key)) return;

            string value;
            CheckBox check = sender as CheckBox;
            ComboBox combo = sender as ComboBox;
            if (check != null)
                value = check.Checked ? "True" : "False";
            else if (combo != null)
                value = combo.SelectedItem == null ? string.Empty : combo.SelectedItem.ToString();
            else
                value = control.Text;

            currentCase.SetValue(key, value);
            dirty = true;
            // Refreshing the status shows the Modified prefix at once.
            UpdateStatus();
        }

        /// <summary>
        /// Replaces the case with a fresh one preset to an immediate relative adjustment, drops the
        /// file path and shows the first form. Dirty is cleared after the preset is stored, so the
        /// preset does not count as an unsaved change.
        /// </summary>
        private void CreateNewCase(bool selectName)
        {
            currentCase = new ImmigrationCase();
            currentCase.SetValue("case.type", "Immediate relative adjustment");
            currentPath = null;
            dirty = false;
            // Selecting index 0 may itself trigger NavigationChanged; the explicit render below
            // covers the case where the index was already 0 and no event fires.
            navigation.SelectedIndex = 0;
            if (navigation.SelectedItem != null)
                RenderForm((FormDefinition)navigation.SelectedItem);
            UpdateStatus();
            // Focus goes to the case name field only when the caller asks and the first form has
            // that field.
            if (selectName && activeControls.ContainsKey("case.name"))
                activeControls["case.name"].Focus();
        }

        private void NewCaseClicked()
        {
            if (!ConfirmSaveChanges()) return;
            CreateNewCase(true);
        }

        /// <summary>
        /// Returns true when the caller may discard the current case: nothing changed, the user
        /// chose No, or Yes led to a successful save. Cancel, or a save that fails or is cancelled,
        /// returns false.
        /// </summary>
        private bool ConfirmSaveChanges()
        {
            if (!dirty) return true;
            DialogResult answer = MessageBox.Show(this, "Save changes to the current case?", "Immigration Forms Software",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel) return false;
            if (answer == DialogResult.Yes) return SaveCase(false);
            return true;
        }

        /// <summary>
        /// Checks for unsaved changes first, then loads the chosen file. On a load error the
        /// previous case, path and dirty flag stay as they were, because they are assigned only
        /// after Load returns.
        /// </summary>
        private void OpenCase()
        {
            if (!ConfirmSaveChanges()) return;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Open Immigration Case";
                dialog.Filter = "Immigration case (*.imcase)|*.imcase|All files (*.*)|*.*";
                dialog.InitialDirectory = AppPaths.CaseDirectory;
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    currentCase = CaseStorage.Load(dialog.FileName);
                    currentPath = dialog.FileName;
                    dirty = false;
                    // The same form stays selected and is redrawn with the loaded values.
                    RenderForm((FormDefinition)navigation.SelectedItem);
                    UpdateStatus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "The case could not be opened.\r\n\r\n" + ex.Message, "Open Case",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Shows the save dialog when Save As was chosen or the case has no path yet. Returns false
        /// if there is no case, the dialog is cancelled or writing fails; only success updates
        /// currentPath and clears dirty.
        /// </summary>
        private bool SaveCase(bool saveAs)
        {
            if (currentCase == null) return false;
            string path = currentPath;
            if (saveAs || string.IsNullOrEmpty(path))
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Title = "Save Immigration Case";
                    dialog.Filter = "Immigration case (*.imcase)|*.imcase";
                    dialog.DefaultExt = "imcase";
                    dialog.AddExtension = true;
                    dialog.InitialDirectory = AppPaths.CaseDirectory;
                    string name = currentCase.GetValue("case.name").Trim();
                    // The case name is suggested with invalid characters replaced, so "A/B"
                    // becomes "A-B.imcase", and an empty or blank name gives "New Immigration
                    // Case.imcase".
                    dialog.FileName = SafeFileName(name.Length == 0 ? "New Immigration Case" : name) + ".imcase";
                    if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                    path = dialog.FileName;
                }
            }

            try
            {
                CaseStorage.Save(path, currentCase);
                // The path is kept only after a successful write, so a failed Save As leaves the
                // old path in place.
                currentPath = path;
                dirty = false;
                UpdateStatus();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "The case could not be saved.\r\n\r\n" + ex.Message, "Save Case",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name with a hyphen; path separators
        /// are among them, so the result is a bare name.
        /// </summary>
        private string SafeFileName(string name)
        {
            foreach (char invalid in Path.GetInvalidFileNameChars())
                name = name.Replace(invalid, '-');
            return name;
        }

        /// <summary>
        /// Writes the case values for all catalogued forms to a CSV file the user picks; the dirty
        /// flag and current path are left untouched.
        /// </summary>
        private void ExportCsv()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Export Case Data";
                dialog.Filter = "CSV data file (*.csv)|*.csv";
                dialog.DefaultExt = "csv";
                dialog.AddExtension = true;
                dialog.InitialDirectory = AppPaths.CaseDirectory;
                // The suggested name is the case name followed by " Data".
                dialog.FileName = SafeFileName(currentCase.GetValue("case.name") + " Data") + ".csv";
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    CsvExporter.Export(dialog.FileName, currentCase, forms);
                    MessageBox.Show(this, "Case data was exported successfully.", "Export Complete",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "The data could not be exported.\r\n\r\n" + ex.Message, "Export",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs validation across every form and shows the results in a modal dialog whatever their
        /// count.
        /// </summary>
        private void ValidatePacket()
        {
            List<ValidationIssue> issues = CaseValidator.Validate(currentCase, forms);
            using (ValidationResultsDialog dialog = new ValidationResultsDialog(issues))
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// The confirmation is shown only when the dialog returns OK; this method writes nothing
        /// itself.
        /// </summary>
        private void EditOfficeDefaults()
        {
            OfficeDefaults defaults = OfficeSettingsStorage.Load();
            using (OfficeDefaultsDialog dialog = new OfficeDefaultsDialog(defaults))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    MessageBox.Show(this, "Office defaults were saved locally.", "Defaults Saved",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Copies stored office defaults into representative fields that are still empty, never
        /// overwriting values already present, then redraws the current form so the new values
        /// appear.
        /// </summary>
        private void ApplyOfficeDefaults()
        {
            OfficeDefaults defaults = OfficeSettingsStorage.Load();
            SetIfEmpty("representative.organization", defaults.Organization);
            // The preparer's full name is split on spaces: the last word fills the last name and
            // the first word the first name.
            SetIfEmpty("representative.last", LastName(defaults.PreparerName));
            SetIfEmpty("representative.first", FirstName(defaults.PreparerName));
            SetIfEmpty("representative.address.street", defaults.Street);
            SetIfEmpty("representative.address.city", defaults.City);
            SetIfEmpty("representative.address.state", defaults.State);
            SetIfEmpty("representative.address.zip", defaults.Zip);
            SetIfEmpty("representative.phone", defaults.Phone);
            SetIfEmpty("representative.email", defaults.Email);
            SetIfEmpty("representative.bar_number", defaults.BarNumber);
            SetIfEmpty("representative.licensing_authority", defaults.LicensingAuthority);
            // The case is marked changed even if every field was already filled.
            dirty = true;
            if (navigation.SelectedItem != null)
                RenderForm((FormDefinition)navigation.SelectedItem);
            UpdateStatus();
            MessageBox.Show(this, "Office defaults were applied to empty representative fields.", "Defaults Applied",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// A default that is null or empty is never written, so blank settings leave fields empty.
        /// </summary>
        private void SetIfEmpty(string key, string value)
        {
            if (currentCase.GetValue(key).Length == 0 && !string.IsNullOrEmpty(value))
                currentCase.SetValue(key, value);
        }

        /// <summary>
        /// "A B C" gives "A" here and "C" from LastName; middle words are dropped, and a single
        /// word serves as both.
        /// </summary>
        private string FirstName(string fullName)
        {
            // Null, empty or whitespace-only names give an empty string.
            if (string.IsNullOrWhiteSpace(fullName)) return string.Empty;
            string[] parts = fullName.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? string.Empty : parts[0];
        }

        private string LastName(string fullName)
        {
            if (string.IsNullOrWhiteSpace(fullName)) return string.Empty;
            string[] parts = fullName.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? string.Empty : parts[parts.Length - 1];
        }

        /// <summary>
        /// Opens the USCIS page stored on the selected form definition and does nothing when no
        /// form is selected.
        /// </summary>
        private void OpenSelectedFormPage()
        {
            FormDefinition selected = navigation.SelectedItem as FormDefinition;
            if (selected != null) OpenUrl(selected.Url);
        }

        /// <summary>
        /// Shows the fixed edition list held in the message and offers to open the USCIS forms
        /// updates page; nothing is fetched or compared.
        /// </summary>
        private void CheckEditions()
        {
            string message = "Edition registry checked August 11, 2026:\r\n\r\nI-130 / I-130A: 04/01/24\r\nI-485: 01/20/25\r\nI-765: 08/21/25\r\nI-864: 10/17/24\r\nG-28: 09/17/18; USCIS announced a revision August 4, 2026\r\n\r\nUSCIS can change accepted editions, fees, and filing addresses. Verify every form immediately before filing.\r\n\r\nOpen the USCIS Forms Updates page now?";
            if (MessageBox.Show(this, message, "USCIS Form Edition Check", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                OpenUrl("https://www.uscis.gov/forms/forms-updates");
        }

        /// <summary>
        /// Hands the URL to the shell so the default browser opens it; any failure is reported
        /// together with the URL so it can be opened by hand.
        /// </summary>
        private void OpenUrl(string url)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(url);
                info.UseShellExecute = true;
                Process.Start(info);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Windows could not open the web page.\r\n\r\n" + url + "\r\n\r\n" + ex.Message,
                    "Open Web Page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shows the user ID when registered; otherwise opens the registration dialog and rereads
        /// the status whatever the dialog returned.
        /// </summary>
        private void ShowRegistration()
        {
            if (LicenseService.IsRegistered())
                MessageBox.Show(this, "Registration Successful\r\n\r\nUser ID: " + LicenseService.GetUserId(),
                    "Registration Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                using (RegistrationDialog dialog = new RegistrationDialog())
                    dialog.ShowDialog(this);
                registered = LicenseService.IsRegistered();
                UpdateStatus();
            }
        }

        private void ShowAbout()
        {
            using (AboutDialog dialog = new AboutDialog(registered))
                dialog.ShowDialog(this);
        }

        private void UpdateStatus()
        {
            // Guards against calls made before the status labels exist.
            if (fileStatus == null) return;
            // Shows the full path or "Unsaved case", prefixed with "Modified — " while dirty, and
            // green or amber registration text.
            string fileName = currentPath == null ? "Unsaved case" : currentPath;
            fileStatus.Text = (dirty ? "Modified — " : string.Empty) + fileName;
            registrationStatus.Text = registered ? "Registered" : "Trial — printouts marked";
            registrationStatus.ForeColor = registered ? Color.FromArgb(24, 99, 49) : Color.FromArgb(145, 79, 15);
        }

        private void ShowPrintPreview(bool currentFormOnly)
        {
            // Rows are prepared first so the preview paginates the requested scope with current
            // values.
            PreparePrintRows(currentFormOnly);
            // Under Mono the preview leaves its preview controller on the document, so a later
            // Print would only preview again. The document's own controller is put back after it.
            PrintController printController = printDocument.PrintController;
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = printDocument;
                preview.Text = printTitle + " — Print Preview";
                preview.Width = 1100;
                preview.Height = 760;
                preview.StartPosition = FormStartPosition.CenterParent;
                preview.ShowDialog(this);
            }
            printDocument.PrintController = printController;
        }

        private void PrintPacket(bool currentFormOnly)
        {
            // Rows are rebuilt before the dialog opens; a cancelled dialog prints nothing.
            PreparePrintRows(currentFormOnly);
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = printDocument;
                // UseEXDialog asks for the newer Windows style of print dialog.
                dialog.UseEXDialog = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    printDocument.Print();
            }
        }

        /// <summary>
        /// Flattens the chosen forms into rows: a Form heading, an optional Guidance row, then each
        /// Section title followed by one row per field. Values are read from currentCase at this
        /// moment, so later edits need another preview or print call to appear.
        /// </summary>
        private void PreparePrintRows(bool currentFormOnly)
        {
            printRows = new List<PrintRow>();
            List<FormDefinition> selected = new List<FormDefinition>();
            if (currentFormOnly)
            {
                FormDefinition form = navigation.SelectedItem as FormDefinition;
                // With nothing selected, current-form output uses the first catalog entry.
                if (form == null) form = forms[0];
                selected.Add(form);
                printTitle = (form.Code == "PACKET" || form.Code == "CHECK") ? form.Title + " Preparation Worksheet" : form.Code + " Preparation Worksheet";
            }
            else
            {
                selected.AddRange(forms);
                printTitle = "Immigration Forms Preparation Packet";
            }
            // The document name follows the title and is what the preview and print queue show.
            printDocument.DocumentName = printTitle;

            int formNumber = 0;
            foreach (FormDefinition form in selected)
            {
                PrintRow heading = new PrintRow();
                heading.Kind = "Form";
                heading.Label = (form.Code == "PACKET" || form.Code == "CHECK") ? form.Title : form.Code + " — " + form.Title;
                heading.Value = form.Edition == "Internal" ? string.Empty : "Edition tracked: " + form.Edition;
                // Every form after the first starts on a new page.
                heading.ForcePageBreakBefore = formNumber > 0;
                printRows.Add(heading);

                if (!string.IsNullOrEmpty(form.Guidance))
                {
                    PrintRow guidance = new PrintRow();
                    guidance.Kind = "Guidance";
                    guidance.Value = form.Guidance;
                    printRows.Add(guidance);
                }

                foreach (FormSection section in form.Sections)
                {
                    PrintRow title = new PrintRow();
                    title.Kind = "Section";
                    title.Label = section.Title;
                    printRows.Add(title);
                    foreach (FieldDefinition field in section.Fields)
                    {
                        PrintRow row = new PrintRow();
                        // Boolean fields print as Checkbox rows, Multiline keeps its kind, and
                        // every other kind prints as a single-line Field.
                        row.Kind = field.Kind == "Boolean" ? "Checkbox" : field.Kind == "Multiline" ? "Multiline" : "Field";
                        row.Label = field.Label;
                        row.Value = currentCase.GetValue(field.Key).Trim();
                        row.Required = field.Required;
                        printRows.Add(row);
                    }
                }
                formNumber++;
            }
        }

        /// <summary>
        /// Resets the row cursor and page number at the start of each print or preview run, so a
        /// second run starts again from the first row.
        /// </summary>
        private void BeginPrint(object sender, PrintEventArgs e)
        {
            printRowIndex = 0;
            printPageNumber = 1;
        }

        /// <summary>
        /// Draws one page: a title block with the case name and, when unregistered, a trial marker,
        /// then as many rows as fit from printRowIndex on, then a footer with the page number. It
        /// leaves the index on the first row not drawn and sets HasMorePages while rows remain.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            // Falls back to the complete packet if printing starts without prepared rows.
            if (printRows == null) PreparePrintRows(false);
            Graphics g = e.Graphics;
            Rectangle m = e.MarginBounds;
            Font titleFont = new Font("Segoe UI Semibold", 15F);
            Font headerFont = new Font("Segoe UI Semibold", 11F);
            Font boldFont = new Font("Segoe UI Semibold", 9F);
            Font normalFont = new Font("Segoe UI", 9F);
            Font smallFont = new Font("Segoe UI", 7.5F);
            Font italicFont = new Font("Segoe UI", 8F, FontStyle.Italic);
            Brush black = Brushes.Black;
            Brush darkBrush = new SolidBrush(darkTeal);
            Brush formBrush = new SolidBrush(Color.FromArgb(220, 235, 237));
            Brush sectionBrush = new SolidBrush(Color.FromArgb(239, 243, 244));
            Brush fieldBrush = new SolidBrush(Color.FromArgb(250, 251, 251));
            Pen rulePen = new Pen(Color.FromArgb(160, 175, 178));
            Pen boxPen = new Pen(Color.FromArgb(135, 151, 154));

            string caseName = currentCase.GetValue("case.name").Trim();
            // An empty case name prints as "Immigration Case".
            if (caseName.Length == 0) caseName = "Immigration Case";
            g.DrawString(printTitle, titleFont, darkBrush, m.Left, m.Top);
            g.DrawString(caseName + "  •  Preparation worksheet — not the official filing form", normalFont, Brushes.DimGray,
                m.Left, m.Top + 27);
            g.DrawLine(rulePen, m.Left, m.Top + 50, m.Right, m.Top + 50);

            if (!registered)
            {
                string marker = "UNREGISTERED TRIAL";
                SizeF markerSize = g.MeasureString(marker, headerFont);
                g.DrawString(marker, headerFont, Brushes.Firebrick, m.Right - markerSize.Width, m.Top + 4);
            }

            // Rows start 65 units below the top margin, under the rule at +50, and must end 15
            // units above the bottom margin.
            float y = m.Top + 65;
            float bottom = m.Bottom - 15;
            float width = m.Width;
            while (printRowIndex < printRows.Count)
            {
                PrintRow row = printRows[printRowIndex];
                // A forced break applies only once something has been drawn on this page; at the
                // top y is m.Top + 65, under the 82 threshold, so a heading that opens a page is
                // drawn there.
                if (row.ForcePageBreakBefore && y > m.Top + 82) break;

                if (row.Kind == "Form")
                {
                    // A heading reserves 50 units but advances 45: a 38-unit tinted band with the
                    // label in the left 58% and the edition right-aligned in the next 40%.
                    float height = 50;
                    // The y > m.Top + 70 test lets a row that is taller than the free space still
                    // be drawn at the top of a page instead of breaking again on every page.
                    if (y + height > bottom && y > m.Top + 70) break;
                    g.FillRectangle(formBrush, m.Left, y, width, 38);
                    g.DrawString(row.Label, headerFont, darkBrush, new RectangleF(m.Left + 8, y + 8, width * 0.58F, 25));
                    if (!string.IsNullOrEmpty(row.Value))
                    {
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Center;
                        g.DrawString(row.Value, smallFont, Brushes.DimGray, new RectangleF(m.Left + width * 0.58F, y + 3, width * 0.40F, 32), format);
                        format.Dispose();
                    }
                    y += 45;
                }
                else if (row.Kind == "Guidance")
                {
                    // Guidance height is the measured wrapped text plus 10, never below 28.
                    SizeF text = g.MeasureString(row.Value, italicFont, (int)width - 16);
                    float height = Math.Max(28, text.Height + 10);
                    if (y + height > bottom && y > m.Top + 70) break;
                    g.DrawString(row.Value, italicFont, Brushes.DimGray, new RectangleF(m.Left + 8, y + 2, width - 16, height - 4));
                    y += height;
                }
                else if (row.Kind == "Section")
                {
                    // Section bands are 23 units tall inside a 31-unit slot.
                    float height = 31;
                    if (y + height > bottom && y > m.Top + 70) break;
                    g.FillRectangle(sectionBrush, m.Left, y + 3, width, 23);
                    g.DrawString(row.Label, boldFont, black, new RectangleF(m.Left + 8, y + 6, width - 16, 18));
                    y += height;
                }
                else if (row.Kind == "Checkbox")
                {
                    float height = 27;
                    if (y + height > bottom && y > m.Top + 70) break;
                    RectangleF box = new RectangleF(m.Left + 8, y + 5, 13, 13);
                    g.FillRectangle(fieldBrush, box);
                    g.DrawRectangle(boxPen, box.X, box.Y, box.Width, box.Height);
                    // A stored True draws a two-stroke tick inside the 13-unit box.
                    if (string.Equals(row.Value, "True", StringComparison.OrdinalIgnoreCase))
                    {
                        g.DrawLine(boxPen, box.Left + 2, box.Top + 7, box.Left + 6, box.Bottom - 2);
                        g.DrawLine(boxPen, box.Left + 6, box.Bottom - 2, box.Right - 2, box.Top + 2);
                    }
                    g.DrawString(row.Label, normalFont, black, new RectangleF(m.Left + 29, y + 2, width - 37, 21));
                    y += height;
                }
                else if (row.Kind == "Multiline")
                {
                    string label = row.Label + (row.Required ? " *" : string.Empty);
                    float valueWidth = width - 16;
                    // Multiline boxes are 48 units when empty, otherwise the measured text plus 12
                    // kept between 48 and 170; text measuring 100 gives 112, and text measuring
                    // 300 is held to 170 and clipped.
                    float valueHeight = row.Value.Length == 0 ? 48 : Math.Min(170, Math.Max(48, g.MeasureString(row.Value, normalFont, (int)valueWidth - 12).Height + 12));
                    // Adds 23 for the label line above the box and 8 of spacing below it.
                    float height = 23 + valueHeight + 8;
                    if (y + height > bottom && y > m.Top + 70) break;
                    g.DrawString(label, normalFont, black, new RectangleF(m.Left + 6, y + 1, width - 12, 20));
                    RectangleF box = new RectangleF(m.Left + 6, y + 23, valueWidth, valueHeight);
                    g.FillRectangle(fieldBrush, box);
                    g.DrawRectangle(boxPen, box.X, box.Y, box.Width, box.Height);
                    if (row.Value.Length > 0)
                        g.DrawString(row.Value, normalFont, black, new RectangleF(box.X + 6, box.Y + 5, box.Width - 12, box.Height - 10));
                    y += height;
                }
                else
                {
                    float height = 32;
                    if (y + height > bottom && y > m.Top + 70) break;
                    // The label takes the left 39% and the value box the rest; a 720-unit margin
                    // width gives a label column of 280.8.
                    float labelWidth = width * 0.39F;
                    string label = row.Label + (row.Required ? " *" : string.Empty);
                    g.DrawString(label, normalFont, black, new RectangleF(m.Left + 6, y + 5, labelWidth - 10, 22));
                    RectangleF box = new RectangleF(m.Left + labelWidth, y + 2, width - labelWidth - 5, 25);
                    g.FillRectangle(fieldBrush, box);
                    g.DrawRectangle(boxPen, box.X, box.Y, box.Width, box.Height);
                    if (row.Value.Length > 0)
                        g.DrawString(row.Value, normalFont, black, new RectangleF(box.X + 5, box.Y + 4, box.Width - 10, 18));
                    y += height;
                }
                // The index advances only after a row is drawn, so a row that did not fit becomes
                // the first row of the next page.
                printRowIndex++;
            }

            string footer = "LANRERIA Incorporated • formdesk.example • Preparation copy — verify current USCIS forms";
            // The footer sits 48 and 41 units above the physical bottom of the page, below the
            // bottom margin.
            g.DrawLine(rulePen, m.Left, e.PageBounds.Bottom - 48, m.Right, e.PageBounds.Bottom - 48);
            g.DrawString(footer, smallFont, Brushes.DimGray, m.Left, e.PageBounds.Bottom - 41);
            string page = "Page " + printPageNumber;
            SizeF pageSize = g.MeasureString(page, smallFont);
            g.DrawString(page, smallFont, Brushes.DimGray, m.Right - pageSize.Width, e.PageBounds.Bottom - 41);

            // The page number grows only when another page follows, so it holds the last page's
            // number when printing ends.
            e.HasMorePages = printRowIndex < printRows.Count;
            if (e.HasMorePages) printPageNumber++;

            // Fonts, brushes and pens made for this page are released before returning;
            // Brushes.Black and Brushes.DimGray are shared system brushes and are not disposed.
            titleFont.Dispose(); headerFont.Dispose(); boldFont.Dispose(); normalFont.Dispose();
            smallFont.Dispose(); italicFont.Dispose(); darkBrush.Dispose(); formBrush.Dispose();
            sectionBrush.Dispose(); fieldBrush.Dispose(); rulePen.Dispose(); boxPen.Dispose();
        }
    }
}
