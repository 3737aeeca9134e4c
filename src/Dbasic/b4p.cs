/*
 * Runs a small sprite game in a Windows Forms window. The constructor builds the form and its
 * controls, registers each handler by name in htSubs, starts the game and then runs the message
 * loop. __main_timer1_tick calls the game window's Tick, counts ticks in var__main_tick and passes
 * control to __main_decision_procedure. That procedure adds enemy and special sprites at fixed
 * tick multiples and ends a round once the count passes the mode's play time. The __main_gw_*
 * handlers score collisions, turn sprites at edges and play sounds, while __main_roundcontrol and
 * the retry button move between rounds. Game state lives in string fields parsed with the en-US
 * culture, and an empty string counts as zero.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Text;
using Dbasic;
using Dbasic.EnhancedControls;
using System.Threading;
using SpriteLibrary;
using hssNET;
using LEDs;
using Microsoft.Win32;
namespace Dbasic
{
	public class b4p
	{
		/// <summary>
		/// Every numeric string field is parsed and formatted with this culture, so the decimal
		/// separator is "." whatever the device's regional settings are.
		/// </summary>
		public static System.Globalization.CultureInfo cul = new System.Globalization.CultureInfo("en-US", false);
		/// <summary>
		/// Both fix factors are 1, so dividing or multiplying screen sizes by them in the layout
		/// code leaves the values unchanged.
		/// </summary>
		public const double fixX = 1;
		public const double fixY = 1;
		/// <summary>
		/// scaleY scales the 52-pixel allowance in the game window height; at 1 the allowance stays
		/// 52.
		/// </summary>
		public static double scaleX = 1;
		public static double scaleY = 1;
		public static bool autoScale = false;
		public CEnhancedForm mainForm;
		public CEnhancedForm shownForm;
		public Color transColor = Color.Violet;
		public SolidBrush foreBrush = new SolidBrush(Color.Violet);
		public CEnhancedObject CEnhancedObject;
		/// <summary>
		/// Maps each handler's name to a delegate; it is filled at the start of initialize.
		/// </summary>
		public Hashtable htSubs = new Hashtable();
		/// <summary>
		/// Name-keyed table of every control and game object; ShowError and CloseProgram walk it,
		/// and the handlers fetch the game window from it under "__main_gw".
		/// </summary>
		public CHtControls htControls = new CHtControls();
		public ASCIIEncoding ae = new ASCIIEncoding();
		public string sender = "";
		public Hashtable htStreams = new Hashtable();
		public System.Collections.CaseInsensitiveComparer caseNotCompare;
		public System.Collections.Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Once set, ShowError returns true at once without asking, so errors raised while shutting
		/// down produce no further dialogs.
		/// </summary>
		public bool quitFlag = false;
		Other Other;
		string[] localVars;
		public string dateFormat;
		public string timeFormat;
		public string b4pdir;
		public static string cPPC;
		public Thread tdRunning;
		public Exception lastError;
		/// <summary>
		/// Builds the helper objects first, because initialize and __main_app_start use
		/// CEnhancedObject and Other, then creates the controls and starts the game.
		/// Application.Run blocks until the shown form closes. An exception that escapes this
		/// sequence ends in one message box, after which the constructor returns and Main exits.
		/// </summary>
		public b4p(string[] args)
		{
			try
			{
				this.CEnhancedObject = new CEnhancedObject(this);
				Other = new Dbasic.Other(this);
				dateFormat = "MM/dd/yyyy";
				timeFormat = "HH:mm";
				// Records the thread that built the UI.
				tdRunning = Thread.CurrentThread;
				b4pdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				// CodeBase is a URI; removing its "file:" prefix, and the "\" after it on Windows,
				// gives a plain directory. When it is not a file path, cPPC is set to "true".
				if (b4pdir.StartsWith("file:" + Path.DirectorySeparatorChar))
				{
					b4pdir = b4pdir.Remove(0, 5).TrimStart('\\');
					if (Environment.OSVersion.Platform != PlatformID.WinCE)
						cPPC = "false";
					else
						cPPC = "true";
				}
				else
				{
					cPPC = "true";
				}
				// The arguments are stored before initialize so that later start-up code can read
				// them.
				var__main_args = args;
				initialize();
				_globals();
				__main_app_start();
				// The message loop starts only when start-up has left a form in shownForm;
				// otherwise the constructor returns and the program ends.
				if (shownForm != null)
					Application.Run(shownForm);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error loading program.\n" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// The entry point only constructs b4p, and all work happens inside that constructor.
		/// </summary>
		[MTAThread]
		static void Main(string[] args)
		{
			new b4p(args);
		}
		/// <summary>
		/// Called between initialize and the game start; it changes nothing and returns an empty
		/// string.
		/// </summary>
		private string _globals()
		{
			return "";
		}        
		/// <summary>
		/// A control that implements IEnhancedControl wires the event to the named sub itself; any
		/// other object is wired through CEnhancedObject, which also receives the control's name.
		/// </summary>
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			if (htControls[name] is IEnhancedControl)
				(htControls[name] as IEnhancedControl).AddRunTimeEvent(eventName, subName);
			else
				CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
		}
		/// <summary>
		/// Treats "" and "0" as equal in either order, so an unset field compares equal to zero:
		/// CompareEqual("", "0") and CompareEqual("0", "") are both true, and CompareEqual("1",
		/// "1.0") is false because the rest is plain string equality.
		/// </summary>
		public bool CompareEqual(string lSide, string rSide)
		{
			if (lSide == "" && rSide == "0")
				return true;
			else if (lSide == "0" && rSide == "")
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// One-sided form of CompareEqual: only an empty left side matches "0". LCompareEqual("",
		/// "0") is true, but LCompareEqual("0", "") is false.
		/// </summary>
		public bool LCompareEqual(string lSide, string rSide)
		{
			if (lSide == "" && rSide == "0")
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// Mirror of LCompareEqual: only an empty right side matches "0".
		/// </summary>
		public bool RCompareEqual(string lSide, string rSide)
		{
			if (lSide == "0" && rSide == "")
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// Returns true when the program is quitting and false when the user chose to continue.
		/// While the dialog is open it pauses the running System.Windows.Forms.Timer controls, so a
		/// tick handler cannot raise another error dialog underneath this one.
		/// </summary>
		public bool ShowError(Exception ex, string subName)
		{
			// Resets the wait cursor so the user can answer the dialog.
			Cursor.Current = Cursors.Default;
			if (quitFlag)
				return true;
			// Holds only the timers this call stopped, so the Yes branch restarts exactly those
			// and leaves timers that were already off untouched.
			ArrayList tmpArrayList = new ArrayList();
			object ctl;
			foreach (DictionaryEntry deSubTimer in htControls)
			{
				ctl = deSubTimer.Value;
				if (ctl is System.Windows.Forms.Timer && ((System.Windows.Forms.Timer)ctl).Enabled == true)
				{
					((System.Windows.Forms.Timer)ctl).Enabled = false;
					tmpArrayList.Add(ctl);
				}
			}
			// The default button is Yes, so pressing Enter continues the program.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\n" + "Continue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				// The flag is set before Close, so errors raised while the form closes return
				// silently through the check at the top of this method.
				quitFlag = true;
				if (mainForm != null)
				{
					mainForm.Close();
				}
				// The paused timers stay stopped on this path because the program is ending.
				return true;
			}
			else
			{
				foreach (System.Windows.Forms.Timer tmrArrayList in tmpArrayList)
				{
					tmrArrayList.Enabled = true;
				}
				return false;
			}
		}
		/// <summary>
		/// Tears the program down: sets the quit flag, closes streams, closes forms other than the
		/// main form, stops timers, disposes disposable controls and clears the tables. Setting
		/// quitFlag first keeps error dialogs quiet during the teardown.
		/// </summary>
		public void CloseProgram()
		{
			quitFlag = true;
			shownForm = null;
			if (CEnhancedObject.htShemotAzamim != null)
				CEnhancedObject.htShemotAzamim.Clear();
			// Every value in htStreams is cast to IStream before it is closed; the table is
			// cleared once all entries are closed.
			foreach (DictionaryEntry de in htStreams)
			{
				IStream sStream = (IStream)de.Value;
				sStream.Close();
			}
			htStreams.Clear();
			object ctl;
			foreach (DictionaryEntry de in htControls)
			{
				ctl = de.Value;
				// The main form is skipped here, so a call made while it is closing does not close
				// it a second time.
				if (ctl is CEnhancedForm && ctl != this.mainForm)
					((CEnhancedForm)ctl).Close();
				else if (ctl is System.Windows.Forms.Timer)
					((System.Windows.Forms.Timer)ctl).Enabled = false;
				// A failing Dispose is swallowed so the loop still reaches the remaining controls.
				try
				{
					if (ctl != null && ctl is System.IDisposable)
						((System.IDisposable)ctl).Dispose();
				}
				catch
				{ }
			}
			// htControls is cleared only after the loop, because removing entries during the
			// foreach would invalidate the enumeration.
			htControls.Clear();
			GC.Collect();
			Cursor.Current = Cursors.Default;
		}
		//var
		string[] var__main_args;
		/// <summary>
		/// One shared generator serves every random position, speed, direction and bounce angle.
		/// </summary>
		private Random rnd = new Random();
		/// <summary>
		/// Folder prefix inserted between b4pdir and "\" in the graphics paths; __main_app_start
		/// sets it to "", so images load from b4pdir itself.
		/// </summary>
		private string var__main_dirgrafik = "";
		/// <summary>
		/// Number of timer ticks since the round started, stored as text; the retry button resets
		/// it to "0".
		/// </summary>
		private string var__main_tick = "";
		private string var__main_vplay = "";
		/// <summary>
		/// Hit count shown as "Hit" on the counter label.
		/// </summary>
		private string var__main_treffer = "";
		/// <summary>
		/// Points added to the lost count for each collision not involving sprite index 1;
		/// __main_spielmodus sets it to 1, 2 or 3 by mode.
		/// </summary>
		private string var__main_punkte = "";
		/// <summary>
		/// "true" allows special sprites to appear; the classic mode sets "false".
		/// </summary>
		private string var__main_showsprite = "";
		/// <summary>
		/// Lost count shown as "Lost" on the counter label.
		/// </summary>
		private string var__main_spcolision = "";
		/// <summary>
		/// Tick at which the vibration LED is switched off again, set to the tick of an explosion
		/// plus 2.
		/// </summary>
		private string var__main_vibratetick = "";
		/// <summary>
		/// Tick count after which a round ends: 700 or 1000, depending on the mode.
		/// </summary>
		private string var__main_spielzeit = "";
		/// <summary>
		/// Round number; __main_roundcontrol raises it by one at the end of every round.
		/// </summary>
		private string var__main_level = "";
		private string var__main_dirsound = "";
//form
private CEnhancedForm __main_form1;
//panel
private CEnhancedPanel __main_ctlpanel2;
//radiobutton
private CEnhancedRadioBtn __main_rbtn3;
//radiobutton
private CEnhancedRadioBtn __main_rbtn1;
//radiobutton
private CEnhancedRadioBtn __main_rbtn2;
//panel
private CEnhancedPanel __main_ctlpanel;
//imagebutton
private CEnhancedImageButton __main_btnretry;
//button
private CEnhancedButton __main_button1;
//panel
private CEnhancedPanel __main_panel2;
//label
private CEnhancedLabel __main_counter;
//label
private CEnhancedLabel __main_w;
//timer
private CEnhancedTimer __main_timer1;
//Sprite
private Sprite __main_explodesprite;
//GameWindow
private GameWindow __main_gw;
//Sprite
private Sprite __main_spr2;
//Sprite
private Sprite __main_spr0;
//Sprite
private Sprite __main_spr1;
//Sprite
private Sprite __main_spriteball;
//Sprite
private Sprite __main_special_sprite;
//Sprite
private Sprite __main_gegner;
//Sprite
private Sprite __main_explodesprite2;
//Speaker
private Speaker __main_speaker;
//Sound
private Sound __main_wav1;
//Sound
private Sound __main_wav2;
//Sound
private Sound __main_wav3;
//Sound
private Sound __main_wav4;
//LEDs
private LEDs.LEDs __main_ledvibr;
		/// <summary>
		/// Registers the handler delegates by name and then builds the form and its controls in
		/// parent-first order. Each control is added to its parent's Controls and to htControls
		/// under the same name that it stores in its name field.
		/// </summary>
		private void initialize()
		{
			// The keys match the handler method names, and Hashtable.Add throws on a duplicate
			// key, so this method can run only once per instance.
			htSubs.Add("__main_gw_collisionmouse", new del0(__main_gw_collisionmouse));
			htSubs.Add("__main_gw_collisionedge", new del0(__main_gw_collisionedge));
			htSubs.Add("__main_decision_procedure", new del0(__main_decision_procedure));
			htSubs.Add("__main_explosion", new del1(__main_explosion));
			htSubs.Add("__main_spielmodus", new del0(__main_spielmodus));
			htSubs.Add("__main_gw_nocollisionmouse", new del0(__main_gw_nocollisionmouse));
			htSubs.Add("__main_setinviroment", new del0(__main_setinviroment));
			htSubs.Add("__main_roundcontrol", new del0(__main_roundcontrol));
			htSubs.Add("__main_timer1_tick", new del0(__main_timer1_tick));
			htSubs.Add("__main_app_start", new del0(__main_app_start));
			htSubs.Add("__main_makespecial_sprite", new del0(__main_makespecial_sprite));
			htSubs.Add("__main_makegegner", new del0(__main_makegegner));
			htSubs.Add("__main_setsound", new del0(__main_setsound));
			htSubs.Add("__main_physics", new del2(__main_physics));
			htSubs.Add("__main_gw_collision", new del0(__main_gw_collision));
			htSubs.Add("__main_btnretry_click", new del0(__main_btnretry_click));
			htSubs.Add("__main_button1_click", new del0(__main_button1_click));
			__main_form1 = new CEnhancedForm(this);
			__main_form1.name = "__main_form1";
			__main_form1.Text = "Form1";
			__main_form1.BackColor = Color.FromArgb(220, 220, 220);
			// Paints the form's whole area with its background colour before any child control is
			// added.
			__main_form1.graphics.FillRectangle(new SolidBrush(__main_form1.BackColor), 0, 0, __main_form1.Width, __main_form1.Height);
			__main_form1.AddEvents();
			htControls.Add("__main_form1", __main_form1);
			// Right-hand panel holding the three mode radio buttons; it sits at x 220 beside
			// __main_ctlpanel and stays hidden until __main_roundcontrol shows it.
			__main_ctlpanel2 = new CEnhancedPanel(this);
			__main_ctlpanel2.name = "__main_ctlpanel2";
			__main_ctlpanel2.Left = 220;
			__main_ctlpanel2.Top = 165;
			__main_ctlpanel2.Width = 250;
			__main_ctlpanel2.Height = 185;
			__main_ctlpanel2.BackColor = Color.Black;
			__main_ctlpanel2.Enabled = true;
			__main_ctlpanel2.Visible = false;
			__main_ctlpanel2.AddEvents();
			__main_form1.Controls.Add(__main_ctlpanel2);
			htControls.Add("__main_ctlpanel2", __main_ctlpanel2);
			__main_rbtn3 = new CEnhancedRadioBtn(this);
			__main_rbtn3.name = "__main_rbtn3";
			__main_rbtn3.Left = 10;
			__main_rbtn3.Top = 125;
			__main_rbtn3.Width = 125;
			__main_rbtn3.Height = 35;
			__main_rbtn3.Text = "burst";
			__main_rbtn3.BackColor = Color.Black;
			__main_rbtn3.ForeColor = Color.White;
			__main_rbtn3.Enabled = true;
			__main_rbtn3.Visible = true;
			__main_rbtn3.Checked = false;
			__main_rbtn3.Font = new Font(__main_rbtn3.Font.Name, 9, __main_rbtn3.Font.Style);
			__main_rbtn3.AddEvents();
			__main_ctlpanel2.Controls.Add(__main_rbtn3);
			htControls.Add("__main_rbtn3", __main_rbtn3);
			__main_rbtn1 = new CEnhancedRadioBtn(this);
			__main_rbtn1.name = "__main_rbtn1";
			__main_rbtn1.Left = 10;
			__main_rbtn1.Top = 30;
			__main_rbtn1.Width = 115;
			__main_rbtn1.Height = 35;
			__main_rbtn1.Text = "clasic";
			__main_rbtn1.BackColor = Color.Black;
			__main_rbtn1.ForeColor = Color.White;
			__main_rbtn1.Enabled = true;
			__main_rbtn1.Visible = true;
			__main_rbtn1.Checked = false;
			__main_rbtn1.Font = new Font(__main_rbtn1.Font.Name, 9, __main_rbtn1.Font.Style);
			__main_rbtn1.AddEvents();
			__main_ctlpanel2.Controls.Add(__main_rbtn1);
			htControls.Add("__main_rbtn1", __main_rbtn1);
			__main_rbtn2 = new CEnhancedRadioBtn(this);
			__main_rbtn2.name = "__main_rbtn2";
			__main_rbtn2.Left = 10;
			__main_rbtn2.Top = 80;
			__main_rbtn2.Width = 125;
			__main_rbtn2.Height = 35;
			__main_rbtn2.Text = "normal";
			__main_rbtn2.BackColor = Color.Black;
			__main_rbtn2.ForeColor = Color.White;
			__main_rbtn2.Enabled = true;
			__main_rbtn2.Visible = true;
			// "normal" starts checked, so a player who changes nothing gets mode 2 in
			// __main_spielmodus.
			__main_rbtn2.Checked = true;
			__main_rbtn2.Font = new Font(__main_rbtn2.Font.Name, 9, __main_rbtn2.Font.Style);
			__main_rbtn2.AddEvents();
			__main_ctlpanel2.Controls.Add(__main_rbtn2);
			htControls.Add("__main_rbtn2", __main_rbtn2);
			// Left-hand panel holding the start/retry button; it is hidden until
			// __main_roundcontrol shows it between rounds.
			__main_ctlpanel = new CEnhancedPanel(this);
			__main_ctlpanel.name = "__main_ctlpanel";
			__main_ctlpanel.Left = 0;
			__main_ctlpanel.Top = 165;
			__main_ctlpanel.Width = 220;
			__main_ctlpanel.Height = 185;
			__main_ctlpanel.BackColor = Color.Black;
			__main_ctlpanel.Enabled = true;
			__main_ctlpanel.Visible = false;
			__main_ctlpanel.AddEvents();
			__main_form1.Controls.Add(__main_ctlpanel);
			htControls.Add("__main_ctlpanel", __main_ctlpanel);
			__main_btnretry = new CEnhancedImageButton(this);
			__main_btnretry.name = "__main_btnretry";
			__main_btnretry.Left = 10;
			__main_btnretry.Top = 35;
			__main_btnretry.Width = 185;
			__main_btnretry.Height = 95;
			__main_btnretry.Text = "---";
			__main_btnretry.BackColor = Color.FromArgb(212, 208, 200);
			__main_btnretry.ForeColor = Color.White;
			__main_btnretry.imageMode = "cStretchImage";
			__main_btnretry.Transparent = true;
			__main_btnretry.Enabled = true;
			__main_btnretry.Visible = true;			
			// The button's face image is read from an embedded resource rather than from b4pdir.
			__main_btnretry.MyBitmap = Other.GetBitmapFromResource(@"b4p.ButtonBlack.png");
			__main_btnretry.Font = new Font(__main_btnretry.Font.Name, 8, __main_btnretry.Font.Style);
			__main_btnretry.AddEvents();
			__main_ctlpanel.Controls.Add(__main_btnretry);
			htControls.Add("__main_btnretry", __main_btnretry);
			__main_button1 = new CEnhancedButton(this);
			__main_button1.name = "__main_button1";
			__main_button1.Left = 330;
			__main_button1.Top = 65;
			__main_button1.Width = 125;
			__main_button1.Height = 55;
			__main_button1.Text = "Button1";
			__main_button1.BackColor = Color.FromArgb(212, 208, 200);
			__main_button1.ForeColor = Color.Black;
			__main_button1.Enabled = true;
			// This button is hidden; its click handler only switches the vibration LED off.
			__main_button1.Visible = false;
			__main_button1.Font = new Font(__main_button1.Font.Name, 9, __main_button1.Font.Style);
			__main_button1.AddEvents();
			__main_form1.Controls.Add(__main_button1);
			htControls.Add("__main_button1", __main_button1);
			// Top bar, 480 wide and 45 high, holding the score label; the game window is placed
			// just below the label's 35-pixel height.
			__main_panel2 = new CEnhancedPanel(this);
			__main_panel2.name = "__main_panel2";
			__main_panel2.Left = 0;
			__main_panel2.Top = 0;
			__main_panel2.Width = 480;
			__main_panel2.Height = 45;
			__main_panel2.BackColor = Color.Black;
			__main_panel2.Enabled = true;
			__main_panel2.Visible = true;
			__main_panel2.AddEvents();
			__main_form1.Controls.Add(__main_panel2);
			htControls.Add("__main_panel2", __main_panel2);
			__main_counter = new CEnhancedLabel(this);
			__main_counter.name = "__main_counter";
			__main_counter.Left = 5;
			__main_counter.Top = 5;
			__main_counter.Width = 315;
			__main_counter.Height = 35;
			__main_counter.Text = "";
			__main_counter.BackColor = Color.FromArgb(220, 220, 220);
			__main_counter.ForeColor = Color.White;
			__main_counter.Enabled = true;
			__main_counter.Visible = true;
			__main_counter.Transparent = true;
			__main_counter.Font = new Font(__main_counter.Font.Name, 9, __main_counter.Font.Style);
			__main_panel2.Controls.Add(__main_counter);
			htControls.Add("__main_counter", __main_counter);
			// Hidden label that __main_physics fills with the last computed angle.
			__main_w = new CEnhancedLabel(this);
			__main_w.name = "__main_w";
			__main_w.Left = 0;
			__main_w.Top = 5;
			__main_w.Width = 75;
			__main_w.Height = 25;
			__main_w.Text = " ";
			__main_w.BackColor = Color.FromArgb(220, 220, 220);
			__main_w.ForeColor = Color.Black;
			__main_w.Enabled = true;
			__main_w.Visible = false;
			__main_w.Transparent = false;
			__main_w.Font = new Font(__main_w.Font.Name, 9, __main_w.Font.Style);
			__main_form1.Controls.Add(__main_w);
			htControls.Add("__main_w", __main_w);
			// The timer starts disabled, and its 500 ms interval is replaced by 50 or 30 ms in
			// __main_spielmodus before play.
			__main_timer1 = new CEnhancedTimer(this);
			__main_timer1.name = "__main_timer1";
			__main_timer1.Enabled = false;
			__main_timer1.Interval = 500;
			__main_timer1.AddEvents();
			htControls.Add("__main_timer1", __main_timer1);
		}		
		private string __main_button1_click()
		{
			try
			{
				__main_ledvibr.DeActivateLed(1);
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_button1_click");
				return "";
			}
		}
		/// <summary>
		/// Starts the next round. Within rounds 1 to 3 it resumes play with the chosen mode. After
		/// round 3 it disposes the game window, resets the counters and calls __main_app_start
		/// again to rebuild the whole game.
		/// </summary>
		private string __main_btnretry_click()
		{
			try
			{
				__main_timer1.Enabled = true;
				__main_ctlpanel.Visible = false;
				__main_ctlpanel2.Visible = false;
				// The mode is read before the tick reset, so the timer interval and play time are
				// in place for the new round.
				__main_spielmodus();
				var__main_tick = "0";
				// The level was already raised by __main_roundcontrol, so a value above 3 means
				// the third round has just ended.
				if ((var__main_level == "" ? 0 : double.Parse(var__main_level, cul)) > 3)
				{
					__main_timer1.Enabled = false;
					if (htControls["__main_gw"] != null)
						((SpriteLibrary.GameWindow)htControls["__main_gw"]).Dispose();
					var__main_treffer = "0";
					var__main_spcolision = "0";
					// Level is set to "0" because __main_roundcontrol, reached through
					// __main_app_start, adds one and the new game shows "Start Round 1".
					var__main_level = "0";
					__main_counter.Text = "Neuer Versuch";
					__main_app_start();
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_btnretry_click");
				return "";
			}
		}
		/// <summary>
		/// Scores a collision between the two sprites the game window reports. A collision that
		/// involves sprite index 1 counts as a hit; any other collision adds the mode's points to
		/// the lost count. The special sprite adds a bonus either way and selects the larger
		/// explosion.
		/// </summary>
		private string __main_gw_collision()
		{
			string var__main_auswahlexp = "";
			try
			{
				__main_spr1.Value = ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Sprite1;
				__main_spr2.Value = ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Sprite2;
				// Collisions that involve an explosion sprite are ignored, so an explosion never
				// scores or removes anything.
				if (__main_spr1.ID == "exp" || __main_spr2.ID == "exp")
				{
					return "";
				}
				// Every sprite other than index 1 that takes part in a collision is marked, and
				// the marked sprites are removed at the next 50-tick step in
				// __main_decision_procedure.
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr1.Value) != 1)
				{
					__main_spr1.MarkedForDelete = true;
				}
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr2.Value) != 1)
				{
					__main_spr2.MarkedForDelete = true;
				}
				var__main_auswahlexp = "1";
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr1.Value) == 1 || ((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr2.Value) == 1)
				{
					// A normal hit adds 1; with the special sprite the next line adds 3 more, so 5
					// hits become 9.
					var__main_treffer = ((var__main_treffer == "" ? 0 : double.Parse(var__main_treffer, cul)) + 1).ToString(cul);
					if (__main_spr1.ID == "SSP" || __main_spr2.ID == "SSP")
					{
						var__main_treffer = ((var__main_treffer == "" ? 0 : double.Parse(var__main_treffer, cul)) + 3).ToString(cul);
						__main_special_sprite.MarkedForDelete = true;
						// A lifetime of zero together with the delete mark takes the special
						// sprite out of play.
						__main_special_sprite.LifeTimeCounter = 0;
						var__main_auswahlexp = "2";
					}
				}
				else
				{
					// Example in mode 3: a lost count of 4 becomes 7, and if the special sprite
					// was involved the next step adds 2 more to reach 9.
					var__main_spcolision = ((var__main_spcolision == "" ? 0 : double.Parse(var__main_spcolision, cul)) + (var__main_punkte == "" ? 0 : double.Parse(var__main_punkte, cul))).ToString(cul);
					if (__main_spr1.ID == "SSP" || __main_spr2.ID == "SSP")
					{
						var__main_spcolision = ((var__main_spcolision == "" ? 0 : double.Parse(var__main_spcolision, cul)) + 2).ToString(cul);
						__main_special_sprite.MarkedForDelete = true;
						__main_special_sprite.LifeTimeCounter = 0;
						var__main_auswahlexp = "2";
					}
				}
				// The explosion is placed with __main_spr1 and __main_spr2 as they are when this
				// call is made.
				__main_explosion(var__main_auswahlexp);
				__main_counter.Text = "Hit = " + var__main_treffer + "   Lost = " + var__main_spcolision;
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_gw_collision");
				return "";
			}
		}
		/// <summary>
		/// Returns the direction of the vector (sx, sy) in degrees from 0 up to 360, as text, and
		/// also shows it on the hidden __main_w label. Atan alone gives only -90 to 90 degrees, so
		/// the three checks below shift the result into the correct quadrant.
		/// </summary>
		private string __main_physics(string var__main_sx, string var__main_sy)
		{
			string var__main_w = "";
			try
			{
				// When sx is 0 the division gives an infinity, so Atan returns plus or minus pi/2
				// and (0, 5) comes out as 90 degrees.
				var__main_w = (Math.Atan((var__main_sy == "" ? 0 : double.Parse(var__main_sy, cul)) / (var__main_sx == "" ? 0 : double.Parse(var__main_sx, cul)))).ToString(cul);
				// With both inputs zero or empty, 0/0 gives NaN, and this check replaces it with
				// 0.
				if (LCompareEqual(var__main_sx, "0") && LCompareEqual(var__main_sy, "0"))
				{
					var__main_w = "0";
				}
				// Example: (-1, 1) gives Atan(-1) = -0.785, and adding pi gives 2.356, which is
				// 135 degrees.
				if ((var__main_sx == "" ? 0 : double.Parse(var__main_sx, cul)) < 0)
				{
					if ((var__main_sy == "" ? 0 : double.Parse(var__main_sy, cul)) >= 0)
					{
						var__main_w = ((var__main_w == "" ? 0 : double.Parse(var__main_w, cul)) + 3.14159265358979).ToString(cul);
					}
				}
				// Example: (-1, -1) gives Atan(1) = 0.785, and adding pi gives 3.927, which is 225
				// degrees.
				if ((var__main_sx == "" ? 0 : double.Parse(var__main_sx, cul)) < 0)
				{
					if ((var__main_sy == "" ? 0 : double.Parse(var__main_sy, cul)) < 0)
					{
						var__main_w = ((var__main_w == "" ? 0 : double.Parse(var__main_w, cul)) + 3.14159265358979).ToString(cul);
					}
				}
				// Example: (1, -1) gives Atan(-1) = -0.785, and adding 2 pi gives 5.498, which is
				// 315 degrees.
				if ((var__main_sx == "" ? 0 : double.Parse(var__main_sx, cul)) >= 0)
				{
					if ((var__main_sy == "" ? 0 : double.Parse(var__main_sy, cul)) < 0)
					{
						var__main_w = (6.28318530717958 + (var__main_w == "" ? 0 : double.Parse(var__main_w, cul))).ToString(cul);
					}
				}
				// Radians are converted to degrees last, after all quadrant shifts have been made
				// in radians.
				var__main_w = ((var__main_w == "" ? 0 : double.Parse(var__main_w, cul)) * 180 / 3.14159265358979).ToString(cul);
				__main_w.Text = var__main_w;
				return var__main_w;
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_physics");
				return "";
			}
		}
		/// <summary>
		/// Recreates the speaker and the four effect sounds and loads their wave files. The speaker
		/// is opened before the sounds load.
		/// </summary>
		private string __main_setsound()
		{
			try
			{
				// Each object is unregistered from htShemotAzamim before it is replaced, so
				// repeated calls after a restart keep one name entry per object; the speaker and
				// sounds it replaces are disposed, which closes the old speaker.
				if (this.htControls["__main_speaker"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_speaker"]);
				if (this.__main_speaker != null)
					this.__main_speaker.Dispose();
				this.__main_speaker = new Speaker();
				this.htControls["__main_speaker"] = this.__main_speaker;
				CEnhancedObject.htShemotAzamim[__main_speaker] = "__main_speaker";
				if (this.htControls["__main_wav1"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_wav1"]);
				if (this.__main_wav1 != null)
					this.__main_wav1.Dispose();
				this.__main_wav1 = new Sound();
				this.htControls["__main_wav1"] = this.__main_wav1;
				CEnhancedObject.htShemotAzamim[__main_wav1] = "__main_wav1";
				if (this.htControls["__main_wav2"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_wav2"]);
				if (this.__main_wav2 != null)
					this.__main_wav2.Dispose();
				this.__main_wav2 = new Sound();
				this.htControls["__main_wav2"] = this.__main_wav2;
				CEnhancedObject.htShemotAzamim[__main_wav2] = "__main_wav2";
				if (this.htControls["__main_wav3"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_wav3"]);
				if (this.__main_wav3 != null)
					this.__main_wav3.Dispose();
				this.__main_wav3 = new Sound();
				this.htControls["__main_wav3"] = this.__main_wav3;
				CEnhancedObject.htShemotAzamim[__main_wav3] = "__main_wav3";
				if (this.htControls["__main_wav4"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_wav4"]);
				if (this.__main_wav4 != null)
					this.__main_wav4.Dispose();
				this.__main_wav4 = new Sound();
				this.htControls["__main_wav4"] = this.__main_wav4;
				CEnhancedObject.htShemotAzamim[__main_wav4] = "__main_wav4";
				// Opens the output at 44100 Hz, 16 bits, mono, with no music channels and 16 sound
				// channels.
				this.__main_speaker.open(44100, 16, false, 0, 16);
				// The sound files are read from b4pdir joined with the sound folder prefix, which
				// __main_app_start sets to "".
				this.__main_wav1.load(b4pdir + var__main_dirsound + "\\" + "Bumm.wav");
				this.__main_wav2.load(b4pdir + var__main_dirsound + "\\" + "klong.wav");
				this.__main_wav3.load(b4pdir + var__main_dirsound + "\\" + "explode2.wav");
				this.__main_wav4.load(b4pdir + var__main_dirsound + "\\" + "Laser.wav");
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_setsound");
				return "";
			}
		}
		/// <summary>
		/// Adds one enemy sprite at a random place inside the game window, with a random speed and
		/// heading. __main_decision_procedure calls it every 50 ticks.
		/// </summary>
		private string __main_makegegner()
		{
			try
			{
				if (this.htControls["__main_gegner"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_gegner"]);
				// Arguments follow the Sprite constructor's order and are passed as they stand for
				// the animated enemy image.
				this.__main_gegner = new Sprite(b4pdir + var__main_dirgrafik + "\\" + "newStars.gif",
							   8, 18, 18, 8);
				this.htControls["__main_gegner"] = this.__main_gegner;
				CEnhancedObject.htShemotAzamim[__main_gegner] = "__main_gegner";
				__main_gegner.FrameSpeed = 1;
				// Random.Next excludes its upper bound, so on a 480-wide window X falls between 0
				// and 449, which keeps the sprite clear of the right edge.
				__main_gegner.X = rnd.Next(0, ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Width - 30);
				__main_gegner.Y = rnd.Next(0, ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Height - 30);
				// Speed 1 to 15 and heading 0 to 359 degrees.
				__main_gegner.Velocity = rnd.Next(1, 16);
				__main_gegner.Direction = rnd.Next(0, 360);
				__main_gegner.IsCollider = true;
				// Because enemies appear only at multiples of 50, the enemy added at tick 150 is
				// the one created without collisions.
				if (LCompareEqual(var__main_tick, "150"))
				{
					__main_gegner.IsCollider = false;
				}
				__main_gegner.ID = "Gegner";
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteAdd(__main_gegner.Value);
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_makegegner");
				return "";
			}
		}
		/// <summary>
		/// Adds the special sprite marked "SSP" with a lifetime of 100 at a random place, speed 1
		/// to 7 and heading. __main_gw_collision awards bonus points for it and ends it early by
		/// setting its lifetime to 0.
		/// </summary>
		private string __main_makespecial_sprite()
		{
			try
			{
				if (this.htControls["__main_special_sprite"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_special_sprite"]);
				this.__main_special_sprite = new Sprite(b4pdir + var__main_dirgrafik + "\\" + "Lava.gif",
							   8, 39, 39, 8);
				this.htControls["__main_special_sprite"] = this.__main_special_sprite;
				CEnhancedObject.htShemotAzamim[__main_special_sprite] = "__main_special_sprite";
				__main_special_sprite.IsActive = true;
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteAdd(__main_special_sprite.Value);
				__main_special_sprite.LifeTimeCounter = 100;
				__main_special_sprite.FrameSpeed = 1;
				__main_special_sprite.X = rnd.Next(0, ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Width - 30);
				__main_special_sprite.Y = rnd.Next(0, ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Height - 30);
				__main_special_sprite.Velocity = rnd.Next(1, 8);
				__main_special_sprite.Direction = rnd.Next(0, 360);
				__main_special_sprite.ID = "SSP";
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_makespecial_sprite");
				return "";
			}
		}
		/// <summary>
		/// Builds a fresh game: shows the form, lays out the panels, creates the game window and
		/// every sprite, sound and LED object, and then ends in __main_roundcontrol. That call
		/// raises the level and shows the start panels. The retry button calls this method again
		/// after the third round.
		/// </summary>
		private string __main_app_start()
		{
			try
			{
				__main_form1.show();
				__main_setinviroment();
				// Both folder prefixes are cleared before any path is built, so every asset loads
				// directly from b4pdir.
				var__main_dirgrafik = "";
				var__main_dirsound = "";
				string tmp__main_gw = "__main_gw";  
				if (htControls[tmp__main_gw] != null)
					CEnhancedObject.htShemotAzamim.Remove(htControls[tmp__main_gw]);
				// The game window is placed just below the score label. Example: on a 480 by 640
				// screen it is 480 wide and 640 - 52 - 35 = 553 high with scaleY at 1.
				htControls[tmp__main_gw] = new SpriteLibrary.GameWindow((Control)CEnhancedObject.GetControlStringOrRef("main", "Form1"), 0, __main_counter.Height,
						  (int)(Screen.PrimaryScreen.Bounds.Width / fixX),
						  (int)((Screen.PrimaryScreen.Bounds.Height - (52 * scaleY)) / fixY - (35)));
				CEnhancedObject.htShemotAzamim[(SpriteLibrary.GameWindow)htControls[tmp__main_gw]] = tmp__main_gw;
				// Any older game window's name entry is removed above, so the new window takes its
				// name and events without a duplicate entry.
				CEnhancedObject.AddEventsForUnknownControls((SpriteLibrary.GameWindow)htControls[tmp__main_gw], tmp__main_gw);
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).DrawBackgroundImage(b4pdir + var__main_dirgrafik + "\\" + "bg_baum2.jpg");
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SetTransparentColor1(Color.Black);
				if (this.htControls["__main_explodesprite"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_explodesprite"]);
				this.__main_explodesprite = new Sprite(b4pdir + var__main_dirgrafik + "\\" + "explode.gif",
							   5, 44, 44, 5);
				this.htControls["__main_explodesprite"] = this.__main_explodesprite;
				CEnhancedObject.htShemotAzamim[__main_explodesprite] = "__main_explodesprite";
				__main_explodesprite.FrameSpeed = 1;
				__main_explodesprite.IsActive = false;
				// The ID "exp" makes __main_gw_collision ignore this sprite, and it stays inactive
				// until __main_explosion gives it a lifetime.
				__main_explodesprite.ID = "exp";
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteAdd(__main_explodesprite.Value);
				if (this.htControls["__main_spr0"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_spr0"]);
				// Empty sprites used as holders that the collision handlers fill through Value
				// with the sprites reported by the game window.
				this.__main_spr0 = new SpriteLibrary.Sprite();
				this.htControls["__main_spr0"] = this.__main_spr0;
				CEnhancedObject.htShemotAzamim[__main_spr0] = "__main_spr0";
				if (this.htControls["__main_spr1"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_spr1"]);
				this.__main_spr1 = new SpriteLibrary.Sprite();
				this.htControls["__main_spr1"] = this.__main_spr1;
				CEnhancedObject.htShemotAzamim[__main_spr1] = "__main_spr1";
				if (this.htControls["__main_spr2"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_spr2"]);
				this.__main_spr2 = new SpriteLibrary.Sprite();
				this.htControls["__main_spr2"] = this.__main_spr2;
				CEnhancedObject.htShemotAzamim[__main_spr2] = "__main_spr2";
				if (this.htControls["__main_ledvibr"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_ledvibr"]);
				this.__main_ledvibr = new LEDs.LEDs();
				this.htControls["__main_ledvibr"] = this.__main_ledvibr;
				CEnhancedObject.htShemotAzamim[__main_ledvibr] = "__main_ledvibr";
				if (this.htControls["__main_spriteball"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_spriteball"]);
				// The ball starts at the window's centre, for example (240, 276) on a 480 by 553
				// window, with a random speed and heading.
				this.__main_spriteball = new Sprite(b4pdir + var__main_dirgrafik + "\\" + "Kugel4.gif",
							   1, 20, 20, 1);
				this.htControls["__main_spriteball"] = this.__main_spriteball;
				CEnhancedObject.htShemotAzamim[__main_spriteball] = "__main_spriteball";
				__main_spriteball.Velocity = rnd.Next(1, 16);
				__main_spriteball.Direction = rnd.Next(0, 360);
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteAdd(__main_spriteball.Value);
				__main_spriteball.X = (int)(((SpriteLibrary.GameWindow)htControls["__main_gw"]).Width / 2.0);
				__main_spriteball.Y = (int)(((SpriteLibrary.GameWindow)htControls["__main_gw"]).Height / 2.0);
				if (this.htControls["__main_explodesprite2"] != null)
					this.CEnhancedObject.htShemotAzamim.Remove(this.htControls["__main_explodesprite2"]);
				this.__main_explodesprite2 = new Sprite(b4pdir + var__main_dirgrafik + "\\" + "newExplosion2.gif",
							   16, 59, 60, 16);
				this.htControls["__main_explodesprite2"] = this.__main_explodesprite2;
				CEnhancedObject.htShemotAzamim[__main_explodesprite2] = "__main_explodesprite2";
				__main_explodesprite2.FrameSpeed = 1;
				__main_explodesprite2.IsActive = false;
				__main_explodesprite2.ID = "exp";
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteAdd(__main_explodesprite2.Value);
				// The timer is switched on here, but __main_roundcontrol below switches it off
				// again at once and waits for the start button.
				__main_timer1.Enabled = true;
				__main_roundcontrol();
				__main_setsound();
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_app_start");
				return "";
			}
		}
		/// <summary>
		/// Calls the game window's Tick, counts one more tick and then applies the timed rules in
		/// __main_decision_procedure.
		/// </summary>
		private string __main_timer1_tick()
		{
			try
			{
				((SpriteLibrary.GameWindow)htControls["__main_gw"]).Tick();
				var__main_tick = ((var__main_tick == "" ? 0 : double.Parse(var__main_tick, cul)) + 1).ToString(cul);
				__main_decision_procedure();
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_timer1_tick");
				return "";
			}
		}
		/// <summary>
		/// Closes a round. It stops the timer, shows the panels, raises the level and labels the
		/// button with the next round. At the end of rounds 2 and 3, and after round 3, it plays
		/// one sound when the hits beat the lost count and another when they do not. After the
		/// first call the mode panel is shown again only at level 1 and above 3.
		/// </summary>
		private string __main_roundcontrol()
		{
			try
			{
				// The LED calls run only when cPPC is "true", as set in the constructor.
				if (cPPC.ToLower(cul) == "true")
				{
					__main_ledvibr.DeActivateLed(1);
				}
				__main_timer1.Enabled = false;
				__main_ctlpanel.Visible = true;
				__main_ctlpanel2.Visible = true;
				var__main_level = ((var__main_level == "" ? 0 : double.Parse(var__main_level, cul)) + 1).ToString(cul);
				__main_btnretry.Text = "Start Round " + var__main_level;
				// Example: level 2 or 3 hides the mode panel, so the mode chosen in round 1
				// carries through rounds 2 and 3.
				if ((var__main_level == "" ? 0 : double.Parse(var__main_level, cul)) > 1)
				{
					if ((var__main_level == "" ? 0 : double.Parse(var__main_level, cul)) <= 3)
					{
						__main_ctlpanel2.Visible = false;
						if ((var__main_treffer == "" ? 0 : double.Parse(var__main_treffer, cul)) > (var__main_spcolision == "" ? 0 : double.Parse(var__main_spcolision, cul)))
							Other.Sound(Path.Combine(b4pdir, b4pdir + var__main_dirsound + "\\" + "Aplaus.wav"));
						else
							Other.Sound(Path.Combine(b4pdir, b4pdir + var__main_dirsound + "\\" + "lachen.wav"));
					}
				}
				// Level 4 follows the third round; the button then reads "Try Again" and takes the
				// full-reset path in __main_btnretry_click.
				if ((var__main_level == "" ? 0 : double.Parse(var__main_level, cul)) > 3)
				{
					__main_btnretry.Text = "Try Again";
					if ((var__main_treffer == "" ? 0 : double.Parse(var__main_treffer, cul)) > (var__main_spcolision == "" ? 0 : double.Parse(var__main_spcolision, cul)))
					{
						Other.Sound(Path.Combine(b4pdir, b4pdir + var__main_dirsound + "\\" + "WomenCheer.WAV"));
					}
					else
					{
						Other.Sound(Path.Combine(b4pdir, b4pdir + var__main_dirsound + "\\" + "babycry.wav"));
					}
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_roundcontrol");
				return "";
			}
		}
		/// <summary>
		/// Fits the two start panels to the screen width and puts the mode panel on top.
		/// </summary>
		private string __main_setinviroment()
		{
			try
			{
				if (cPPC.ToLower(cul) == "true")
				{
					__main_ctlpanel.Width = (int)((Screen.PrimaryScreen.Bounds.Width / fixX) * fixX);
				}
				// With fixX at 1 and __main_ctlpanel.Left at 0, a 480-wide screen gives the mode
				// panel a width of 480.
				__main_ctlpanel2.Width = (int)(((Screen.PrimaryScreen.Bounds.Width / fixX) - __main_ctlpanel.Left) * fixX);
				__main_ctlpanel2.BringToFront();
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_setinviroment");
				return "";
			}
		}
		/// <summary>
		/// Turns the ball towards the game window's X and Y position and gives it a new random
		/// speed from 1 to 15.
		/// </summary>
		private string __main_gw_nocollisionmouse()
		{
			try
			{
				// The angle from __main_physics is parsed back from text and truncated to whole
				// degrees, so 134.9 becomes 134.
				__main_spriteball.Direction = (int)double.Parse(__main_physics((((SpriteLibrary.GameWindow)htControls["__main_gw"]).X - __main_spriteball.X).ToString(cul), (((SpriteLibrary.GameWindow)htControls["__main_gw"]).Y - __main_spriteball.Y).ToString(cul)), cul);
				__main_spriteball.Velocity = rnd.Next(1, 16);
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_gw_nocollisionmouse");
				return "";
			}
		}
		/// <summary>
		/// Reads the checked radio button and sets the scoring points, background, special-sprite
		/// flag, timer interval and play time for the round. When neither of the first two buttons
		/// is checked, the burst settings apply.
		/// </summary>
		private string __main_spielmodus()
		{
			try
			{
				if (__main_rbtn1.Checked)
				{
					var__main_punkte = "1";
					((SpriteLibrary.GameWindow)htControls["__main_gw"]).DrawBackgroundImage(b4pdir + var__main_dirgrafik + "\\" + "bg.jpg");
					var__main_showsprite = "false";
					// Example: 700 ticks at 50 ms give about 35 seconds of play.
					__main_timer1.Interval = 50;
					var__main_spielzeit = "700";
				}
				else if (__main_rbtn2.Checked)
				{
					var__main_punkte = "2";
					((SpriteLibrary.GameWindow)htControls["__main_gw"]).DrawBackgroundImage(b4pdir + var__main_dirgrafik + "\\" + "bg_Baum2.jpg");
					var__main_showsprite = "true";
					__main_timer1.Interval = 50;
					var__main_spielzeit = "700";
				}
				else
				{
					var__main_punkte = "3";
					((SpriteLibrary.GameWindow)htControls["__main_gw"]).DrawBackgroundImage(b4pdir + var__main_dirgrafik + "\\" + "bg_Baum2.jpg");
					var__main_showsprite = "true";
					// Burst mode ticks every 30 ms for 1000 ticks, about 30 seconds, and scores 3
					// lost points per collision.
					__main_timer1.Interval = 30;
					var__main_spielzeit = "1000";
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_spielmodus");
				return "";
			}
		}
		/// <summary>
		/// Centres an explosion on the midpoint of the two colliding sprites and plays its sound.
		/// "1" selects the small explosion and "2" the large one; any other value only switches the
		/// LED on and sets the switch-off tick.
		/// </summary>
		private string __main_explosion(string var__main_auswahlexp)
		{
			try
			{
				if (cPPC.ToLower(cul) == "true")
				{
					__main_ledvibr.ActivateLed(1);
				}
				// The LED is switched off two ticks later: an explosion at tick 120 stores "122",
				// and __main_decision_procedure matches that value.
				var__main_vibratetick = ((var__main_tick == "" ? 0 : double.Parse(var__main_tick, cul)) + 2).ToString(cul);
				switch(var__main_auswahlexp)
				{
					case "1": 
						// Example: sprites at X 100 and 140 with an explosion 44 wide give (100 +
						// 140) / 2 - 22 = 98.
						__main_explodesprite.X = (int)(((double)__main_spr1.X + (double)__main_spr2.X) / fixX / 2 - (double)__main_explodesprite.Width / 2);
						__main_explodesprite.Y = (int)(((double)__main_spr1.Y + (double)__main_spr2.Y) / fixY / 2 - (double)__main_explodesprite.Height / 2);
						__main_explodesprite.CurrentFrame = 0;
						// Lifetimes of 5 and 8 set how long each explosion stays in play.
						__main_explodesprite.LifeTimeCounter = 5;
						__main_speaker.playSound(__main_wav3.Value());
						break;
					case "2":
						__main_explodesprite2.X = (int)(((double)__main_spr1.X + (double)__main_spr2.X) / fixX / 2 - (double)__main_explodesprite2.Width / 2);
						__main_explodesprite2.Y = (int)(((double)__main_spr1.Y + (double)__main_spr2.Y) / fixY / 2 - (double)__main_explodesprite2.Height / 2);
						__main_explodesprite2.CurrentFrame = 0;
						__main_explodesprite2.LifeTimeCounter = 8;
						__main_speaker.playSound(__main_wav4.Value());
						break;
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_explosion");
				return "";
			}
		}
		/// <summary>
		/// Applies the tick-based rules in order: remove marked sprites and add an enemy, add a
		/// special sprite, end the round, and switch the LED off. The tick is parsed again for each
		/// rule, so all of them see the same count.
		/// </summary>
		private string __main_decision_procedure()
		{
			try
			{
				// Example: ticks 50, 100 and 150 pass this check, and ticks 51 to 99 do not.
				if (LCompareEqual(((var__main_tick == "" ? 0 : double.Parse(var__main_tick, cul)) % 50).ToString(cul), "0"))
				{
					((SpriteLibrary.GameWindow)htControls["__main_gw"]).DeleteMarkedSprites();
					__main_makegegner();
				}
				// At tick 300 or 600, with special sprites enabled, a new special sprite is added.
				if (LCompareEqual(((var__main_tick == "" ? 0 : double.Parse(var__main_tick, cul)) % 300).ToString(cul), "0") && LCompareEqual(var__main_showsprite, "true"))
				{
					__main_makespecial_sprite();
				}
				// The check is strictly greater, so with a play time of 700 the round ends on tick
				// 701.
				if ((var__main_tick == "" ? 0 : double.Parse(var__main_tick, cul)) > (var__main_spielzeit == "" ? 0 : double.Parse(var__main_spielzeit, cul)))
				{
					__main_roundcontrol();
				}
				// CompareEqual lets an unset switch-off tick match only a tick of "0".
				if (cPPC.ToLower(cul) == "true" && CompareEqual(var__main_vibratetick, var__main_tick))
				{
					__main_ledvibr.DeActivateLed(1);
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_decision_procedure");
				return "";
			}
		}
		/// <summary>
		/// Turns a sprite that reached an edge in a random direction chosen from the range for the
		/// reported edge code, and plays a sound. Sprite index 0 is ignored. Sprite index 1 gets
		/// one sound and every other sprite gets another.
		/// </summary>
		private string __main_gw_collisionedge()
		{
			string var__main_winkel = "";
			string var__main_winkel2 = "";
			string var__main_winkel3 = "";
			try
			{
				__main_spr0.Value = ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Sprite1;
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr0.Value) == 0)
				{
					return "";
				}
				// An edge code outside 1 to 8 leaves both bounds empty, so the random call below
				// returns 0 and the heading becomes 0.
				switch (((SpriteLibrary.GameWindow)htControls["__main_gw"]).Edge)
				{
					case 1:
						var__main_winkel = "135";
						var__main_winkel3 = "225";
						break;
					case 2:
						var__main_winkel = "180";
						var__main_winkel3 = "270";
						break;
					case 3:
						var__main_winkel = "225";
						var__main_winkel3 = "315";
						break;
					case 4:
						var__main_winkel = "270";
						var__main_winkel3 = "359";
						break;
					case 5:
						var__main_winkel = "0";
						var__main_winkel3 = "45";
						break;
					case 6:
						var__main_winkel = "0";
						var__main_winkel3 = "90";
						break;
					case 7:
						var__main_winkel = "45";
						var__main_winkel3 = "135";
						break;
					case 8:
						var__main_winkel = "90";
						var__main_winkel3 = "180";
						break;
				}
				// Random.Next excludes the upper bound; for edge 1 the heading is therefore a
				// whole number from 135 to 224.
				var__main_winkel2 = (rnd.Next((int)(var__main_winkel == "" ? 0 : double.Parse(var__main_winkel, cul)), (int)(var__main_winkel3 == "" ? 0 : double.Parse(var__main_winkel3, cul)))).ToString(cul);
				__main_spr0.Direction = (int)(var__main_winkel2 == "" ? 0 : double.Parse(var__main_winkel2, cul));
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr0.Value) == 1)
				{
					__main_speaker.playSound(__main_wav2.Value());
				}
				else
				{
					__main_speaker.playSound(__main_wav1.Value());
				}
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_gw_collisionedge");
				return "";
			}
		}
		/// <summary>
		/// Stops the ball when the game window reports sprite index 1; for any other sprite it does
		/// nothing.
		/// </summary>
		private string __main_gw_collisionmouse()
		{
			try
			{
				__main_spr0.Value = ((SpriteLibrary.GameWindow)htControls["__main_gw"]).Sprite1;
				if (((SpriteLibrary.GameWindow)htControls["__main_gw"]).SpriteIndex(__main_spr0.Value) != 1)
				{
					return "";
				}
				__main_spriteball.Velocity = 0;
				return "";
			}
			catch (Exception ex)
			{
				ShowError(ex, "__main_gw_collisionmouse");
				return "";
			}
		}
		/// <summary>
		/// Delegate shapes for subs with zero to three string arguments, and every sub returns a
		/// string; initialize stores its handlers as these types in htSubs.
		/// </summary>
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);
	}
}
