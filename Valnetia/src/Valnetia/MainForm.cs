/*
 * A Windows Forms text editor: a rich text box with a line-number strip, a side tab panel of
 * window and file buttons, and a menu strip whose items call the same public methods as the
 * buttons. open() loads a chosen file into the text box and records its path in directory, and
 * save() writes the text back to that path, asking for a file name first while directory is null.
 * A checkable menu item switches between dark and light colors on Load and on each check change.
 * maximize() and normal() swap which of each button and menu item pair is visible. The constructor
 * must run InitializeComponent first, because every other method uses the controls it creates.
 */
namespace Valnetia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using LineNumbers;
    using VistaButtonTest;
    using Valnetia.Properties;

    public class MainForm : Form
    {
        /// <summary>
        /// Path of the file last opened or saved. Null means there is no file yet, so save() asks
        /// for a name; Load resets it to null.
        /// </summary>
        private string directory;
        private Panel panel;
        private CustomTabControl TabControl;
        private TabPage Software;
        private VistaButton Close;
        private VistaButton Maximize;
        private VistaButton Normal;
        private TabPage FileManager;
        private VistaButton Save;
        private RichTextBox TextBox;
        private LineNumbers_For_RichTextBox lineNumbers_For_RichTextBox1;
        private VistaButton Open;
        private VistaButton Minimized;
        private Panel ToolPanel;
        private MenuStrip Menu;
        private ToolStripMenuItem فایلToolStripMenuItem;
        private ToolStripMenuItem بستنToolStripMenuItem;
        private ToolStripMenuItem تمامصفحهکردنToolStripMenuItem;
        private ToolStripMenuItem حالتعادیToolStripMenuItem;
        private ToolStripMenuItem حالتمخفیToolStripMenuItem;
        private ToolStripMenuItem پروژهToolStripMenuItem;
        private ToolStripMenuItem ذخیرهToolStripMenuItem;
        private ToolStripMenuItem بازکردنToolStripMenuItem;
        private ToolStripMenuItem کدToolStripMenuItem;
        private ToolStripMenuItem مشاهدهشمارهخطToolStripMenuItem;
        private ToolStripMenuItem سبکمتنToolStripMenuItem;
        private ToolStripMenuItem استفادهازمحیطتیرهToolStripMenuItem;
        private IContainer components = null;

        public MainForm()
        {
            this.InitializeComponent();
        }

        public void darkscreen()
        {
            // Each inner assignment yields its value, so Color.Black is passed outward and one
            // value colors the text box, the menu and the form.
            this.BackColor = this.Menu.BackColor = (this.TextBox.BackColor = Color.Black);
            this.ForeColor = this.Menu.ForeColor = (this.TextBox.ForeColor = Color.White);
            this.panel.BackColor = (this.Software.BackColor = this.FileManager.BackColor = Color.Black);
            this.panel.ForeColor = (this.Software.ForeColor = this.FileManager.ForeColor = Color.White);
            // The buttons copy the panel's colors, so these lines must follow the lines that set
            // the panel.
            this.Minimized.BackColor = (this.Maximize.BackColor = (this.Normal.BackColor = (this.Close.BackColor = (this.Save.BackColor = (this.Open.BackColor = this.panel.BackColor)))));
            this.Minimized.ForeColor = (this.Maximize.ForeColor = (this.Normal.ForeColor = (this.Close.ForeColor = (this.Save.ForeColor = (this.Open.ForeColor = this.panel.ForeColor)))));
        }

        public void lightscreen()
        {
            this.BackColor = this.Menu.BackColor = (this.TextBox.BackColor = Color.White);
            this.ForeColor = this.Menu.ForeColor = (this.TextBox.ForeColor = Color.Black);
            this.panel.BackColor = (this.Software.BackColor = this.FileManager.BackColor = Color.White);
            this.panel.ForeColor = (this.Software.ForeColor = this.FileManager.ForeColor = Color.Black);
            this.Minimized.BackColor = (this.Maximize.BackColor = (this.Normal.BackColor = (this.Close.BackColor = (this.Save.BackColor = (this.Open.BackColor = this.panel.BackColor)))));
            this.Minimized.ForeColor = (this.Maximize.ForeColor = (this.Normal.ForeColor = (this.Close.ForeColor = (this.Save.ForeColor = (this.Open.ForeColor = this.panel.ForeColor)))));
        }

        public void font()
        {
            FontDialog dialog = new FontDialog();
            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                this.TextBox.Font = dialog.Font;
            }
        }

        public void open()
        {
            // The filter lists display name and pattern pairs separated by '|'. The last pair,
            // "*", matches any file, and the save dialog has no such pair.
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "HTML|*.HTML|CSS|*.CSS|CFM|*.CFM|PHP|*.PHP|JS|*.JS|XML|*.XML|XSL|*.XSL|AS|*.AS|ASP|*.ASP|JSP|*.JSP|CONFIG|*.CONFIG|All Files|*"
            };
            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                StreamReader reader = File.OpenText(dialog.FileName);
                this.TextBox.Text = reader.ReadToEnd();
                // The path is stored only after the text has loaded, so a later save() overwrites
                // this file without asking. Unlike save(), this leaves the window caption
                // unchanged.
                this.directory = dialog.FileName;
                reader.Close();
            }
        }

        public void dontshowlinenumber()
        {
            this.lineNumbers_For_RichTextBox1.Visible = false;
        }

        public void save()
        {
            SaveFileDialog dialog;
            StreamWriter writer;
            // On the first save the dialog picks the file; if it is cancelled, nothing is written
            // and directory stays null.
            if (this.directory == null)
            {
                dialog = new SaveFileDialog
                {
                    Filter = "HTML|*.HTML|CSS|*.CSS|CFM|*.CFM|PHP|*.PHP|JS|*.JS|XML|*.XML|XSL|*.XSL|AS|*.AS|ASP|*.ASP|JSP|*.JSP|CONFIG|*.CONFIG"
                };
                if (dialog.ShowDialog() != DialogResult.Cancel)
                {
                    // File.CreateText creates the file or truncates an existing one before the
                    // text is written.
                    writer = File.CreateText(dialog.FileName);
                    writer.Write(this.TextBox.Text);
                    this.directory = dialog.FileName;
                    // The window caption now shows the saved path.
                    base.Text = this.directory;
                    writer.Close();
                }
            }
            else if (this.directory != null)
            {
                // Later saves overwrite the stored path with the current text and show no dialog.
                writer = File.CreateText(this.directory);
                writer.Write(this.TextBox.Text);
                writer.Close();
            }
        }

        public void normal()
        {
            // normal() and maximize() keep one rule: only one of the Maximize and Normal buttons
            // is visible, and the menu items that call them follow the same pattern. Load hides
            // the Normal pair because the window starts in the normal state.
            base.WindowState = FormWindowState.Normal;
            this.Maximize.Visible = true;
            this.تمامصفحهکردنToolStripMenuItem.Visible = true;
            this.حالتعادیToolStripMenuItem.Visible = false;
            this.Normal.Visible = false;
        }

        public void minimize()
        {
            base.WindowState = FormWindowState.Minimized;
        }

        public void showlinenumber()
        {
            this.lineNumbers_For_RichTextBox1.Visible = true;
        }

        public void maximize()
        {
            base.WindowState = FormWindowState.Maximized;
            this.Maximize.Visible = false;
            this.Normal.Visible = true;
            this.تمامصفحهکردنToolStripMenuItem.Visible = false;
            this.حالتعادیToolStripMenuItem.Visible = true;
        }

        /// <summary>
        /// The designer sets the dark-theme item to Checked before it attaches the CheckedChanged
        /// handler, so that handler does not run during setup. This method applies the first theme
        /// instead, which is dark by default. The designer hides ToolPanel, and it is shown here.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.ToolPanel.Visible = true;
            this.TextBox.ScrollBars = RichTextBoxScrollBars.Both;
            this.Normal.Visible = false;
            this.حالتعادیToolStripMenuItem.Visible = false;
            this.directory = null;
            if (this.استفادهازمحیطتیرهToolStripMenuItem.Checked)
            {
                this.darkscreen();
            }
            else if (!this.استفادهازمحیطتیرهToolStripMenuItem.Checked)
            {
                this.lightscreen();
            }
        }

        /// <summary>
        /// The designer turns ControlBox off, so this button and the Alt+F4 menu item are the ways
        /// to close the window. Application.Exit ends the whole application, not just this form.
        /// </summary>
        private void Close_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void Maximize_Click(object sender, EventArgs e)
        {
            this.maximize();
        }

        private void Minimized_Click(object sender, EventArgs e)
        {
            this.minimize();
        }

        private void Normal_Click(object sender, EventArgs e)
        {
            this.normal();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            this.save();
        }

        /// <summary>
        /// This is the Click handler of the Open button.
        /// </summary>
        private void vistaButton1_Click(object sender, EventArgs e)
        {
            this.open();
        }

        private void بستنToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void تمامصفحهکردنToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.maximize();
        }

        private void حالتعادیToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.normal();
        }

        private void حالتمخفیToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.minimize();
        }

        private void بازکردنToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.open();
        }

        private void ذخیرهToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.save();
        }

        /// <summary>
        /// CheckOnClick toggles the check before this handler runs, so the strip's visibility
        /// follows the new state. The item starts checked, so the strip starts visible.
        /// </summary>
        private void مشاهدهشمارهخطToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.مشاهدهشمارهخطToolStripMenuItem.Checked)
            {
                this.showlinenumber();
            }
            else if (!this.مشاهدهشمارهخطToolStripMenuItem.Checked)
            {
                this.dontshowlinenumber();
            }
        }

        private void سبکمتنToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.font();
        }

        private void Minimized_Click_1(object sender, EventArgs e)
        {
            this.minimize();
        }

        /// <summary>
        /// This handler is attached to استفادهازمحیطتیرهToolStripMenuItem, whose name differs from
        /// the handler's, and it runs on every toggle.
        /// </summary>
        private void استفادهازرنگتیرهToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (this.استفادهازمحیطتیرهToolStripMenuItem.Checked)
            {
                this.darkscreen();
            }
            else if (!this.استفادهازمحیطتیرهToolStripMenuItem.Checked)
            {
                this.lightscreen();
            }
        }

        /// <summary>
        /// This is the handler attached to the Minimized button's Click.
        /// </summary>
        private void Minimized_Click_2(object sender, EventArgs e)
        {
            this.minimize();
        }

        /// <summary>
        /// Disposing the components container also disposes the components registered in it;
        /// base.Dispose then releases the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while properties are set and resumed at the end. Controls added
        /// later dock first, so ToolPanel takes the top, panel the left and the line-number strip
        /// the right, and TextBox fills what is left. ParentRichTextBox ties the strip to TextBox.
        /// The form has no minimize or maximize boxes, stays on top and does not appear in the
        /// taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.panel = new Panel();
            this.TabControl = new CustomTabControl();
            this.Software = new TabPage();
            this.Minimized = new VistaButton();
            this.Normal = new VistaButton();
            this.Maximize = new VistaButton();
            this.Close = new VistaButton();
            this.FileManager = new TabPage();
            this.Open = new VistaButton();
            this.Save = new VistaButton();
            this.TextBox = new RichTextBox();
            this.ToolPanel = new Panel();
            this.Menu = new MenuStrip();
            this.فایلToolStripMenuItem = new ToolStripMenuItem();
            this.بستنToolStripMenuItem = new ToolStripMenuItem();
            this.تمامصفحهکردنToolStripMenuItem = new ToolStripMenuItem();
            this.حالتعادیToolStripMenuItem = new ToolStripMenuItem();
            this.حالتمخفیToolStripMenuItem = new ToolStripMenuItem();
            this.پروژهToolStripMenuItem = new ToolStripMenuItem();
            this.ذخیرهToolStripMenuItem = new ToolStripMenuItem();
            this.بازکردنToolStripMenuItem = new ToolStripMenuItem();
            this.کدToolStripMenuItem = new ToolStripMenuItem();
            this.مشاهدهشمارهخطToolStripMenuItem = new ToolStripMenuItem();
            this.سبکمتنToolStripMenuItem = new ToolStripMenuItem();
            this.استفادهازمحیطتیرهToolStripMenuItem = new ToolStripMenuItem();
            this.lineNumbers_For_RichTextBox1 = new LineNumbers_For_RichTextBox();
            this.panel.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.Software.SuspendLayout();
            this.FileManager.SuspendLayout();
            this.ToolPanel.SuspendLayout();
            this.Menu.SuspendLayout();
            base.SuspendLayout();
            this.panel.BackColor = Color.Transparent;
            this.panel.BackgroundImageLayout = ImageLayout.Zoom;
            this.panel.BorderStyle = BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.TabControl);
            this.panel.Dock = DockStyle.Left;
            this.panel.Location = new Point(0, 0x21);
            this.panel.Margin = new Padding(3, 4, 3, 4);
            this.panel.Name = "panel";
            this.panel.Size = new Size(0x47, 0xe5);
            this.panel.TabIndex = 0;
            this.TabControl.Alignment = TabAlignment.Right;
            this.TabControl.Controls.Add(this.Software);
            this.TabControl.Controls.Add(this.FileManager);
            this.TabControl.DisplayStyle = TabStyle.Rounded;
            this.TabControl.DisplayStyleProvider.BorderColor = SystemColors.ControlDark;
            this.TabControl.DisplayStyleProvider.BorderColorHot = SystemColors.ControlDark;
            this.TabControl.DisplayStyleProvider.BorderColorSelected = Color.FromArgb(0x7f, 0x9d, 0xb9);
            this.TabControl.DisplayStyleProvider.CloserColor = Color.DarkGray;
            this.TabControl.DisplayStyleProvider.FocusTrack = false;
            this.TabControl.DisplayStyleProvider.HotTrack = true;
            this.TabControl.DisplayStyleProvider.ImageAlign = ContentAlignment.MiddleLeft;
            this.TabControl.DisplayStyleProvider.Opacity = 1f;
            this.TabControl.DisplayStyleProvider.Overlap = 0;
            this.TabControl.DisplayStyleProvider.Padding = new Point(6, 3);
            this.TabControl.DisplayStyleProvider.Radius = 10;
            this.TabControl.DisplayStyleProvider.ShowTabCloser = false;
            this.TabControl.DisplayStyleProvider.TextColor = SystemColors.ControlText;
            this.TabControl.DisplayStyleProvider.TextColorDisabled = SystemColors.ControlDark;
            this.TabControl.DisplayStyleProvider.TextColorSelected = SystemColors.ControlText;
            this.TabControl.Dock = DockStyle.Fill;
            this.TabControl.HotTrack = true;
            this.TabControl.Location = new Point(0, 0);
            this.TabControl.Margin = new Padding(3, 4, 3, 4);
            this.TabControl.Multiline = true;
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new Size(0x43, 0xe1);
            this.TabControl.TabIndex = 1;
            this.Software.BackColor = Color.Silver;
            this.Software.Controls.Add(this.Minimized);
            this.Software.Controls.Add(this.Normal);
            this.Software.Controls.Add(this.Maximize);
            this.Software.Controls.Add(this.Close);
            this.Software.Location = new Point(4, 4);
            this.Software.Margin = new Padding(3, 4, 3, 4);
            this.Software.Name = "Software";
            this.Software.Padding = new Padding(3, 4, 3, 4);
            this.Software.RightToLeft = RightToLeft.Yes;
            this.Software.Size = new Size(40, 0xd9);
            this.Software.TabIndex = 1;
            this.Minimized.BackColor = Color.Transparent;
            this.Minimized.BackImage = Resources.minimize;
            this.Minimized.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Minimized.ButtonColor = Color.Silver;
            this.Minimized.ButtonText = null;
            this.Minimized.CornerRadius = 10;
            this.Minimized.Dock = DockStyle.Top;
            this.Minimized.GlowColor = Color.Black;
            this.Minimized.Location = new Point(3, 0x6a);
            this.Minimized.Margin = new Padding(3, 4, 3, 4);
            this.Minimized.Name = "Minimized";
            this.Minimized.Size = new Size(0x22, 0x22);
            this.Minimized.TabIndex = 4;
            this.Minimized.Click += new EventHandler(this.Minimized_Click_2);
            this.Normal.BackColor = Color.Transparent;
            this.Normal.BackImage = Resources.Normal;
            this.Normal.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Normal.ButtonColor = Color.Silver;
            this.Normal.ButtonText = null;
            this.Normal.CornerRadius = 10;
            this.Normal.Dock = DockStyle.Top;
            this.Normal.GlowColor = Color.Black;
            this.Normal.Location = new Point(3, 0x48);
            this.Normal.Margin = new Padding(3, 4, 3, 4);
            this.Normal.Name = "Normal";
            this.Normal.Size = new Size(0x22, 0x22);
            this.Normal.TabIndex = 3;
            this.Normal.Click += new EventHandler(this.Normal_Click);
            this.Maximize.BackColor = Color.Transparent;
            this.Maximize.BackImage = Resources.Maximize;
            this.Maximize.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Maximize.ButtonColor = Color.Silver;
            this.Maximize.ButtonText = null;
            this.Maximize.CornerRadius = 10;
            this.Maximize.Dock = DockStyle.Top;
            this.Maximize.GlowColor = Color.Black;
            this.Maximize.Location = new Point(3, 0x26);
            this.Maximize.Margin = new Padding(3, 4, 3, 4);
            this.Maximize.Name = "Maximize";
            this.Maximize.Size = new Size(0x22, 0x22);
            this.Maximize.TabIndex = 1;
            this.Maximize.Click += new EventHandler(this.Maximize_Click);
            this.Close.BackColor = Color.Transparent;
            this.Close.BackImage = Resources.Close;
            this.Close.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Close.ButtonColor = Color.Silver;
            this.Close.ButtonText = null;
            this.Close.CornerRadius = 10;
            this.Close.Dock = DockStyle.Top;
            this.Close.GlowColor = Color.Black;
            this.Close.Location = new Point(3, 4);
            this.Close.Margin = new Padding(3, 4, 3, 4);
            this.Close.Name = "Close";
            this.Close.Size = new Size(0x22, 0x22);
            this.Close.TabIndex = 0;
            this.Close.Click += new EventHandler(this.Close_Click);
            this.FileManager.BackColor = Color.Silver;
            this.FileManager.Controls.Add(this.Open);
            this.FileManager.Controls.Add(this.Save);
            this.FileManager.Location = new Point(4, 4);
            this.FileManager.Margin = new Padding(3, 4, 3, 4);
            this.FileManager.Name = "FileManager";
            this.FileManager.Size = new Size(40, 0xd9);
            this.FileManager.TabIndex = 2;
            this.Open.BackColor = Color.Transparent;
            this.Open.BackImage = Resources.open;
            this.Open.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Open.ButtonColor = Color.Silver;
            this.Open.ButtonText = null;
            this.Open.CornerRadius = 10;
            this.Open.Dock = DockStyle.Top;
            this.Open.GlowColor = Color.Black;
            this.Open.Location = new Point(0, 0x22);
            this.Open.Margin = new Padding(3, 4, 3, 4);
            this.Open.Name = "Open";
            this.Open.Size = new Size(40, 0x22);
            this.Open.TabIndex = 2;
            this.Open.Click += new EventHandler(this.vistaButton1_Click);
            this.Save.BackColor = Color.Transparent;
            this.Save.BackImage = Resources.Save;
            this.Save.BaseColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.Save.ButtonColor = Color.Silver;
            this.Save.ButtonText = null;
            this.Save.CornerRadius = 10;
            this.Save.Dock = DockStyle.Top;
            this.Save.GlowColor = Color.Black;
            this.Save.Location = new Point(0, 0);
            this.Save.Margin = new Padding(3, 4, 3, 4);
            this.Save.Name = "Save";
            this.Save.Size = new Size(40, 0x22);
            this.Save.TabIndex = 1;
            this.Save.Click += new EventHandler(this.Save_Click);
            this.TextBox.BackColor = SystemColors.Control;
            this.TextBox.Dock = DockStyle.Fill;
            this.TextBox.Font = new Font("Corbel", 12f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.TextBox.ForeColor = Color.Black;
            this.TextBox.Location = new Point(0x47, 0x21);
            this.TextBox.Name = "TextBox";
            this.TextBox.RightToLeft = RightToLeft.No;
            this.TextBox.Size = new Size(0x25c, 0xe5);
            this.TextBox.TabIndex = 2;
            this.TextBox.Text = "";
            this.ToolPanel.BorderStyle = BorderStyle.FixedSingle;
            this.ToolPanel.Controls.Add(this.Menu);
            this.ToolPanel.Dock = DockStyle.Top;
            this.ToolPanel.Location = new Point(0, 0);
            this.ToolPanel.Name = "ToolPanel";
            this.ToolPanel.Size = new Size(0x2b4, 0x21);
            this.ToolPanel.TabIndex = 0;
            this.ToolPanel.Visible = false;
            this.Menu.Dock = DockStyle.Fill;
            ToolStripItemCollection items = this.Menu.Items;
            ToolStripItem[] toolStripItemArray1 = new ToolStripItem[] { this.فایلToolStripMenuItem, this.پروژهToolStripMenuItem, this.کدToolStripMenuItem };
            items.AddRange(toolStripItemArray1);
            this.Menu.Location = new Point(0, 0);
            this.Menu.Name = "Menu";
            this.Menu.Size = new Size(690, 0x1f);
            this.Menu.TabIndex = 0;
            this.Menu.Text = "menuStrip1";
            ToolStripItemCollection dropDownItems = this.فایلToolStripMenuItem.DropDownItems;
            ToolStripItem[] toolStripItemArray2 = new ToolStripItem[] { this.بستنToolStripMenuItem, this.تمامصفحهکردنToolStripMenuItem, this.حالتعادیToolStripMenuItem, this.حالتمخفیToolStripMenuItem };
            dropDownItems.AddRange(toolStripItemArray2);
            this.فایلToolStripMenuItem.Name = "فایلToolStripMenuItem";
            this.فایلToolStripMenuItem.Size = new Size(0x3b, 0x1b);
            this.فایلToolStripMenuItem.Text = "نرم افزار";
            this.بستنToolStripMenuItem.Image = Resources.Close;
            this.بستنToolStripMenuItem.Name = "بستنToolStripMenuItem";
            this.بستنToolStripMenuItem.ShortcutKeys = Keys.F4 | Keys.Alt;
            this.بستنToolStripMenuItem.Size = new Size(190, 0x16);
            this.بستنToolStripMenuItem.Text = "بستن";
            this.بستنToolStripMenuItem.Click += new EventHandler(this.بستنToolStripMenuItem_Click);
            this.تمامصفحهکردنToolStripMenuItem.Image = Resources.Maximize;
            this.تمامصفحهکردنToolStripMenuItem.Name = "تمامصفحهکردنToolStripMenuItem";
            this.تمامصفحهکردنToolStripMenuItem.ShortcutKeys = Keys.F2 | Keys.Alt;
            this.تمامصفحهکردنToolStripMenuItem.Size = new Size(190, 0x16);
            this.تمامصفحهکردنToolStripMenuItem.Text = "حالت تمام صفحه";
            this.تمامصفحهکردنToolStripMenuItem.Click += new EventHandler(this.تمامصفحهکردنToolStripMenuItem_Click);
            this.حالتعادیToolStripMenuItem.Image = Resources.Normal;
            this.حالتعادیToolStripMenuItem.Name = "حالتعادیToolStripMenuItem";
            this.حالتعادیToolStripMenuItem.ShortcutKeys = Keys.F3 | Keys.Alt;
            this.حالتعادیToolStripMenuItem.Size = new Size(190, 0x16);
            this.حالتعادیToolStripMenuItem.Text = "حالت عادی";
            this.حالتعادیToolStripMenuItem.Click += new EventHandler(this.حالتعادیToolStripMenuItem_Click);
            this.حالتمخفیToolStripMenuItem.Image = Resources.minimize;
            this.حالتمخفیToolStripMenuItem.Name = "حالتمخفیToolStripMenuItem";
            this.حالتمخفیToolStripMenuItem.ShortcutKeys = Keys.F5 | Keys.Alt;
            this.حالتمخفیToolStripMenuItem.Size = new Size(190, 0x16);
            this.حالتمخفیToolStripMenuItem.Text = "حالت مخفی";
            this.حالتمخفیToolStripMenuItem.Click += new EventHandler(this.حالتمخفیToolStripMenuItem_Click);
            ToolStripItemCollection collection3 = this.پروژهToolStripMenuItem.DropDownItems;
            ToolStripItem[] toolStripItemArray3 = new ToolStripItem[] { this.ذخیرهToolStripMenuItem, this.بازکردنToolStripMenuItem };
            collection3.AddRange(toolStripItemArray3);
            this.پروژهToolStripMenuItem.Name = "پروژهToolStripMenuItem";
            this.پروژهToolStripMenuItem.Size = new Size(0x2d, 0x1b);
            this.پروژهToolStripMenuItem.Text = "پروژه";
            this.ذخیرهToolStripMenuItem.Image = Resources.Save;
            this.ذخیرهToolStripMenuItem.Name = "ذخیرهToolStripMenuItem";
            this.ذخیرهToolStripMenuItem.ShortcutKeys = Keys.S | Keys.Control;
            this.ذخیرهToolStripMenuItem.Size = new Size(0x9e, 0x16);
            this.ذخیرهToolStripMenuItem.Text = "ذخیره";
            this.ذخیرهToolStripMenuItem.Click += new EventHandler(this.ذخیرهToolStripMenuItem_Click);
            this.بازکردنToolStripMenuItem.Image = Resources.open;
            this.بازکردنToolStripMenuItem.Name = "بازکردنToolStripMenuItem";
            this.بازکردنToolStripMenuItem.ShortcutKeys = Keys.O | Keys.Control;
            this.بازکردنToolStripMenuItem.Size = new Size(0x9e, 0x16);
            this.بازکردنToolStripMenuItem.Text = "باز کردن";
            this.بازکردنToolStripMenuItem.Click += new EventHandler(this.بازکردنToolStripMenuItem_Click);
            ToolStripItemCollection collection4 = this.کدToolStripMenuItem.DropDownItems;
            ToolStripItem[] toolStripItemArray4 = new ToolStripItem[] { this.مشاهدهشمارهخطToolStripMenuItem, this.سبکمتنToolStripMenuItem, this.استفادهازمحیطتیرهToolStripMenuItem };
            collection4.AddRange(toolStripItemArray4);
            this.کدToolStripMenuItem.Name = "کدToolStripMenuItem";
            this.کدToolStripMenuItem.Size = new Size(0x55, 0x1b);
            this.کدToolStripMenuItem.Text = "محیط نرم افزار";
            this.مشاهدهشمارهخطToolStripMenuItem.Checked = true;
            this.مشاهدهشمارهخطToolStripMenuItem.CheckOnClick = true;
            this.مشاهدهشمارهخطToolStripMenuItem.CheckState = CheckState.Checked;
            this.مشاهدهشمارهخطToolStripMenuItem.Image = Resources.number;
            this.مشاهدهشمارهخطToolStripMenuItem.Name = "مشاهدهشمارهخطToolStripMenuItem";
            this.مشاهدهشمارهخطToolStripMenuItem.Size = new Size(0xa9, 0x16);
            this.مشاهدهشمارهخطToolStripMenuItem.Text = "مشاهده شماره خط";
            this.مشاهدهشمارهخطToolStripMenuItem.CheckStateChanged += new EventHandler(this.مشاهدهشمارهخطToolStripMenuItem_CheckStateChanged);
            this.سبکمتنToolStripMenuItem.Image = Resources.font;
            this.سبکمتنToolStripMenuItem.Name = "سبکمتنToolStripMenuItem";
            this.سبکمتنToolStripMenuItem.Size = new Size(0xa9, 0x16);
            this.سبکمتنToolStripMenuItem.Text = "سبک متن";
            this.سبکمتنToolStripMenuItem.Click += new EventHandler(this.سبکمتنToolStripMenuItem_Click);
            this.استفادهازمحیطتیرهToolStripMenuItem.Checked = true;
            this.استفادهازمحیطتیرهToolStripMenuItem.CheckOnClick = true;
            this.استفادهازمحیطتیرهToolStripMenuItem.CheckState = CheckState.Checked;
            this.استفادهازمحیطتیرهToolStripMenuItem.Image = Resources.Color;
            this.استفادهازمحیطتیرهToolStripMenuItem.Name = "استفادهازمحیطتیرهToolStripMenuItem";
            this.استفادهازمحیطتیرهToolStripMenuItem.Size = new Size(0xa9, 0x16);
            this.استفادهازمحیطتیرهToolStripMenuItem.Text = "استفاده از محیط تیره";
            this.استفادهازمحیطتیرهToolStripMenuItem.CheckedChanged += new EventHandler(this.استفادهازرنگتیرهToolStripMenuItem_CheckedChanged);
            this.lineNumbers_For_RichTextBox1._SeeThroughMode_ = false;
            this.lineNumbers_For_RichTextBox1.AutoSizing = true;
            this.lineNumbers_For_RichTextBox1.BackgroundGradient_AlphaColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.lineNumbers_For_RichTextBox1.BackgroundGradient_BetaColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.lineNumbers_For_RichTextBox1.BackgroundGradient_Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.lineNumbers_For_RichTextBox1.BorderLines_Color = Color.Silver;
            this.lineNumbers_For_RichTextBox1.BorderLines_Style = System.Drawing.Drawing2D.DashStyle.Dot;
            this.lineNumbers_For_RichTextBox1.BorderLines_Thickness = 1f;
            this.lineNumbers_For_RichTextBox1.Dock = DockStyle.Right;
            this.lineNumbers_For_RichTextBox1.DockSide = LineNumbers_For_RichTextBox.LineNumberDockSide.Left;
            this.lineNumbers_For_RichTextBox1.GridLines_Color = Color.Silver;
            this.lineNumbers_For_RichTextBox1.GridLines_Style = System.Drawing.Drawing2D.DashStyle.Dot;
            this.lineNumbers_For_RichTextBox1.GridLines_Thickness = 1f;
            this.lineNumbers_For_RichTextBox1.LineNrs_Alignment = ContentAlignment.TopRight;
            this.lineNumbers_For_RichTextBox1.LineNrs_AntiAlias = true;
            this.lineNumbers_For_RichTextBox1.LineNrs_AsHexadecimal = false;
            this.lineNumbers_For_RichTextBox1.LineNrs_ClippedByItemRectangle = true;
            this.lineNumbers_For_RichTextBox1.LineNrs_LeadingZeroes = true;
            this.lineNumbers_For_RichTextBox1.LineNrs_Offset = new Size(0, 0);
            this.lineNumbers_For_RichTextBox1.Location = new Point(0x2a3, 0x21);
            this.lineNumbers_For_RichTextBox1.Margin = new Padding(0);
            this.lineNumbers_For_RichTextBox1.MarginLines_Color = Color.Gray;
            this.lineNumbers_For_RichTextBox1.MarginLines_Side = LineNumbers_For_RichTextBox.LineNumberDockSide.Right;
            this.lineNumbers_For_RichTextBox1.MarginLines_Style = System.Drawing.Drawing2D.DashStyle.Solid;
            this.lineNumbers_For_RichTextBox1.MarginLines_Thickness = 1f;
            this.lineNumbers_For_RichTextBox1.Name = "lineNumbers_For_RichTextBox1";
            this.lineNumbers_For_RichTextBox1.Padding = new Padding(0, 0, 2, 0);
            this.lineNumbers_For_RichTextBox1.ParentRichTextBox = this.TextBox;
            this.lineNumbers_For_RichTextBox1.Show_BackgroundGradient = true;
            this.lineNumbers_For_RichTextBox1.Show_BorderLines = true;
            this.lineNumbers_For_RichTextBox1.Show_GridLines = true;
            this.lineNumbers_For_RichTextBox1.Show_LineNrs = true;
            this.lineNumbers_For_RichTextBox1.Show_MarginLines = true;
            this.lineNumbers_For_RichTextBox1.Size = new Size(0x11, 0xe5);
            this.lineNumbers_For_RichTextBox1.TabIndex = 3;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.BackgroundImageLayout = ImageLayout.Zoom;
            base.ClientSize = new Size(0x2b4, 0x106);
            base.ControlBox = false;
            base.Controls.Add(this.TextBox);
            base.Controls.Add(this.lineNumbers_For_RichTextBox1);
            base.Controls.Add(this.panel);
            base.Controls.Add(this.ToolPanel);
            this.Font = new Font("Monotype Corsiva", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.ForeColor = Color.Black;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MainMenuStrip = this.Menu;
            base.Margin = new Padding(3, 4, 3, 4);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "MainForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "انگور";
            base.TopMost = true;
            base.Load += new EventHandler(this.MainForm_Load);
            this.panel.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.Software.ResumeLayout(false);
            this.FileManager.ResumeLayout(false);
            this.ToolPanel.ResumeLayout(false);
            this.ToolPanel.PerformLayout();
            this.Menu.ResumeLayout(false);
            this.Menu.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
