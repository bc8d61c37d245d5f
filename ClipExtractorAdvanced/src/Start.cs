/*
 * Collects a video address, an output format, a resolution, a destination folder and an HD flag,
 * and on a click of the start picture checks them and registers a new Download under the key
 * "download" in FormsContainer. On load it builds one radio button per entry of FormatCollection,
 * then reads saved defaults through XmlUtilities and restores format, folder and quality, in that
 * order. Checking a format button refills the resolution combo box, so the format must be set
 * before any quality index. Once the panel has a parent form, that form's closing event saves the
 * current choices, with currentPath as the folder shared by browsing, typing and saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ClipExtractor.Shared.Utilities;
using ClipExtractor.Business;
using ClipExtractor.Business.Controls;
using ClipExtractor.Business.Multimedia;
using System.Diagnostics;
using ClipExtractor.Business.Tools;
using System.Configuration;

namespace ClipExtractorAdvanced
{
    /// <summary>
    /// Download start panel. It collects the address, format, quality, folder and HD flag, then
    /// hands them to a new Download form.
    /// </summary>
    public class Start : CommonForm
    {
        private System.Windows.Forms.TextBox url;
        private System.Windows.Forms.Label urlExplainLink;
        private System.Windows.Forms.PictureBox startPicture;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ComboBox comboBoxResolution;
        private ClipExtractor.Business.Controls.LabelWithNumber labelUrl;
        private ClipExtractor.Business.Controls.LabelWithNumber labelSize;
        private ClipExtractor.Business.Controls.LabelWithNumber formatLink;
        private ClipExtractor.Business.Controls.LabelWithNumber destinationLink;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelRBContainer;
        private System.Windows.Forms.Panel panelBottomPart;
        private System.Windows.Forms.LinkLabel linkLabesSuppSites;
        private System.Windows.Forms.LinkLabel linkLabelUpgrade;
        private System.Windows.Forms.LinkLabel linkLabelBuyNow;
        private System.Windows.Forms.CheckBox checkBoxHd;
        private IContainer components = null;
        /// <summary>
        /// Folder that SaveDefaultSettings stores. It is updated only by a browse result,
        /// SetFilePathInTextBox and a start click, so editing the text box alone does not change
        /// it.
        /// </summary>
        private string currentPath = null;
        /// <summary>
        /// Stays null until ReadDefaultSettings runs at load, and stays null if XmlUtilities yields
        /// none. SetDownloadDefaults and SaveDefaultSettings each branch on that null.
        /// </summary>
        private DefaultSettings dSettings;

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose. The base class is told to
            // clean up in either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.url = new System.Windows.Forms.TextBox();
            this.urlExplainLink = new System.Windows.Forms.Label();
            this.startPicture = new System.Windows.Forms.PictureBox();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.labelUrl = new ClipExtractor.Business.Controls.LabelWithNumber();
            this.labelSize = new ClipExtractor.Business.Controls.LabelWithNumber();
            this.formatLink = new ClipExtractor.Business.Controls.LabelWithNumber();
            this.destinationLink = new ClipExtractor.Business.Controls.LabelWithNumber();
            this.label1 = new System.Windows.Forms.Label();
            this.panelRBContainer = new System.Windows.Forms.Panel();
            this.panelBottomPart = new System.Windows.Forms.Panel();
            this.linkLabesSuppSites = new System.Windows.Forms.LinkLabel();
            this.linkLabelUpgrade = new System.Windows.Forms.LinkLabel();
            this.linkLabelBuyNow = new System.Windows.Forms.LinkLabel();
            this.checkBoxHd = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.startPicture)).BeginInit();
            this.panelBottomPart.SuspendLayout();
            this.SuspendLayout();
            // 
            // url
            // 
            this.url.Location = new System.Drawing.Point(32, 99);
            this.url.Name = "url";
            this.url.Size = new System.Drawing.Size(293, 20);
            this.url.TabIndex = 2;
            // 
            // urlExplainLink
            // 
            this.urlExplainLink.AutoSize = true;
            this.urlExplainLink.BackColor = System.Drawing.Color.Transparent;
            this.urlExplainLink.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.urlExplainLink.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(165)))), ((int)(((byte)(191)))));
            this.urlExplainLink.Location = new System.Drawing.Point(36, 122);
            this.urlExplainLink.Name = "urlExplainLink";
            this.urlExplainLink.Size = new System.Drawing.Size(259, 12);
            this.urlExplainLink.TabIndex = 4;
            this.urlExplainLink.Text = "ex: http://youtube.com/watch?v=rcwfdFT1ohE";
            // 
            // startPicture
            // 
            this.startPicture.BackColor = System.Drawing.Color.Transparent;
            this.startPicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.startPicture.Image = images.buttonGo;
            this.startPicture.Location = new System.Drawing.Point(264, 425);
            this.startPicture.Name = "startPicture";
            this.startPicture.Size = new System.Drawing.Size(90, 96);
            this.startPicture.TabIndex = 8;
            this.startPicture.TabStop = false;
            this.startPicture.Click += new EventHandler(StartPicture_Click);
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Location = new System.Drawing.Point(3, 92);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(195, 20);
            this.textBoxFolder.TabIndex = 3;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(206, 92);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(97, 23);
            this.buttonBrowse.TabIndex = 4;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.FormattingEnabled = true;
            this.comboBoxResolution.Location = new System.Drawing.Point(3, 33);
            this.comboBoxResolution.Name = "comboBoxResolution";
            this.comboBoxResolution.Size = new System.Drawing.Size(292, 21);
            this.comboBoxResolution.TabIndex = 11;
            // 
            // labelUrl
            // 
            this.labelUrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelUrl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.labelUrl.Location = new System.Drawing.Point(33, 78);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Number = 1;
            this.labelUrl.NumberFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelUrl.NumberForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(142)))), ((int)(((byte)(175)))));
            this.labelUrl.Size = new System.Drawing.Size(111, 18);
            this.labelUrl.TabIndex = 17;
            this.labelUrl.Text = "Video URL";
            this.labelUrl.TextYOffset = 0;
            // 
            // labelSize
            // 
            this.labelSize.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelSize.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.labelSize.Location = new System.Drawing.Point(3, 12);
            this.labelSize.Name = "labelSize";
            this.labelSize.Number = 3;
            this.labelSize.NumberFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSize.NumberForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(142)))), ((int)(((byte)(175)))));
            this.labelSize.Size = new System.Drawing.Size(212, 18);
            this.labelSize.TabIndex = 18;
            this.labelSize.Text = "Custom Settings";
            this.labelSize.TextYOffset = 0;
            // 
            // formatLink
            // 
            this.formatLink.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.formatLink.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.formatLink.Location = new System.Drawing.Point(33, 149);
            this.formatLink.Name = "formatLink";
            this.formatLink.Number = 2;
            this.formatLink.NumberFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.formatLink.NumberForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(142)))), ((int)(((byte)(175)))));
            this.formatLink.Size = new System.Drawing.Size(109, 17);
            this.formatLink.TabIndex = 19;
            this.formatLink.Text = "Save As";
            this.formatLink.TextYOffset = 0;
            // 
            // destinationLink
            // 
            this.destinationLink.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.destinationLink.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.destinationLink.Location = new System.Drawing.Point(3, 70);
            this.destinationLink.Name = "destinationLink";
            this.destinationLink.Number = 4;
            this.destinationLink.NumberFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.destinationLink.NumberForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(142)))), ((int)(((byte)(175)))));
            this.destinationLink.Size = new System.Drawing.Size(140, 19);
            this.destinationLink.TabIndex = 20;
            this.destinationLink.Text = "Choose Destination";
            this.destinationLink.TextYOffset = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(165)))), ((int)(((byte)(191)))));
            this.label1.Location = new System.Drawing.Point(8, 114);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "ex: D:\\Downloads\\Movies";
            // 
            // panelRBContainer
            // 
            this.panelRBContainer.BackColor = System.Drawing.Color.Transparent;
            this.panelRBContainer.Location = new System.Drawing.Point(38, 168);
            this.panelRBContainer.Name = "panelRBContainer";
            this.panelRBContainer.Size = new System.Drawing.Size(285, 89);
            this.panelRBContainer.TabIndex = 21;
            // 
            // panelBottomPart
            // 
            this.panelBottomPart.BackColor = System.Drawing.Color.Transparent;
            this.panelBottomPart.Controls.Add(this.checkBoxHd);
            this.panelBottomPart.Controls.Add(this.labelSize);
            this.panelBottomPart.Controls.Add(this.textBoxFolder);
            this.panelBottomPart.Controls.Add(this.buttonBrowse);
            this.panelBottomPart.Controls.Add(this.label1);
            this.panelBottomPart.Controls.Add(this.destinationLink);
            this.panelBottomPart.Controls.Add(this.comboBoxResolution);
            this.panelBottomPart.Location = new System.Drawing.Point(30, 276);
            this.panelBottomPart.Name = "panelBottomPart";
            this.panelBottomPart.Size = new System.Drawing.Size(305, 159);
            this.panelBottomPart.TabIndex = 22;
            // 
            // linkLabesSuppSites
            // 
            this.linkLabesSuppSites.ActiveLinkColor = System.Drawing.Color.Maroon;
            this.linkLabesSuppSites.AutoSize = true;
            this.linkLabesSuppSites.BackColor = System.Drawing.Color.Transparent;
            this.linkLabesSuppSites.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabesSuppSites.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.linkLabesSuppSites.Location = new System.Drawing.Point(225, 78);
            this.linkLabesSuppSites.Name = "linkLabesSuppSites";
            this.linkLabesSuppSites.Size = new System.Drawing.Size(98, 13);
            this.linkLabesSuppSites.TabIndex = 23;
            this.linkLabesSuppSites.TabStop = true;
            this.linkLabesSuppSites.Text = "Supported Sites";
            this.linkLabesSuppSites.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabesSuppSites_LinkClicked);
            // 
            // linkLabelUpgrade
            // 
            this.linkLabelUpgrade.ActiveLinkColor = System.Drawing.Color.Maroon;
            this.linkLabelUpgrade.AutoSize = true;
            this.linkLabelUpgrade.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelUpgrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelUpgrade.ForeColor = System.Drawing.Color.Black;
            this.linkLabelUpgrade.LinkColor = System.Drawing.Color.White;
            this.linkLabelUpgrade.Location = new System.Drawing.Point(144, 42);
            this.linkLabelUpgrade.Name = "linkLabelUpgrade";
            this.linkLabelUpgrade.Size = new System.Drawing.Size(150, 18);
            this.linkLabelUpgrade.TabIndex = 24;
            this.linkLabelUpgrade.TabStop = true;
            this.linkLabelUpgrade.Text = "Upgrade for FREE!";
            this.linkLabelUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.UpgradeClickHandler);
            // 
            // linkLabelBuyNow
            // 
            this.linkLabelBuyNow.ActiveLinkColor = System.Drawing.Color.Maroon;
            this.linkLabelBuyNow.AutoSize = true;
            this.linkLabelBuyNow.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelBuyNow.ForeColor = System.Drawing.Color.Red;
            this.linkLabelBuyNow.LinkColor = System.Drawing.Color.Red;
            this.linkLabelBuyNow.Location = new System.Drawing.Point(178, 21);
            this.linkLabelBuyNow.Name = "linkLabelBuyNow";
            this.linkLabelBuyNow.Size = new System.Drawing.Size(87, 18);
            this.linkLabelBuyNow.TabIndex = 25;
            this.linkLabelBuyNow.TabStop = true;
            this.linkLabelBuyNow.Text = "BUY NOW";
            this.linkLabelBuyNow.LinkClicked += new LinkLabelLinkClickedEventHandler(BuyClickHandler);
            // 
            // checkBoxHd
            // 
            this.checkBoxHd.AutoSize = true;
            this.checkBoxHd.Location = new System.Drawing.Point(3, 139);
            this.checkBoxHd.Name = "checkBoxHd";
            this.checkBoxHd.Size = new System.Drawing.Size(157, 17);
            this.checkBoxHd.TabIndex = 21;
            this.checkBoxHd.Text = "Download HQ / HD version";
            this.checkBoxHd.UseVisualStyleBackColor = true;
            // 
            // Start
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.linkLabelBuyNow);
            this.Controls.Add(this.startPicture);
            this.Controls.Add(this.labelUrl);
            this.Controls.Add(this.urlExplainLink);
            this.Controls.Add(this.linkLabelUpgrade);
            this.Controls.Add(this.formatLink);
            this.Controls.Add(this.url);
            this.Controls.Add(this.panelBottomPart);
            this.Controls.Add(this.panelRBContainer);
            this.Controls.Add(this.linkLabesSuppSites);
            this.Name = "Start";
            this.Load += new System.EventHandler(this.Start_Load);
            ((System.ComponentModel.ISupportInitialize)(this.startPicture)).EndInit();
            this.panelBottomPart.ResumeLayout(false);
            this.panelBottomPart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent

        #region Constructor
        /// <summary>
        /// Does layout and prefills the address only. The format buttons and the saved settings are
        /// not set up until Start_Load.
        /// </summary>
        public Start(string url)
        {
            InitializeComponent();

            // Both purchase links are hidden straight after designer setup, which overrides the
            // visible state they were given there.
            this.DisableUpgradeLink();

            // These positions are pinned to the panel's bottom edge. With a Height of 535, the
            // start picture lands at Y 438 and the bottom panel at Y 320.
            this.startPicture.Location = new System.Drawing.Point(this.startPicture.Location.X, this.Height - 97);
            this.panelBottomPart.Location = new System.Drawing.Point(this.panelBottomPart.Location.X, this.Height - 215);
            // An empty argument, as from the parameterless constructor, falls back to the address
            // open in Internet Explorer.
            if (url == String.Empty)
            {
                this.url.Text = IEutilities.GetActiveIEUrl();
            }
            else
            {
                this.url.Text = url;
            }
            // The remaining handlers are attached after the designer code, so they are not part of
            // InitializeComponent.
            buttonBrowse.Click += new EventHandler(ButtonBrowseClickHandler);
            this.ParentChanged += new EventHandler(Start_ParentChanged);
        }

        void Start_ParentChanged(object sender, EventArgs e)
        {
            // The handler is attached only once a containing form exists. Settings are saved when
            // that form closes.
            if (this.ParentForm != null)
            {
                this.ParentForm.FormClosing += new FormClosingEventHandler(ParentFormFormClosingHandler);
            }
        }

        void ParentFormFormClosingHandler(object sender, FormClosingEventArgs e)
        {
            SaveDefaultSettings();
        }

        /// <summary>
        /// Passing String.Empty sends the other constructor down its Internet Explorer branch.
        /// </summary>
        public Start()
            : this(String.Empty)
        {
        }
        #endregion Constructor

        #region Methods
        private void ReadDefaultSettings()
        {
            // Replaces any settings object read earlier.
            this.dSettings = XmlUtilities.GetDefaultSettings();
        }

        private void SaveDefaultSettings()
        {
            // A fresh settings object lets the first save work even when nothing was loaded.
            if (dSettings == null)
            {
                dSettings = new DefaultSettings();
            }
            // This can be -1 when the list has no selection. Restoring -1 later just leaves the
            // combo box with nothing selected.
            dSettings.DownloadQualityIndex = this.comboBoxResolution.SelectedIndex;
            dSettings.DownloadSaveInPath = currentPath;
            // This stores the format Id, not its position, and SetDownloadDefaults reads it back
            // through GetById. This throws if no button is checked.
            dSettings.DownloadVideoFormatIndex = GetSelectedFormat().Id;
            // The whole settings object is written back, including any fields this panel does not
            // set.
            XmlUtilities.SaveDefaultSettings(this.dSettings);
        }

        private void SetDownloadDefaults()
        {
            if (dSettings != null)
            {
                // The format must be restored before the quality index. Checking a button clears
                // and refills comboBoxResolution, which would discard an index set earlier.
                SetSelectedFormat(FormatCollection.Instance.GetById(dSettings.DownloadVideoFormatIndex));
                SetFilePathInTextBox(dSettings.DownloadSaveInPath);
                // The saved index must fit the list for the restored format, or SelectedIndex
                // throws.
                this.comboBoxResolution.SelectedIndex = dSettings.DownloadQualityIndex;
            }
            else
            {
                // With no saved settings, the folder falls back to the user's Personal folder.
                SetFilePathInTextBox();
                // Entry 0 is the Tag of the first radio button, because SetupRBContainer builds
                // the buttons in collection order.
                SetSelectedFormat(FormatCollection.Instance[0]);
            }
        }

        private void DisableUpgradeLink()
        {
            // Hiding the links also takes them out of reach of the mouse, so their click handlers
            // only run if something shows them again.
            this.linkLabelUpgrade.Visible = false;
            this.linkLabelBuyNow.Visible = false;
        }

        private void ButtonBrowseClickHandler(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The dialog opens at whatever folder the text box holds, even one typed by hand.
            dialog.SelectedPath = textBoxFolder.Text;
            try
            {
                // Cancel leaves both the text box and currentPath as they were.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    currentPath = dialog.SelectedPath;
                    textBoxFolder.Text = currentPath;
                }
            }
            catch (Exception fbdEx)
            {
                GMessageBox.ShowExclamation(fbdEx.Message);
                // After a dialog failure, the folder resets to the user's Personal folder.
                SetFilePathInTextBox();
            }
        }

        private void Start_Load(object sender, EventArgs e)
        {
            // Order matters: the radio buttons must exist before the saved settings can select one
            // of them.
            SetupRBContainer();
            ReadDefaultSettings();
            SetDownloadDefaults();
        }

        private void SetupRBContainer()
        {
            // i is the row of the current button, and after the loop it is the number of formats.
            int i = 0;
            foreach (Format format in FormatCollection.Instance)
            {
                System.Windows.Forms.RadioButton radBtn = new RadioButton();
                // The button caption is the format's ToString with surrounding whitespace removed.
                radBtn.Text = format.ToString().Trim();
                // Setting Parent appends the button to panelRBContainer.Controls in collection
                // order, and every button in that panel forms one radio group. Checking one
                // unchecks the rest.
                radBtn.Parent = panelRBContainer;
                radBtn.Width = 220;
                radBtn.Location = new System.Drawing.Point(0, i * 18);
                // The Format object itself is kept in Tag. GetSelectedFormat and SetSelectedFormat
                // read it back from there.
                radBtn.Tag = format;
                // Every button shares one handler, which fires on both check and uncheck.
                radBtn.CheckedChanged += new EventHandler(this.rButton_CheckedChanged);
                i++;
            }
            // Buttons sit 18 pixels apart but the panel grows 22 per format. With 4 formats the
            // buttons start at 0, 18, 36 and 54, and the panel is 88 high.
            this.panelRBContainer.Height = (i * 22);
            ((RadioButton)this.panelRBContainer.Controls[0]).Checked = true;
            // bool.Parse accepts only "True" or "False" in any case, and anything else throws.
            if (bool.Parse(settings.limited_version_enabled))
            {
                // This runs after the first button has been checked, so the selected format is
                // always one that stays enabled.
                LimitRBContainer();
            }
        }
        /// <summary>
        /// Creates a label for every Radio button except the first one
        /// So if the user clicks on the label he will get to the web site of the client
        /// </summary>
        private void LimitRBContainer()
        {
            // One Font instance is shared by all the link labels.
            Font font = new Font("Verdana", 8.25F);
            // The array is sized to the panel's controls before any labels are added. Index 0
            // stays empty because the first format remains enabled.
            LinkLabel[] labelArray = new LinkLabel[this.panelRBContainer.Controls.Count];
            // Controls.Count still counts only radio buttons here, since the labels are added
            // after the loop.
            for (int i = 1; i != this.panelRBContainer.Controls.Count; i++)
            {
                // Disabling stops the user from checking the button. Code can still check it, as
                // SetSelectedFormat does when a saved format points to it.
                this.panelRBContainer.Controls[i].Enabled = false;

                labelArray[i] = new LinkLabel();
                labelArray[i].Text = "enable";
                labelArray[i].LinkColor = System.Drawing.Color.FromArgb(200, 0, 0);
                // A Left of 220 matches the radio button width set in SetupRBContainer, so each
                // label sits just to the right of its button.
                labelArray[i].Left = 220;
                labelArray[i].Height = 20;
                // Each label is lined up with the radio button at the same index.
                labelArray[i].Top = this.panelRBContainer.Controls[i].Top + 3;
                labelArray[i].Font = font;
                labelArray[i].ActiveLinkColor = System.Drawing.Color.Maroon;
                // Click is used rather than LinkClicked, so a click anywhere on the label opens
                // the link.
                labelArray[i].Click += new EventHandler(enableLabel_Click);
            }
            // From here on the panel also holds link labels. That is why the format accessors
            // filter the controls with an "as RadioButton" test.
            this.panelRBContainer.Controls.AddRange(labelArray);
        }
        /// <summary>
        /// When the user clicks on any of the labels, he will get to the site of the client.
        /// </summary>
        private void enableLabel_Click(object sender, EventArgs e)
        {
            // Every "enable" label leads to the same upgrade link, whichever format it sits
            // beside.
            LinksMaster.OpenLink(LinksMaster.LinkTypes.UPGRADE);
        } 
        #region Events
        /// <summary>
        /// This runs for both the button being unchecked and the one being checked. Each run
        /// rebuilds the list from whichever button is checked at that moment.
        /// </summary>
        private void rButton_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the items also resets SelectedIndex to -1 until one of the branches below
            // sets it again.
            this.comboBoxResolution.Items.Clear();
            Format format = GetSelectedFormat();
            // 3GP gets its own list, and MP3 and FLV get only the first entry. Every other format
            // gets the full list with the first item selected.
            if (format.Id == FormatCollection.ThreeGpId)
            {
                // The 3GP list is separate from the main list, so a saved quality index refers to
                // a different list depending on the restored format.
                this.comboBoxResolution.Items.AddRange(ResolutionCollection.Instance3gp.ToArray());
                this.comboBoxResolution.SelectedIndex = 0;
            }
            else if (format.Id != FormatCollection.Mp3Id && format.Id != FormatCollection.FlvId)
            {
                this.comboBoxResolution.Items.AddRange(ResolutionCollection.Instance.ToArray());
                this.comboBoxResolution.SelectedIndex = 0;
            }
            else
            {
                // Only the first entry of the main list is offered, so the only valid saved index
                // for these formats is 0 or -1.
                this.comboBoxResolution.Items.Add(ResolutionCollection.Instance[0]);
                this.comboBoxResolution.SelectedIndex = 0;
            }
        }
        #endregion Events

        private void SetFilePathInTextBox()
        {
            // Personal is the user's documents folder.
            this.SetFilePathInTextBox(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
        }

        private void SetFilePathInTextBox(string path)
        {
            textBoxFolder.Text = path;
            // currentPath is read back from the text box so that the two always agree after this
            // call.
            this.currentPath = textBoxFolder.Text;
        }
        #endregion Methods

        #region Accessors

        #region GetSelectedFormat
        private Format GetSelectedFormat()
        {
            // The loop walks radio buttons and link labels alike, and the cast below skips the
            // labels.
            foreach (Control c in this.panelRBContainer.Controls)
            {
                RadioButton radioButton = c as RadioButton;
                if (radioButton != null && radioButton.Checked)
                {
                    // The first checked radio button wins, and the result is null if its Tag is
                    // not a Format.
                    return c.Tag as Format;
                }
            }

            // Callers receive null when no radio button is checked.
            return null;
        }
        #endregion GetSelectedFormat

        private void SetSelectedFormat(Format format)
        {
            // All matching buttons are checked in turn. Because they share one group, the last
            // match stays checked.
            foreach(Control c in this.panelRBContainer.Controls)
            {
                RadioButton radioButton = c as RadioButton;
                // No button is checked when format is null or matches no Tag, so the previous
                // choice stays.
                if(radioButton != null && (radioButton.Tag as Format) == format)
                {
                    // Checking a button that was not already checked raises CheckedChanged, which
                    // rebuilds the resolution list.
                    radioButton.Checked = true;
                }
            }
        }
        #endregion Accessors

        private void StartPicture_Click(object sender, EventArgs e)
        {
            // The folder typed into the text box is the one used, and the one saved.
            currentPath = textBoxFolder.Text;
            // A local copy of the folder is what gets checked and passed to Download.
            string filePath = currentPath;
            Format format = GetSelectedFormat();

            // Do all the validations
            if (String.Empty == url.Text)
            {
                // The address label is blinked to show which step is missing, and nothing is
                // started.
                BlinkTimer.Blink(labelUrl);
                return;
            }
            // A null path also stops here, because Directory.Exists returns false for null.
            if (filePath == String.Empty || !Directory.Exists(filePath))
            {
                // The same blink cue points at the destination step when the folder is empty or
                // does not exist.
                BlinkTimer.Blink(destinationLink);
                return;
            }
            if (format == null)
            {
                MessageBox.Show("Please select correct video format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Pass all the arguments to the new Download form
            FormsContainer.Instance.Add("download", new Download(url.Text, format, GetResolution(), filePath, checkBoxHd.Checked));
        }

        /// <summary>
        /// Gets the selected resolution.
        /// </summary>
        private Resolution GetResolution()
        {
            // With nothing selected, Download receives a null resolution.
            if (this.comboBoxResolution.SelectedIndex == -1)
            {
                return null;
            }
            // Every entry comes from one of the resolution collections in rButton_CheckedChanged,
            // so the cast matches what was added.
            return (Resolution)this.comboBoxResolution.Items[this.comboBoxResolution.SelectedIndex];
        }

        #region Supported Sites
        private void linkLabesSuppSites_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        { 
            // The supported sites link is opened through LinksMaster, unlike the purchase links,
            // which read their address from app settings.
            LinksMaster.OpenLink(LinksMaster.LinkTypes.SUPPORTED_SITES); 
        }
        #endregion Supported Sites

        #region Upgrade
        private void UpgradeClickHandler(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The app settings key is read exactly as spelled, "upragePage", and its value is
            // handed to Process.Start to open.
            Process.Start(ConfigurationManager.AppSettings["upragePage"]);
        }
        #endregion Upgrade

        #region Buy now
        private void BuyClickHandler(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The buy link works the same way but reads the "buyNowPage" key.
            Process.Start(ConfigurationManager.AppSettings["buyNowPage"]);
        }
        #endregion Buy now
    }
}
