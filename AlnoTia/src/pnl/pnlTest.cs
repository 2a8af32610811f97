/*
 * Builds a fixed reading display with one large tile and four small ones, each a light reading
 * panel drawn over a darker caption panel set a few pixels behind it, plus a title bar docked at
 * the top and a strip of seventeen icons docked at the bottom. The layout is built twice, under
 * pnlHeads and under panel1, with matching positions and texts. Only panel1 is added to the
 * control, so it is the one shown, and Dispose releases pnlHeads itself. No event handlers are
 * attached here.
 */
using System.Drawing;
using System.Windows.Forms;
using DBLibrary;
using BLLibrary;
using System.Management;
using Microsoft.Win32;
using System.Linq.Expressions;
using AlnoTia.pnl;
using Infragistics.Win.UltraWinChart;
using PeltaDex;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Summary description for pnlTest.
    /// </summary>
    public class pnlTest : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stays null unless the designer adds a component that needs it, because
        /// InitializeComponent never assigns it. Dispose checks for null for that reason.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Docked Fill at 758 by 242 with a one-pixel border, so its docked children get 756 pixels
        /// of width: pnlCaption takes the top 28 and pnlIcons the bottom 58, from y 182 to 240.
        /// </summary>
        private System.Windows.Forms.Panel pnlHeads;
        /// <summary>
        /// The small tiles form a two-by-two grid, with columns at x 276 and 462 and rows at y 32
        /// and 106, each tile 170 by 46.
        /// </summary>
        private System.Windows.Forms.Panel pnlMis5;
        /// <summary>
        /// Sits under wt_lblUdM5 in the same panel. Both labels have transparent backgrounds, so
        /// the unit text shows over the right side of the reading.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_lblMis5;
        private Infragistics.Win.Misc.UltraLabel wt_lblUdM5;
        private System.Windows.Forms.Panel pnlMis3;
        private Infragistics.Win.Misc.UltraLabel wt_lblMis3;
        private Infragistics.Win.Misc.UltraLabel wt_lblUdM3;
        private System.Windows.Forms.Panel pnlMis4;
        private Infragistics.Win.Misc.UltraLabel wt_lblMis4;
        private Infragistics.Win.Misc.UltraLabel wt_lblUdM4;
        /// <summary>
        /// Set 6 right and 10 down from pnlMis5 and 60 tall, so it shows along the tile's right and
        /// lower edges: wt_Descri5 at y 116 + 39 = 155 falls below the tile's bottom at 106 + 46 =
        /// 152, and the panel's bottom at 176 leaves 6 pixels above the icon strip.
        /// </summary>
        private System.Windows.Forms.Panel pnlCap5;
        private Infragistics.Win.Misc.UltraLabel wt_Descri5;
        private System.Windows.Forms.Panel pnlMis2;
        private Infragistics.Win.Misc.UltraLabel wt_lblMis2;
        /// <summary>
        /// This label is narrower than the °C labels but keeps the same right edge: 106 + 62 = 168,
        /// like 52 + 116.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_lblUdM2;
        private System.Windows.Forms.Panel pnlCap4;
        private Infragistics.Win.Misc.UltraLabel wt_Descri4;
        private System.Windows.Forms.Panel pnlCap3;
        private Infragistics.Win.Misc.UltraLabel wt_Descri3;
        private System.Windows.Forms.Panel pnlCap2;
        private Infragistics.Win.Misc.UltraLabel wt_Descri2;
        /// <summary>
        /// Drawn in front of pnlCap1, which is offset 6,8 pixels behind it. Only the caption
        /// panel's lower strip with wt_descri1 shows, at y 40 + 116 = 156, below this panel's
        /// bottom at 154. The first control added to pnlHeads is topmost, so swapping the
        /// Controls.Add order hides the reading.
        /// </summary>
        private System.Windows.Forms.Panel pnlMis1;
        /// <summary>
        /// Unlike in the small tiles, this unit label starts at y 98, where wt_lblMis1 ends (12 +
        /// 86), so it sits under the reading rather than over it. Its right edge, 136 + 100 = 236,
        /// matches the reading's 6 + 230.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_lblUdM1;
        /// <summary>
        /// LcdD at 75 points and not bold, against 30-point bold in the small tiles; the 230-pixel
        /// box leaves 6 pixels on each side of the 242-pixel tile.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_lblMis1;
        private System.Windows.Forms.Panel pnlCap1;
        private Infragistics.Win.Misc.UltraLabel wt_descri1;
        /// <summary>
        /// Icons are 32 pixels wide and step 37 pixels apart. The seventeenth starts at 12 + 16 ×
        /// 37 = 604.
        /// </summary>
        private System.Windows.Forms.Panel pnlIcons;
        /// <summary>
        /// Field numbers do not follow screen order: this box is at x 567, and ultraPictureBox10,
        /// at 604, is the rightmost. That last box ends at 636, inside the 756-pixel strip, so
        /// AutoScroll shows no scrollbar at this size.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox16;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox17;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox18;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox14;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox15;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox10;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox11;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox12;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox7;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox8;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox9;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox4;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox5;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox6;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox3;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox2;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        /// <summary>
        /// Docked Top at 28 pixels. The tiles start at y 32, so a 4-pixel band of gray shows
        /// between the bar and the first row.
        /// </summary>
        private System.Windows.Forms.Panel pnlCaption;
        /// <summary>
        /// Anchored left and right so it widens with the caption bar. It ends at x 618, before the
        /// close icon.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        /// <summary>
        /// Anchored top and right so it follows the right edge. At width 756 it sits at x 732,
        /// which leaves 6 pixels after its 18-pixel width. label1 keeps the same gap at width 881.
        /// </summary>
        private System.Windows.Forms.Label lblEsci;
        /// <summary>
        /// The only child added to the control, filling its 883 by 366. The tiles keep pnlHeads's
        /// coordinates, so the extra height shows as empty gray between the caption bottoms at 176
        /// and the icon strip, which starts at 366 − 2 − 58 = 306.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// panel2 through panel13 repeat pnlMis5 through pnlCaption one for one, in the same Add
        /// order, so the same z-order rules apply. panel6 carries RH% like pnlMis2, and panel10 and
        /// panel11 form the large tile.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.Panel panel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private System.Windows.Forms.Panel panel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private System.Windows.Forms.Panel panel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private System.Windows.Forms.Panel panel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private System.Windows.Forms.Panel panel7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private System.Windows.Forms.Panel panel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private System.Windows.Forms.Panel panel9;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private System.Windows.Forms.Panel panel10;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private System.Windows.Forms.Panel panel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private System.Windows.Forms.Panel panel12;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox13;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox19;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox20;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox21;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox22;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox23;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox24;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox25;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox26;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox27;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox28;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox29;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox30;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox31;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox32;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox33;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox34;
        private System.Windows.Forms.Panel panel13;
        /// <summary>
        /// Widened to 739, so its right edge at 4 + 739 = 743 stays 114 pixels left of label1 at
        /// 857. That is the same gap wt_caption keeps before lblEsci (618 to 732).
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// InitializeComponent must run first, because every field above is null until it does.
        /// </summary>
        public pnlTest()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance137 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance165 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance201 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance202 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance203 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance204 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance205 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance206 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance207 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance208 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance209 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance210 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlTest));
            Infragistics.Win.Appearance appearance212 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance214 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance217 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance218 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance219 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance220 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance221 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance222 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance223 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance224 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance225 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance226 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance227 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance228 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance229 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance230 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance231 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance232 = new Infragistics.Win.Appearance();
            this.pnlHeads = new System.Windows.Forms.Panel();
            this.pnlMis5 = new System.Windows.Forms.Panel();
            this.wt_lblMis5 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblUdM5 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlMis3 = new System.Windows.Forms.Panel();
            this.wt_lblMis3 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblUdM3 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlMis4 = new System.Windows.Forms.Panel();
            this.wt_lblMis4 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblUdM4 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCap5 = new System.Windows.Forms.Panel();
            this.wt_Descri5 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlMis2 = new System.Windows.Forms.Panel();
            this.wt_lblMis2 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblUdM2 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCap4 = new System.Windows.Forms.Panel();
            this.wt_Descri4 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCap3 = new System.Windows.Forms.Panel();
            this.wt_Descri3 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCap2 = new System.Windows.Forms.Panel();
            this.wt_Descri2 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlMis1 = new System.Windows.Forms.Panel();
            this.wt_lblUdM1 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblMis1 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCap1 = new System.Windows.Forms.Panel();
            this.wt_descri1 = new Infragistics.Win.Misc.UltraLabel();
            this.pnlIcons = new System.Windows.Forms.Panel();
            this.ultraPictureBox16 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox17 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox18 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox14 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox15 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox10 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox11 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox12 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox7 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox8 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox9 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox6 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsci = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.ultraPictureBox13 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox19 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox20 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox21 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox22 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox23 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox24 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox25 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox26 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox27 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox28 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox29 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox30 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox31 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox32 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox33 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraPictureBox34 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlHeads.SuspendLayout();
            this.pnlMis5.SuspendLayout();
            this.pnlMis3.SuspendLayout();
            this.pnlMis4.SuspendLayout();
            this.pnlCap5.SuspendLayout();
            this.pnlMis2.SuspendLayout();
            this.pnlCap4.SuspendLayout();
            this.pnlCap3.SuspendLayout();
            this.pnlCap2.SuspendLayout();
            this.pnlMis1.SuspendLayout();
            this.pnlCap1.SuspendLayout();
            this.pnlIcons.SuspendLayout();
            this.pnlCaption.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeads
            // 
            this.pnlHeads.AutoScroll = true;
            this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeads.Controls.Add(this.pnlMis5);
            this.pnlHeads.Controls.Add(this.pnlMis3);
            this.pnlHeads.Controls.Add(this.pnlMis4);
            this.pnlHeads.Controls.Add(this.pnlCap5);
            this.pnlHeads.Controls.Add(this.pnlMis2);
            this.pnlHeads.Controls.Add(this.pnlCap4);
            this.pnlHeads.Controls.Add(this.pnlCap3);
            this.pnlHeads.Controls.Add(this.pnlCap2);
            this.pnlHeads.Controls.Add(this.pnlMis1);
            this.pnlHeads.Controls.Add(this.pnlCap1);
            this.pnlHeads.Controls.Add(this.pnlIcons);
            this.pnlHeads.Controls.Add(this.pnlCaption);
            this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeads.Location = new System.Drawing.Point(0, 0);
            this.pnlHeads.Name = "pnlHeads";
            this.pnlHeads.Size = new System.Drawing.Size(758, 242);
            this.pnlHeads.TabIndex = 30;
            // 
            // pnlMis5
            // 
            this.pnlMis5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.pnlMis5.Controls.Add(this.wt_lblMis5);
            this.pnlMis5.Controls.Add(this.wt_lblUdM5);
            this.pnlMis5.Location = new System.Drawing.Point(462, 106);
            this.pnlMis5.Name = "pnlMis5";
            this.pnlMis5.Size = new System.Drawing.Size(170, 46);
            this.pnlMis5.TabIndex = 30;
            // 
            // wt_lblMis5
            // 
            appearance137.BackColor = System.Drawing.Color.Transparent;
            appearance137.FontData.BoldAsString = "True";
            appearance137.FontData.ItalicAsString = "False";
            appearance137.FontData.Name = "LcdD";
            appearance137.FontData.SizeInPoints = 30F;
            appearance137.ForeColor = System.Drawing.Color.Black;
            appearance137.TextHAlignAsString = "Center";
            appearance137.TextVAlignAsString = "Middle";
            this.wt_lblMis5.Appearance = appearance137;
            this.wt_lblMis5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis5.Location = new System.Drawing.Point(0, 2);
            this.wt_lblMis5.Name = "wt_lblMis5";
            this.wt_lblMis5.Size = new System.Drawing.Size(120, 42);
            this.wt_lblMis5.TabIndex = 0;
            this.wt_lblMis5.Text = "-10.5";
            // 
            // wt_lblUdM5
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            appearance5.FontData.BoldAsString = "True";
            appearance5.FontData.SizeInPoints = 12F;
            appearance5.ForeColor = System.Drawing.Color.White;
            appearance5.TextHAlignAsString = "Right";
            appearance5.TextVAlignAsString = "Middle";
            this.wt_lblUdM5.Appearance = appearance5;
            this.wt_lblUdM5.Location = new System.Drawing.Point(52, 20);
            this.wt_lblUdM5.Name = "wt_lblUdM5";
            this.wt_lblUdM5.Size = new System.Drawing.Size(116, 22);
            this.wt_lblUdM5.TabIndex = 1;
            this.wt_lblUdM5.Text = "°C";
            // 
            // pnlMis3
            // 
            this.pnlMis3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.pnlMis3.Controls.Add(this.wt_lblMis3);
            this.pnlMis3.Controls.Add(this.wt_lblUdM3);
            this.pnlMis3.Location = new System.Drawing.Point(276, 106);
            this.pnlMis3.Name = "pnlMis3";
            this.pnlMis3.Size = new System.Drawing.Size(170, 46);
            this.pnlMis3.TabIndex = 30;
            // 
            // wt_lblMis3
            // 
            appearance165.BackColor = System.Drawing.Color.Transparent;
            appearance165.FontData.BoldAsString = "True";
            appearance165.FontData.ItalicAsString = "False";
            appearance165.FontData.Name = "LcdD";
            appearance165.FontData.SizeInPoints = 30F;
            appearance165.ForeColor = System.Drawing.Color.Black;
            appearance165.TextHAlignAsString = "Center";
            appearance165.TextVAlignAsString = "Middle";
            this.wt_lblMis3.Appearance = appearance165;
            this.wt_lblMis3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis3.Location = new System.Drawing.Point(0, 2);
            this.wt_lblMis3.Name = "wt_lblMis3";
            this.wt_lblMis3.Size = new System.Drawing.Size(120, 42);
            this.wt_lblMis3.TabIndex = 0;
            this.wt_lblMis3.Text = "-10.5";
            // 
            // wt_lblUdM3
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.SizeInPoints = 12F;
            appearance1.ForeColor = System.Drawing.Color.White;
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.wt_lblUdM3.Appearance = appearance1;
            this.wt_lblUdM3.Location = new System.Drawing.Point(52, 20);
            this.wt_lblUdM3.Name = "wt_lblUdM3";
            this.wt_lblUdM3.Size = new System.Drawing.Size(116, 22);
            this.wt_lblUdM3.TabIndex = 1;
            this.wt_lblUdM3.Text = "°C";
            // 
            // pnlMis4
            // 
            this.pnlMis4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.pnlMis4.Controls.Add(this.wt_lblMis4);
            this.pnlMis4.Controls.Add(this.wt_lblUdM4);
            this.pnlMis4.Location = new System.Drawing.Point(462, 32);
            this.pnlMis4.Name = "pnlMis4";
            this.pnlMis4.Size = new System.Drawing.Size(170, 46);
            this.pnlMis4.TabIndex = 30;
            // 
            // wt_lblMis4
            // 
            appearance89.BackColor = System.Drawing.Color.Transparent;
            appearance89.FontData.BoldAsString = "True";
            appearance89.FontData.ItalicAsString = "False";
            appearance89.FontData.Name = "LcdD";
            appearance89.FontData.SizeInPoints = 30F;
            appearance89.ForeColor = System.Drawing.Color.Black;
            appearance89.TextHAlignAsString = "Center";
            appearance89.TextVAlignAsString = "Middle";
            this.wt_lblMis4.Appearance = appearance89;
            this.wt_lblMis4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis4.Location = new System.Drawing.Point(0, 2);
            this.wt_lblMis4.Name = "wt_lblMis4";
            this.wt_lblMis4.Size = new System.Drawing.Size(120, 42);
            this.wt_lblMis4.TabIndex = 0;
            this.wt_lblMis4.Text = "-10.5";
            // 
            // wt_lblUdM4
            // 
            appearance201.BackColor = System.Drawing.Color.Transparent;
            appearance201.FontData.BoldAsString = "True";
            appearance201.FontData.SizeInPoints = 12F;
            appearance201.ForeColor = System.Drawing.Color.White;
            appearance201.TextHAlignAsString = "Right";
            appearance201.TextVAlignAsString = "Middle";
            this.wt_lblUdM4.Appearance = appearance201;
            this.wt_lblUdM4.Location = new System.Drawing.Point(52, 20);
            this.wt_lblUdM4.Name = "wt_lblUdM4";
            this.wt_lblUdM4.Size = new System.Drawing.Size(116, 22);
            this.wt_lblUdM4.TabIndex = 1;
            this.wt_lblUdM4.Text = "°C";
            // 
            // pnlCap5
            // 
            this.pnlCap5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCap5.Controls.Add(this.wt_Descri5);
            this.pnlCap5.Location = new System.Drawing.Point(468, 116);
            this.pnlCap5.Name = "pnlCap5";
            this.pnlCap5.Size = new System.Drawing.Size(169, 60);
            this.pnlCap5.TabIndex = 30;
            // 
            // wt_Descri5
            // 
            appearance202.BackColor = System.Drawing.Color.Transparent;
            appearance202.FontData.BoldAsString = "True";
            appearance202.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.wt_Descri5.Appearance = appearance202;
            this.wt_Descri5.Location = new System.Drawing.Point(6, 39);
            this.wt_Descri5.Name = "wt_Descri5";
            this.wt_Descri5.Size = new System.Drawing.Size(142, 16);
            this.wt_Descri5.TabIndex = 0;
            this.wt_Descri5.Text = "Temperatura Ambiente";
            // 
            // pnlMis2
            // 
            this.pnlMis2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.pnlMis2.Controls.Add(this.wt_lblMis2);
            this.pnlMis2.Controls.Add(this.wt_lblUdM2);
            this.pnlMis2.Location = new System.Drawing.Point(276, 32);
            this.pnlMis2.Name = "pnlMis2";
            this.pnlMis2.Size = new System.Drawing.Size(170, 46);
            this.pnlMis2.TabIndex = 30;
            // 
            // wt_lblMis2
            // 
            appearance203.BackColor = System.Drawing.Color.Transparent;
            appearance203.FontData.BoldAsString = "True";
            appearance203.FontData.ItalicAsString = "False";
            appearance203.FontData.Name = "LcdD";
            appearance203.FontData.SizeInPoints = 30F;
            appearance203.ForeColor = System.Drawing.Color.Black;
            appearance203.TextHAlignAsString = "Center";
            appearance203.TextVAlignAsString = "Middle";
            this.wt_lblMis2.Appearance = appearance203;
            this.wt_lblMis2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis2.Location = new System.Drawing.Point(0, 2);
            this.wt_lblMis2.Name = "wt_lblMis2";
            this.wt_lblMis2.Size = new System.Drawing.Size(120, 42);
            this.wt_lblMis2.TabIndex = 0;
            this.wt_lblMis2.Text = "-10.5";
            // 
            // wt_lblUdM2
            // 
            appearance204.BackColor = System.Drawing.Color.Transparent;
            appearance204.FontData.BoldAsString = "True";
            appearance204.FontData.SizeInPoints = 12F;
            appearance204.ForeColor = System.Drawing.Color.White;
            appearance204.TextHAlignAsString = "Right";
            appearance204.TextVAlignAsString = "Middle";
            this.wt_lblUdM2.Appearance = appearance204;
            this.wt_lblUdM2.Location = new System.Drawing.Point(106, 20);
            this.wt_lblUdM2.Name = "wt_lblUdM2";
            this.wt_lblUdM2.Size = new System.Drawing.Size(62, 22);
            this.wt_lblUdM2.TabIndex = 1;
            this.wt_lblUdM2.Text = "RH%";
            // 
            // pnlCap4
            // 
            this.pnlCap4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCap4.Controls.Add(this.wt_Descri4);
            this.pnlCap4.Location = new System.Drawing.Point(468, 42);
            this.pnlCap4.Name = "pnlCap4";
            this.pnlCap4.Size = new System.Drawing.Size(169, 60);
            this.pnlCap4.TabIndex = 30;
            // 
            // wt_Descri4
            // 
            appearance205.BackColor = System.Drawing.Color.Transparent;
            appearance205.FontData.BoldAsString = "True";
            appearance205.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.wt_Descri4.Appearance = appearance205;
            this.wt_Descri4.Location = new System.Drawing.Point(6, 39);
            this.wt_Descri4.Name = "wt_Descri4";
            this.wt_Descri4.Size = new System.Drawing.Size(142, 16);
            this.wt_Descri4.TabIndex = 0;
            this.wt_Descri4.Text = "Temperatura Ambiente";
            // 
            // pnlCap3
            // 
            this.pnlCap3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCap3.Controls.Add(this.wt_Descri3);
            this.pnlCap3.Location = new System.Drawing.Point(282, 116);
            this.pnlCap3.Name = "pnlCap3";
            this.pnlCap3.Size = new System.Drawing.Size(169, 60);
            this.pnlCap3.TabIndex = 30;
            // 
            // wt_Descri3
            // 
            appearance206.BackColor = System.Drawing.Color.Transparent;
            appearance206.FontData.BoldAsString = "True";
            appearance206.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.wt_Descri3.Appearance = appearance206;
            this.wt_Descri3.Location = new System.Drawing.Point(6, 39);
            this.wt_Descri3.Name = "wt_Descri3";
            this.wt_Descri3.Size = new System.Drawing.Size(142, 16);
            this.wt_Descri3.TabIndex = 0;
            this.wt_Descri3.Text = "Temperatura Ambiente";
            // 
            // pnlCap2
            // 
            this.pnlCap2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCap2.Controls.Add(this.wt_Descri2);
            this.pnlCap2.Location = new System.Drawing.Point(282, 42);
            this.pnlCap2.Name = "pnlCap2";
            this.pnlCap2.Size = new System.Drawing.Size(169, 60);
            this.pnlCap2.TabIndex = 30;
            // 
            // wt_Descri2
            // 
            appearance207.BackColor = System.Drawing.Color.Transparent;
            appearance207.FontData.BoldAsString = "True";
            appearance207.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.wt_Descri2.Appearance = appearance207;
            this.wt_Descri2.Location = new System.Drawing.Point(6, 39);
            this.wt_Descri2.Name = "wt_Descri2";
            this.wt_Descri2.Size = new System.Drawing.Size(142, 16);
            this.wt_Descri2.TabIndex = 0;
            this.wt_Descri2.Text = "Temperatura Ambiente";
            // 
            // pnlMis1
            // 
            this.pnlMis1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.pnlMis1.Controls.Add(this.wt_lblUdM1);
            this.pnlMis1.Controls.Add(this.wt_lblMis1);
            this.pnlMis1.Location = new System.Drawing.Point(12, 32);
            this.pnlMis1.Name = "pnlMis1";
            this.pnlMis1.Size = new System.Drawing.Size(242, 122);
            this.pnlMis1.TabIndex = 30;
            // 
            // wt_lblUdM1
            // 
            appearance208.BackColor = System.Drawing.Color.Transparent;
            appearance208.FontData.BoldAsString = "True";
            appearance208.FontData.SizeInPoints = 16F;
            appearance208.ForeColor = System.Drawing.Color.White;
            appearance208.TextHAlignAsString = "Right";
            appearance208.TextVAlignAsString = "Middle";
            this.wt_lblUdM1.Appearance = appearance208;
            this.wt_lblUdM1.Location = new System.Drawing.Point(136, 98);
            this.wt_lblUdM1.Name = "wt_lblUdM1";
            this.wt_lblUdM1.Size = new System.Drawing.Size(100, 22);
            this.wt_lblUdM1.TabIndex = 1;
            this.wt_lblUdM1.Text = "°C";
            // 
            // wt_lblMis1
            // 
            appearance209.BackColor = System.Drawing.Color.Transparent;
            appearance209.FontData.BoldAsString = "False";
            appearance209.FontData.ItalicAsString = "False";
            appearance209.FontData.Name = "LcdD";
            appearance209.FontData.SizeInPoints = 75F;
            appearance209.ForeColor = System.Drawing.Color.Black;
            appearance209.TextHAlignAsString = "Center";
            appearance209.TextVAlignAsString = "Middle";
            this.wt_lblMis1.Appearance = appearance209;
            this.wt_lblMis1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis1.Location = new System.Drawing.Point(6, 12);
            this.wt_lblMis1.Name = "wt_lblMis1";
            this.wt_lblMis1.Size = new System.Drawing.Size(230, 86);
            this.wt_lblMis1.TabIndex = 0;
            this.wt_lblMis1.Text = "-10.5";
            // 
            // pnlCap1
            // 
            this.pnlCap1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCap1.Controls.Add(this.wt_descri1);
            this.pnlCap1.Location = new System.Drawing.Point(18, 40);
            this.pnlCap1.Name = "pnlCap1";
            this.pnlCap1.Size = new System.Drawing.Size(242, 136);
            this.pnlCap1.TabIndex = 30;
            // 
            // wt_descri1
            // 
            appearance210.BackColor = System.Drawing.Color.Transparent;
            appearance210.FontData.BoldAsString = "True";
            appearance210.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.wt_descri1.Appearance = appearance210;
            this.wt_descri1.Location = new System.Drawing.Point(6, 116);
            this.wt_descri1.Name = "wt_descri1";
            this.wt_descri1.Size = new System.Drawing.Size(226, 16);
            this.wt_descri1.TabIndex = 0;
            this.wt_descri1.Text = "Temperatura Ambiente";
            // 
            // pnlIcons
            // 
            this.pnlIcons.AutoScroll = true;
            this.pnlIcons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            this.pnlIcons.Controls.Add(this.ultraPictureBox16);
            this.pnlIcons.Controls.Add(this.ultraPictureBox17);
            this.pnlIcons.Controls.Add(this.ultraPictureBox18);
            this.pnlIcons.Controls.Add(this.ultraPictureBox14);
            this.pnlIcons.Controls.Add(this.ultraPictureBox15);
            this.pnlIcons.Controls.Add(this.ultraPictureBox10);
            this.pnlIcons.Controls.Add(this.ultraPictureBox11);
            this.pnlIcons.Controls.Add(this.ultraPictureBox12);
            this.pnlIcons.Controls.Add(this.ultraPictureBox7);
            this.pnlIcons.Controls.Add(this.ultraPictureBox8);
            this.pnlIcons.Controls.Add(this.ultraPictureBox9);
            this.pnlIcons.Controls.Add(this.ultraPictureBox4);
            this.pnlIcons.Controls.Add(this.ultraPictureBox5);
            this.pnlIcons.Controls.Add(this.ultraPictureBox6);
            this.pnlIcons.Controls.Add(this.ultraPictureBox3);
            this.pnlIcons.Controls.Add(this.ultraPictureBox2);
            this.pnlIcons.Controls.Add(this.ultraPictureBox1);
            this.pnlIcons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlIcons.Location = new System.Drawing.Point(0, 182);
            this.pnlIcons.Name = "pnlIcons";
            this.pnlIcons.Size = new System.Drawing.Size(756, 58);
            this.pnlIcons.TabIndex = 29;
            // 
            // ultraPictureBox16
            // 
            this.ultraPictureBox16.AutoSize = true;
            this.ultraPictureBox16.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox16.Image = ((object)(resources.GetObject("ultraPictureBox16.Image")));
            this.ultraPictureBox16.Location = new System.Drawing.Point(567, 6);
            this.ultraPictureBox16.Name = "ultraPictureBox16";
            this.ultraPictureBox16.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox16.TabIndex = 15;
            // 
            // ultraPictureBox17
            // 
            this.ultraPictureBox17.AutoSize = true;
            this.ultraPictureBox17.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox17.Image = ((object)(resources.GetObject("ultraPictureBox17.Image")));
            this.ultraPictureBox17.Location = new System.Drawing.Point(493, 6);
            this.ultraPictureBox17.Name = "ultraPictureBox17";
            this.ultraPictureBox17.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox17.TabIndex = 14;
            // 
            // ultraPictureBox18
            // 
            this.ultraPictureBox18.AutoSize = true;
            this.ultraPictureBox18.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox18.Image = ((object)(resources.GetObject("ultraPictureBox18.Image")));
            this.ultraPictureBox18.Location = new System.Drawing.Point(382, 6);
            this.ultraPictureBox18.Name = "ultraPictureBox18";
            this.ultraPictureBox18.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox18.TabIndex = 13;
            // 
            // ultraPictureBox14
            // 
            this.ultraPictureBox14.AutoSize = true;
            this.ultraPictureBox14.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox14.Image = ((object)(resources.GetObject("ultraPictureBox14.Image")));
            this.ultraPictureBox14.Location = new System.Drawing.Point(456, 6);
            this.ultraPictureBox14.Name = "ultraPictureBox14";
            this.ultraPictureBox14.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox14.TabIndex = 11;
            // 
            // ultraPictureBox15
            // 
            this.ultraPictureBox15.AutoSize = true;
            this.ultraPictureBox15.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox15.Image = ((object)(resources.GetObject("ultraPictureBox15.Image")));
            this.ultraPictureBox15.Location = new System.Drawing.Point(308, 6);
            this.ultraPictureBox15.Name = "ultraPictureBox15";
            this.ultraPictureBox15.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox15.TabIndex = 10;
            // 
            // ultraPictureBox10
            // 
            this.ultraPictureBox10.AutoSize = true;
            this.ultraPictureBox10.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox10.Image = ((object)(resources.GetObject("ultraPictureBox10.Image")));
            this.ultraPictureBox10.Location = new System.Drawing.Point(604, 6);
            this.ultraPictureBox10.Name = "ultraPictureBox10";
            this.ultraPictureBox10.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox10.TabIndex = 9;
            // 
            // ultraPictureBox11
            // 
            this.ultraPictureBox11.AutoSize = true;
            this.ultraPictureBox11.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox11.Image = ((object)(resources.GetObject("ultraPictureBox11.Image")));
            this.ultraPictureBox11.Location = new System.Drawing.Point(419, 6);
            this.ultraPictureBox11.Name = "ultraPictureBox11";
            this.ultraPictureBox11.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox11.TabIndex = 8;
            // 
            // ultraPictureBox12
            // 
            this.ultraPictureBox12.AutoSize = true;
            this.ultraPictureBox12.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox12.Image = ((object)(resources.GetObject("ultraPictureBox12.Image")));
            this.ultraPictureBox12.Location = new System.Drawing.Point(271, 6);
            this.ultraPictureBox12.Name = "ultraPictureBox12";
            this.ultraPictureBox12.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox12.TabIndex = 7;
            // 
            // ultraPictureBox7
            // 
            this.ultraPictureBox7.AutoSize = true;
            this.ultraPictureBox7.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox7.Image = ((object)(resources.GetObject("ultraPictureBox7.Image")));
            this.ultraPictureBox7.Location = new System.Drawing.Point(530, 6);
            this.ultraPictureBox7.Name = "ultraPictureBox7";
            this.ultraPictureBox7.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox7.TabIndex = 6;
            // 
            // ultraPictureBox8
            // 
            this.ultraPictureBox8.AutoSize = true;
            this.ultraPictureBox8.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox8.Image = ((object)(resources.GetObject("ultraPictureBox8.Image")));
            this.ultraPictureBox8.Location = new System.Drawing.Point(234, 6);
            this.ultraPictureBox8.Name = "ultraPictureBox8";
            this.ultraPictureBox8.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox8.TabIndex = 5;
            // 
            // ultraPictureBox9
            // 
            this.ultraPictureBox9.AutoSize = true;
            this.ultraPictureBox9.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox9.Image = ((object)(resources.GetObject("ultraPictureBox9.Image")));
            this.ultraPictureBox9.Location = new System.Drawing.Point(160, 6);
            this.ultraPictureBox9.Name = "ultraPictureBox9";
            this.ultraPictureBox9.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox9.TabIndex = 4;
            // 
            // ultraPictureBox4
            // 
            this.ultraPictureBox4.AutoSize = true;
            this.ultraPictureBox4.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox4.Image = ((object)(resources.GetObject("ultraPictureBox4.Image")));
            this.ultraPictureBox4.Location = new System.Drawing.Point(345, 6);
            this.ultraPictureBox4.Name = "ultraPictureBox4";
            this.ultraPictureBox4.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox4.TabIndex = 3;
            // 
            // ultraPictureBox5
            // 
            this.ultraPictureBox5.AutoSize = true;
            this.ultraPictureBox5.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox5.Image = ((object)(resources.GetObject("ultraPictureBox5.Image")));
            this.ultraPictureBox5.Location = new System.Drawing.Point(197, 6);
            this.ultraPictureBox5.Name = "ultraPictureBox5";
            this.ultraPictureBox5.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox5.TabIndex = 2;
            // 
            // ultraPictureBox6
            // 
            this.ultraPictureBox6.AutoSize = true;
            this.ultraPictureBox6.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox6.Image = ((object)(resources.GetObject("ultraPictureBox6.Image")));
            this.ultraPictureBox6.Location = new System.Drawing.Point(123, 6);
            this.ultraPictureBox6.Name = "ultraPictureBox6";
            this.ultraPictureBox6.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox6.TabIndex = 1;
            // 
            // ultraPictureBox3
            // 
            this.ultraPictureBox3.AutoSize = true;
            this.ultraPictureBox3.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox3.Image = ((object)(resources.GetObject("ultraPictureBox3.Image")));
            this.ultraPictureBox3.Location = new System.Drawing.Point(86, 6);
            this.ultraPictureBox3.Name = "ultraPictureBox3";
            this.ultraPictureBox3.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox3.TabIndex = 0;
            // 
            // ultraPictureBox2
            // 
            this.ultraPictureBox2.AutoSize = true;
            this.ultraPictureBox2.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox2.Image = ((object)(resources.GetObject("ultraPictureBox2.Image")));
            this.ultraPictureBox2.Location = new System.Drawing.Point(49, 6);
            this.ultraPictureBox2.Name = "ultraPictureBox2";
            this.ultraPictureBox2.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox2.TabIndex = 0;
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(12, 6);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox1.TabIndex = 0;
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCaption.Controls.Add(this.wt_caption);
            this.pnlCaption.Controls.Add(this.lblEsci);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(756, 28);
            this.pnlCaption.TabIndex = 28;
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance212.ForeColor = System.Drawing.Color.White;
            appearance212.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance212;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(4, 2);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(614, 22);
            this.wt_caption.TabIndex = 26;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEsci.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblEsci.Image = ((System.Drawing.Image)(resources.GetObject("lblEsci.Image")));
            this.lblEsci.Location = new System.Drawing.Point(732, 6);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(18, 18);
            this.lblEsci.TabIndex = 27;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.panel8);
            this.panel1.Controls.Add(this.panel9);
            this.panel1.Controls.Add(this.panel10);
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Controls.Add(this.panel12);
            this.panel1.Controls.Add(this.panel13);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(883, 366);
            this.panel1.TabIndex = 31;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.panel2.Controls.Add(this.ultraLabel1);
            this.panel2.Controls.Add(this.ultraLabel2);
            this.panel2.Location = new System.Drawing.Point(462, 106);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(170, 46);
            this.panel2.TabIndex = 30;
            // 
            // ultraLabel1
            // 
            appearance217.BackColor = System.Drawing.Color.Transparent;
            appearance217.FontData.BoldAsString = "True";
            appearance217.FontData.ItalicAsString = "False";
            appearance217.FontData.Name = "LcdD";
            appearance217.FontData.SizeInPoints = 30F;
            appearance217.ForeColor = System.Drawing.Color.Black;
            appearance217.TextHAlignAsString = "Center";
            appearance217.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance217;
            this.ultraLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel1.Location = new System.Drawing.Point(0, 2);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(120, 42);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "-10.5";
            // 
            // ultraLabel2
            // 
            appearance218.BackColor = System.Drawing.Color.Transparent;
            appearance218.FontData.BoldAsString = "True";
            appearance218.FontData.SizeInPoints = 12F;
            appearance218.ForeColor = System.Drawing.Color.White;
            appearance218.TextHAlignAsString = "Right";
            appearance218.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance218;
            this.ultraLabel2.Location = new System.Drawing.Point(52, 20);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(116, 22);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "°C";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.panel3.Controls.Add(this.ultraLabel3);
            this.panel3.Controls.Add(this.ultraLabel4);
            this.panel3.Location = new System.Drawing.Point(276, 106);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(170, 46);
            this.panel3.TabIndex = 30;
            // 
            // ultraLabel3
            // 
            appearance219.BackColor = System.Drawing.Color.Transparent;
            appearance219.FontData.BoldAsString = "True";
            appearance219.FontData.ItalicAsString = "False";
            appearance219.FontData.Name = "LcdD";
            appearance219.FontData.SizeInPoints = 30F;
            appearance219.ForeColor = System.Drawing.Color.Black;
            appearance219.TextHAlignAsString = "Center";
            appearance219.TextVAlignAsString = "Middle";
            this.ultraLabel3.Appearance = appearance219;
            this.ultraLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel3.Location = new System.Drawing.Point(0, 2);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(120, 42);
            this.ultraLabel3.TabIndex = 0;
            this.ultraLabel3.Text = "-10.5";
            // 
            // ultraLabel4
            // 
            appearance220.BackColor = System.Drawing.Color.Transparent;
            appearance220.FontData.BoldAsString = "True";
            appearance220.FontData.SizeInPoints = 12F;
            appearance220.ForeColor = System.Drawing.Color.White;
            appearance220.TextHAlignAsString = "Right";
            appearance220.TextVAlignAsString = "Middle";
            this.ultraLabel4.Appearance = appearance220;
            this.ultraLabel4.Location = new System.Drawing.Point(52, 20);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(116, 22);
            this.ultraLabel4.TabIndex = 1;
            this.ultraLabel4.Text = "°C";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.panel4.Controls.Add(this.ultraLabel5);
            this.panel4.Controls.Add(this.ultraLabel6);
            this.panel4.Location = new System.Drawing.Point(462, 32);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(170, 46);
            this.panel4.TabIndex = 30;
            // 
            // ultraLabel5
            // 
            appearance221.BackColor = System.Drawing.Color.Transparent;
            appearance221.FontData.BoldAsString = "True";
            appearance221.FontData.ItalicAsString = "False";
            appearance221.FontData.Name = "LcdD";
            appearance221.FontData.SizeInPoints = 30F;
            appearance221.ForeColor = System.Drawing.Color.Black;
            appearance221.TextHAlignAsString = "Center";
            appearance221.TextVAlignAsString = "Middle";
            this.ultraLabel5.Appearance = appearance221;
            this.ultraLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel5.Location = new System.Drawing.Point(0, 2);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(120, 42);
            this.ultraLabel5.TabIndex = 0;
            this.ultraLabel5.Text = "-10.5";
            // 
            // ultraLabel6
            // 
            appearance222.BackColor = System.Drawing.Color.Transparent;
            appearance222.FontData.BoldAsString = "True";
            appearance222.FontData.SizeInPoints = 12F;
            appearance222.ForeColor = System.Drawing.Color.White;
            appearance222.TextHAlignAsString = "Right";
            appearance222.TextVAlignAsString = "Middle";
            this.ultraLabel6.Appearance = appearance222;
            this.ultraLabel6.Location = new System.Drawing.Point(52, 20);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(116, 22);
            this.ultraLabel6.TabIndex = 1;
            this.ultraLabel6.Text = "°C";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel5.Controls.Add(this.ultraLabel7);
            this.panel5.Location = new System.Drawing.Point(468, 116);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(169, 60);
            this.panel5.TabIndex = 30;
            // 
            // ultraLabel7
            // 
            appearance223.BackColor = System.Drawing.Color.Transparent;
            appearance223.FontData.BoldAsString = "True";
            appearance223.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.ultraLabel7.Appearance = appearance223;
            this.ultraLabel7.Location = new System.Drawing.Point(6, 39);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(142, 16);
            this.ultraLabel7.TabIndex = 0;
            this.ultraLabel7.Text = "Temperatura Ambiente";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.panel6.Controls.Add(this.ultraLabel8);
            this.panel6.Controls.Add(this.ultraLabel9);
            this.panel6.Location = new System.Drawing.Point(276, 32);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(170, 46);
            this.panel6.TabIndex = 30;
            // 
            // ultraLabel8
            // 
            appearance224.BackColor = System.Drawing.Color.Transparent;
            appearance224.FontData.BoldAsString = "True";
            appearance224.FontData.ItalicAsString = "False";
            appearance224.FontData.Name = "LcdD";
            appearance224.FontData.SizeInPoints = 30F;
            appearance224.ForeColor = System.Drawing.Color.Black;
            appearance224.TextHAlignAsString = "Center";
            appearance224.TextVAlignAsString = "Middle";
            this.ultraLabel8.Appearance = appearance224;
            this.ultraLabel8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel8.Location = new System.Drawing.Point(0, 2);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(120, 42);
            this.ultraLabel8.TabIndex = 0;
            this.ultraLabel8.Text = "-10.5";
            // 
            // ultraLabel9
            // 
            appearance225.BackColor = System.Drawing.Color.Transparent;
            appearance225.FontData.BoldAsString = "True";
            appearance225.FontData.SizeInPoints = 12F;
            appearance225.ForeColor = System.Drawing.Color.White;
            appearance225.TextHAlignAsString = "Right";
            appearance225.TextVAlignAsString = "Middle";
            this.ultraLabel9.Appearance = appearance225;
            this.ultraLabel9.Location = new System.Drawing.Point(106, 20);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(62, 22);
            this.ultraLabel9.TabIndex = 1;
            this.ultraLabel9.Text = "RH%";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel7.Controls.Add(this.ultraLabel10);
            this.panel7.Location = new System.Drawing.Point(468, 42);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(169, 60);
            this.panel7.TabIndex = 30;
            // 
            // ultraLabel10
            // 
            appearance226.BackColor = System.Drawing.Color.Transparent;
            appearance226.FontData.BoldAsString = "True";
            appearance226.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.ultraLabel10.Appearance = appearance226;
            this.ultraLabel10.Location = new System.Drawing.Point(6, 39);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(142, 16);
            this.ultraLabel10.TabIndex = 0;
            this.ultraLabel10.Text = "Temperatura Ambiente";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel8.Controls.Add(this.ultraLabel11);
            this.panel8.Location = new System.Drawing.Point(282, 116);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(169, 60);
            this.panel8.TabIndex = 30;
            // 
            // ultraLabel11
            // 
            appearance227.BackColor = System.Drawing.Color.Transparent;
            appearance227.FontData.BoldAsString = "True";
            appearance227.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.ultraLabel11.Appearance = appearance227;
            this.ultraLabel11.Location = new System.Drawing.Point(6, 39);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(142, 16);
            this.ultraLabel11.TabIndex = 0;
            this.ultraLabel11.Text = "Temperatura Ambiente";
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel9.Controls.Add(this.ultraLabel12);
            this.panel9.Location = new System.Drawing.Point(282, 42);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(169, 60);
            this.panel9.TabIndex = 30;
            // 
            // ultraLabel12
            // 
            appearance228.BackColor = System.Drawing.Color.Transparent;
            appearance228.FontData.BoldAsString = "True";
            appearance228.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.ultraLabel12.Appearance = appearance228;
            this.ultraLabel12.Location = new System.Drawing.Point(6, 39);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(142, 16);
            this.ultraLabel12.TabIndex = 0;
            this.ultraLabel12.Text = "Temperatura Ambiente";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.panel10.Controls.Add(this.ultraLabel13);
            this.panel10.Controls.Add(this.ultraLabel14);
            this.panel10.Location = new System.Drawing.Point(12, 32);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(242, 122);
            this.panel10.TabIndex = 30;
            // 
            // ultraLabel13
            // 
            appearance229.BackColor = System.Drawing.Color.Transparent;
            appearance229.FontData.BoldAsString = "True";
            appearance229.FontData.SizeInPoints = 16F;
            appearance229.ForeColor = System.Drawing.Color.White;
            appearance229.TextHAlignAsString = "Right";
            appearance229.TextVAlignAsString = "Middle";
            this.ultraLabel13.Appearance = appearance229;
            this.ultraLabel13.Location = new System.Drawing.Point(136, 98);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.Size = new System.Drawing.Size(100, 22);
            this.ultraLabel13.TabIndex = 1;
            this.ultraLabel13.Text = "°C";
            // 
            // ultraLabel14
            // 
            appearance230.BackColor = System.Drawing.Color.Transparent;
            appearance230.FontData.BoldAsString = "False";
            appearance230.FontData.ItalicAsString = "False";
            appearance230.FontData.Name = "LcdD";
            appearance230.FontData.SizeInPoints = 75F;
            appearance230.ForeColor = System.Drawing.Color.Black;
            appearance230.TextHAlignAsString = "Center";
            appearance230.TextVAlignAsString = "Middle";
            this.ultraLabel14.Appearance = appearance230;
            this.ultraLabel14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel14.Location = new System.Drawing.Point(6, 12);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.Size = new System.Drawing.Size(230, 86);
            this.ultraLabel14.TabIndex = 0;
            this.ultraLabel14.Text = "-10.5";
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel11.Controls.Add(this.ultraLabel15);
            this.panel11.Location = new System.Drawing.Point(18, 40);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(242, 136);
            this.panel11.TabIndex = 30;
            // 
            // ultraLabel15
            // 
            appearance231.BackColor = System.Drawing.Color.Transparent;
            appearance231.FontData.BoldAsString = "True";
            appearance231.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(216)))));
            this.ultraLabel15.Appearance = appearance231;
            this.ultraLabel15.Location = new System.Drawing.Point(6, 116);
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.Size = new System.Drawing.Size(226, 16);
            this.ultraLabel15.TabIndex = 0;
            this.ultraLabel15.Text = "Temperatura Ambiente";
            // 
            // panel12
            // 
            this.panel12.AutoScroll = true;
            this.panel12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            this.panel12.Controls.Add(this.ultraPictureBox13);
            this.panel12.Controls.Add(this.ultraPictureBox19);
            this.panel12.Controls.Add(this.ultraPictureBox20);
            this.panel12.Controls.Add(this.ultraPictureBox21);
            this.panel12.Controls.Add(this.ultraPictureBox22);
            this.panel12.Controls.Add(this.ultraPictureBox23);
            this.panel12.Controls.Add(this.ultraPictureBox24);
            this.panel12.Controls.Add(this.ultraPictureBox25);
            this.panel12.Controls.Add(this.ultraPictureBox26);
            this.panel12.Controls.Add(this.ultraPictureBox27);
            this.panel12.Controls.Add(this.ultraPictureBox28);
            this.panel12.Controls.Add(this.ultraPictureBox29);
            this.panel12.Controls.Add(this.ultraPictureBox30);
            this.panel12.Controls.Add(this.ultraPictureBox31);
            this.panel12.Controls.Add(this.ultraPictureBox32);
            this.panel12.Controls.Add(this.ultraPictureBox33);
            this.panel12.Controls.Add(this.ultraPictureBox34);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel12.Location = new System.Drawing.Point(0, 306);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(881, 58);
            this.panel12.TabIndex = 29;
            // 
            // ultraPictureBox13
            // 
            this.ultraPictureBox13.AutoSize = true;
            this.ultraPictureBox13.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox13.Image = ((object)(resources.GetObject("ultraPictureBox13.Image")));
            this.ultraPictureBox13.Location = new System.Drawing.Point(567, 6);
            this.ultraPictureBox13.Name = "ultraPictureBox13";
            this.ultraPictureBox13.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox13.TabIndex = 15;
            // 
            // ultraPictureBox19
            // 
            this.ultraPictureBox19.AutoSize = true;
            this.ultraPictureBox19.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox19.Image = ((object)(resources.GetObject("ultraPictureBox19.Image")));
            this.ultraPictureBox19.Location = new System.Drawing.Point(493, 6);
            this.ultraPictureBox19.Name = "ultraPictureBox19";
            this.ultraPictureBox19.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox19.TabIndex = 14;
            // 
            // ultraPictureBox20
            // 
            this.ultraPictureBox20.AutoSize = true;
            this.ultraPictureBox20.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox20.Image = ((object)(resources.GetObject("ultraPictureBox20.Image")));
            this.ultraPictureBox20.Location = new System.Drawing.Point(382, 6);
            this.ultraPictureBox20.Name = "ultraPictureBox20";
            this.ultraPictureBox20.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox20.TabIndex = 13;
            // 
            // ultraPictureBox21
            // 
            this.ultraPictureBox21.AutoSize = true;
            this.ultraPictureBox21.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox21.Image = ((object)(resources.GetObject("ultraPictureBox21.Image")));
            this.ultraPictureBox21.Location = new System.Drawing.Point(456, 6);
            this.ultraPictureBox21.Name = "ultraPictureBox21";
            this.ultraPictureBox21.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox21.TabIndex = 11;
            // 
            // ultraPictureBox22
            // 
            this.ultraPictureBox22.AutoSize = true;
            this.ultraPictureBox22.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox22.Image = ((object)(resources.GetObject("ultraPictureBox22.Image")));
            this.ultraPictureBox22.Location = new System.Drawing.Point(308, 6);
            this.ultraPictureBox22.Name = "ultraPictureBox22";
            this.ultraPictureBox22.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox22.TabIndex = 10;
            // 
            // ultraPictureBox23
            // 
            this.ultraPictureBox23.AutoSize = true;
            this.ultraPictureBox23.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox23.Image = ((object)(resources.GetObject("ultraPictureBox23.Image")));
            this.ultraPictureBox23.Location = new System.Drawing.Point(604, 6);
            this.ultraPictureBox23.Name = "ultraPictureBox23";
            this.ultraPictureBox23.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox23.TabIndex = 9;
            // 
            // ultraPictureBox24
            // 
            this.ultraPictureBox24.AutoSize = true;
            this.ultraPictureBox24.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox24.Image = ((object)(resources.GetObject("ultraPictureBox24.Image")));
            this.ultraPictureBox24.Location = new System.Drawing.Point(419, 6);
            this.ultraPictureBox24.Name = "ultraPictureBox24";
            this.ultraPictureBox24.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox24.TabIndex = 8;
            // 
            // ultraPictureBox25
            // 
            this.ultraPictureBox25.AutoSize = true;
            this.ultraPictureBox25.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox25.Image = ((object)(resources.GetObject("ultraPictureBox25.Image")));
            this.ultraPictureBox25.Location = new System.Drawing.Point(271, 6);
            this.ultraPictureBox25.Name = "ultraPictureBox25";
            this.ultraPictureBox25.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox25.TabIndex = 7;
            // 
            // ultraPictureBox26
            // 
            this.ultraPictureBox26.AutoSize = true;
            this.ultraPictureBox26.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox26.Image = ((object)(resources.GetObject("ultraPictureBox26.Image")));
            this.ultraPictureBox26.Location = new System.Drawing.Point(530, 6);
            this.ultraPictureBox26.Name = "ultraPictureBox26";
            this.ultraPictureBox26.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox26.TabIndex = 6;
            // 
            // ultraPictureBox27
            // 
            this.ultraPictureBox27.AutoSize = true;
            this.ultraPictureBox27.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox27.Image = ((object)(resources.GetObject("ultraPictureBox27.Image")));
            this.ultraPictureBox27.Location = new System.Drawing.Point(234, 6);
            this.ultraPictureBox27.Name = "ultraPictureBox27";
            this.ultraPictureBox27.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox27.TabIndex = 5;
            // 
            // ultraPictureBox28
            // 
            this.ultraPictureBox28.AutoSize = true;
            this.ultraPictureBox28.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox28.Image = ((object)(resources.GetObject("ultraPictureBox28.Image")));
            this.ultraPictureBox28.Location = new System.Drawing.Point(160, 6);
            this.ultraPictureBox28.Name = "ultraPictureBox28";
            this.ultraPictureBox28.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox28.TabIndex = 4;
            // 
            // ultraPictureBox29
            // 
            this.ultraPictureBox29.AutoSize = true;
            this.ultraPictureBox29.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox29.Image = ((object)(resources.GetObject("ultraPictureBox29.Image")));
            this.ultraPictureBox29.Location = new System.Drawing.Point(345, 6);
            this.ultraPictureBox29.Name = "ultraPictureBox29";
            this.ultraPictureBox29.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox29.TabIndex = 3;
            // 
            // ultraPictureBox30
            // 
            this.ultraPictureBox30.AutoSize = true;
            this.ultraPictureBox30.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox30.Image = ((object)(resources.GetObject("ultraPictureBox30.Image")));
            this.ultraPictureBox30.Location = new System.Drawing.Point(197, 6);
            this.ultraPictureBox30.Name = "ultraPictureBox30";
            this.ultraPictureBox30.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox30.TabIndex = 2;
            // 
            // ultraPictureBox31
            // 
            this.ultraPictureBox31.AutoSize = true;
            this.ultraPictureBox31.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox31.Image = ((object)(resources.GetObject("ultraPictureBox31.Image")));
            this.ultraPictureBox31.Location = new System.Drawing.Point(123, 6);
            this.ultraPictureBox31.Name = "ultraPictureBox31";
            this.ultraPictureBox31.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox31.TabIndex = 1;
            // 
            // ultraPictureBox32
            // 
            this.ultraPictureBox32.AutoSize = true;
            this.ultraPictureBox32.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox32.Image = ((object)(resources.GetObject("ultraPictureBox32.Image")));
            this.ultraPictureBox32.Location = new System.Drawing.Point(86, 6);
            this.ultraPictureBox32.Name = "ultraPictureBox32";
            this.ultraPictureBox32.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox32.TabIndex = 0;
            // 
            // ultraPictureBox33
            // 
            this.ultraPictureBox33.AutoSize = true;
            this.ultraPictureBox33.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox33.Image = ((object)(resources.GetObject("ultraPictureBox33.Image")));
            this.ultraPictureBox33.Location = new System.Drawing.Point(49, 6);
            this.ultraPictureBox33.Name = "ultraPictureBox33";
            this.ultraPictureBox33.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox33.TabIndex = 0;
            // 
            // ultraPictureBox34
            // 
            this.ultraPictureBox34.AutoSize = true;
            this.ultraPictureBox34.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox34.Image = ((object)(resources.GetObject("ultraPictureBox34.Image")));
            this.ultraPictureBox34.Location = new System.Drawing.Point(12, 6);
            this.ultraPictureBox34.Name = "ultraPictureBox34";
            this.ultraPictureBox34.Size = new System.Drawing.Size(32, 32);
            this.ultraPictureBox34.TabIndex = 0;
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.panel13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel13.Controls.Add(this.ultraLabel16);
            this.panel13.Controls.Add(this.label1);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(881, 28);
            this.panel13.TabIndex = 28;
            // 
            // ultraLabel16
            // 
            this.ultraLabel16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance232.ForeColor = System.Drawing.Color.White;
            appearance232.TextVAlignAsString = "Middle";
            this.ultraLabel16.Appearance = appearance232;
            this.ultraLabel16.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraLabel16.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel16.Location = new System.Drawing.Point(4, 2);
            this.ultraLabel16.Name = "ultraLabel16";
            this.ultraLabel16.Size = new System.Drawing.Size(739, 22);
            this.ultraLabel16.TabIndex = 26;
            this.ultraLabel16.Text = "... Strumento ....";
            this.ultraLabel16.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(857, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 18);
            this.label1.TabIndex = 27;
            // 
            // pnlTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "pnlTest";
            this.Size = new System.Drawing.Size(883, 366);
            this.pnlHeads.ResumeLayout(false);
            this.pnlMis5.ResumeLayout(false);
            this.pnlMis3.ResumeLayout(false);
            this.pnlMis4.ResumeLayout(false);
            this.pnlCap5.ResumeLayout(false);
            this.pnlMis2.ResumeLayout(false);
            this.pnlCap4.ResumeLayout(false);
            this.pnlCap3.ResumeLayout(false);
            this.pnlCap2.ResumeLayout(false);
            this.pnlMis1.ResumeLayout(false);
            this.pnlCap1.ResumeLayout(false);
            this.pnlIcons.ResumeLayout(false);
            this.pnlIcons.PerformLayout();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Managed children are released only on an explicit Dispose. On the finalizer path
            // they may already have been collected.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // pnlHeads is never added to any Controls collection, so base.Dispose, which
                // releases the control's children, does not reach it. panel1 is a child and is
                // released by the base call.
                pnlHeads.Dispose();
            }
            // Called last so the base control releases its handle and child controls after the
            // container.
            base.Dispose(disposing);
        }

    }
}
