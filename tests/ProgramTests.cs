/*
 * Drives the game program from end to end through Game.Run. Tests reach its controls, sprites and
 * variables by their generated field names and raise their event handlers directly instead of
 * sending real input. Program variables are strings, held in fields named var__main_ plus the
 * lower-case name, so tests read and set them as strings. StartRound stops the timer and Place
 * zeroes a sprite's velocity, so each Tick a test raises is one step of the game loop with sprites
 * where the test put them. Spawning still runs through the program's own subs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using hssNET;
using SpriteLibrary;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class ProgramTests
	{
		/// <summary>
		/// The GameWindow is registered in htControls, and its WinForms control is its private gw
		/// field.
		/// </summary>
		static GameWindow Window(b4p p) => (GameWindow)p.htControls["__main_gw"];
		static _GameWindow Control(b4p p) => Get<_GameWindow>(Window(p), "gw");
		static CEnhancedTimer Timer(b4p p) => Get<CEnhancedTimer>(p, "__main_timer1");
		static Sprite Ball(b4p p) => Get<Sprite>(p, "__main_spriteball");
		static string Var(b4p p, string name) => Get<string>(p, "var__main_" + name);
		static void ClickStart(b4p p) => Raise(Get<CEnhancedImageButton>(p, "__main_btnretry"), "OnClick", EventArgs.Empty);
		/// <summary>
		/// Raising OnTick runs the timer's tick sub through its event hook, even while the timer is
		/// disabled.
		/// </summary>
		static void Tick(b4p p) => Raise(Timer(p), "OnTick", EventArgs.Empty);

		/// <summary>
		/// Starts a round in the mode of that radio button, with the timer left to the test's ticks.
		/// </summary>
		static void StartRound(b4p p, string mode = "__main_rbtn2")
		{
			Get<CEnhancedRadioBtn>(p, mode).Checked = true;
			ClickStart(p);
			// The timer is disabled after the click, so no real tick moves sprites between the
			// test's own ticks.
			Timer(p).Enabled = false;
		}

		static Sprite Place(Sprite sprite, int x, int y)
		{
			sprite.X = x;
			sprite.Y = y;
			// Zero velocity keeps the sprite where it is placed for the next tick.
			sprite.Velocity = 0;
			return sprite;
		}

		static Sprite NewStar(b4p p, int x, int y)
		{
			// makegegner stores the star it makes in __main_gegner, so this returns the newest
			// star.
			Call(p, "__main_makegegner");
			return Place(Get<Sprite>(p, "__main_gegner"), x, y);
		}

		static Sprite NewBonus(b4p p, int x, int y)
		{
			Call(p, "__main_makespecial_sprite");
			return Place(Get<Sprite>(p, "__main_special_sprite"), x, y);
		}

		[Fact]
		public void P1_StartShowsForm1WithTopBarGameWindowAndStartPanel()
		{
			Run(p =>
			{
				CEnhancedForm form = Get<CEnhancedForm>(p, "__main_form1");
				Assert.Same(form, p.mainForm);
				// b4pdir is the folder of the program's assembly.
				Assert.Equal(Path.GetDirectoryName(typeof(b4p).Assembly.Location), p.b4pdir);
				Assert.Equal("false", b4p.cPPC);
				// All four sounds are loaded at start, each at 8000 Hz.
				for (int i = 1; i <= 4; i++)
					Assert.Equal(8000u, Get<Sound>(p, "__main_wav" + i).frequency());
				Assert.True(form.Visible);
				Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);
				CEnhancedPanel bar = Get<CEnhancedPanel>(p, "__main_panel2");
				Assert.Equal(Color.Black, bar.BackColor);
				Assert.Same(bar, Get<CEnhancedLabel>(p, "__main_counter").Parent);
				Assert.Same(form, Control(p).Parent);
				// The game window sits below the 35-pixel top bar and spans the screen's width; it
				// is 87 pixels shorter than the screen.
				Assert.Equal(new Rectangle(0, 35, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height - 87), Control(p).Bounds);
				Color background = Get<Bitmap>(Control(p), "m_bmBackground").GetPixel(10, 10);
				// Only the green component of the background is checked, against a band of values.
				Assert.InRange(background.G, 0x60, 0x76);
				Assert.True(Get<CEnhancedPanel>(p, "__main_ctlpanel").Visible);
				Assert.Equal("Start Round 1", Get<CEnhancedImageButton>(p, "__main_btnretry").Text);
				Assert.True(Get<CEnhancedPanel>(p, "__main_ctlpanel2").Visible);
				Assert.Equal("clasic normal burst", Get<CEnhancedRadioBtn>(p, "__main_rbtn1").Text + " " + Get<CEnhancedRadioBtn>(p, "__main_rbtn2").Text + " " + Get<CEnhancedRadioBtn>(p, "__main_rbtn3").Text);
				Assert.False(Timer(p).Enabled);
			});
		}

		[Fact]
		public void P2_StartPlaysARoundThatMovesSpawnsAndBounces()
		{
			Run(p =>
			{
				ClickStart(p);
				// The click reaches the start sub through an EventSub, which sets sender to the
				// button's name.
				Assert.Equal("__main_btnretry", p.sender);
				Assert.True(Timer(p).Enabled);
				Assert.False(Get<CEnhancedPanel>(p, "__main_ctlpanel").Visible);
				Assert.False(Get<CEnhancedPanel>(p, "__main_ctlpanel2").Visible);
				Timer(p).Enabled = false;
				Sprite ball = Place(Ball(p), 100, 100);
				ball.Velocity = 5;
				ball.Direction = 0;
				// Velocity 5 at direction 0 moves the ball 5 to the right on each tick: 100 + 50 *
				// 5 = 350.
				for (int i = 0; i < 50; i++)
					Tick(p);
				Assert.Equal("50", Var(p, "tick"));
				Assert.Equal(350, ball.X);
				Assert.Equal(4, Window(p).SpritesCount());
				// The star is moved off the ball's path, and the ball is put near the right edge.
				// The next tick then bounces the ball to a leftward direction between 135 and 224,
				// and the bounce plays one sound.
				Place(Get<Sprite>(p, "__main_gegner"), 500, 500);
				Place(ball, Window(p).Width - 20, 300);
				Tick(p);
				Assert.InRange(ball.Direction, 135, 224);
				Assert.Equal(1u, Get<Speaker>(p, "__main_speaker").playingChannelSounds());
			});
		}

		[Fact]
		public void P3_CollisionsScoreAndExplode()
		{
			Run(p =>
			{
				StartRound(p);
				Place(Ball(p), 100, 100);
				Sprite star = NewStar(p, 100, 100);
				Tick(p);
				// Lost is still empty, so the label ends after "Lost = ".
				Assert.Equal("Hit = 1   Lost = ", Get<CEnhancedLabel>(p, "__main_counter").Text);
				Assert.True(star.MarkedForDelete);
				Sprite explosion = Get<Sprite>(p, "__main_explodesprite");
				Assert.True(explosion.IsActive);
				// The explosion is placed between the two sprites: (100 + 100) / 2 - 22 = 78.
				Assert.Equal((100 + 100) / 2 - 22, explosion.X);
				Assert.Equal(1u, Get<Speaker>(p, "__main_speaker").playingChannelSounds());
			});
		}

		[Fact]
		public void ScoringOfBallStarAndBonusHits()
		{
			Run(p =>
			{
				StartRound(p);
				Place(Ball(p), 100, 100);
				Sprite bonus = NewBonus(p, 100, 100);
				Tick(p);
				// A single bonus hit leaves treffer at 4 and starts the second explosion.
				Assert.Equal("4", Var(p, "treffer"));
				Assert.True(bonus.MarkedForDelete);
				Assert.True(Get<Sprite>(p, "__main_explodesprite2").IsActive);
				// Two stars on one spot collide with each other, and spcolision counts the
				// collision.
				NewStar(p, 400, 300);
				NewStar(p, 400, 300);
				Tick(p);
				Assert.Equal("2", Var(p, "spcolision"));
				NewStar(p, 600, 300);
				NewBonus(p, 600, 300);
				Tick(p);
				// After a star meets a bonus, the label shows Hit still at 4 and Lost at 6.
				Assert.Equal("Hit = 4   Lost = 6", Get<CEnhancedLabel>(p, "__main_counter").Text);
			});
		}

		[Fact]
		public void P4_AClickStopsTheBallOrTurnsItTowardTheClick()
		{
			Run(p =>
			{
				StartRound(p);
				Sprite ball = Place(Ball(p), 100, 100);
				ball.Velocity = 7;
				// A click at (105, 105) lands inside the ball's box at (100, 100), so the ball
				// stops.
				Raise(Control(p), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 105, 105, 0));
				Assert.Equal(0, ball.Velocity);
				// A click straight below the ball turns it to direction 90, because Y grows
				// downward; the ball gets a speed from 1 to 15.
				Raise(Control(p), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 300, 0));
				Assert.Equal(90, ball.Direction);
				Assert.InRange(ball.Velocity, 1, 15);
				Assert.Equal("__main_gw", p.sender);
			});
		}

		[Fact]
		public void PhysicsGivesTheDirectionInAllFourQuadrants()
		{
			Run(p =>
			{
				// __main_physics takes x and y as strings and returns an angle in degrees, as a
				// string in the culture b4p.cul. The asserts check it to six decimal places.
				Func<string, string, double> physics = (x, y) => double.Parse((string)Call(p, "__main_physics", x, y), b4p.cul);
				Assert.Equal(45, physics("1", "1"), 6);
				Assert.Equal(135, physics("-1", "1"), 6);
				Assert.Equal(225, physics("-1", "-1"), 6);
				Assert.Equal(315, physics("1", "-1"), 6);
				Assert.Equal(90, physics("0", "5"), 6);
				Assert.Equal(270, physics("0", "-5"), 6);
				// A zero vector gives 0 instead of failing.
				Assert.Equal(0, physics("0", "0"));
			});
		}

		[Fact]
		public void EdgeBouncesTurnIntoTheirRangesAndSpareTheExplosion()
		{
			Run(p =>
			{
				StartRound(p);
				// Expected direction ranges for edge codes 1 to 8; index 0 is unused. Each upper
				// bound is exclusive, hence the - 1 in the assert.
				int[][] ranges = { null, new[] { 135, 225 }, new[] { 180, 270 }, new[] { 225, 315 }, new[] { 270, 359 }, new[] { 0, 45 }, new[] { 0, 90 }, new[] { 45, 135 }, new[] { 90, 180 } };
				Sprite star = NewStar(p, 300, 300);
				// Each edge is tried 20 times, so that every direction given over repeated calls
				// is checked to fall in its range.
				for (int edge = 1; edge <= 8; edge++)
					for (int i = 0; i < 20; i++)
					{
						// Sprite1 and Edge are set by hand to what the collision event would
						// carry, and then the sub is called directly.
						Window(p).Sprite1 = star.Value;
						Window(p).Edge = edge;
						Call(p, "__main_gw_collisionedge");
						Assert.InRange(star.Direction, ranges[edge][0], ranges[edge][1] - 1);
					}
				Sprite explosion = Get<Sprite>(p, "__main_explodesprite");
				// An explosion that hits an edge keeps its direction.
				explosion.Direction = 7;
				Window(p).Sprite1 = explosion.Value;
				Call(p, "__main_gw_collisionedge");
				Assert.Equal(7, explosion.Direction);
			});
		}

		[Fact]
		public void ModesSetTheRoundAndWhatSpawns()
		{
			Run(p =>
			{
				// Each row holds the radio button, then the expected punkte, timer interval,
				// spielzeit and showsprite.
				string[][] modes = { new[] { "__main_rbtn1", "1", "50", "700", "false" }, new[] { "__main_rbtn2", "2", "50", "700", "true" }, new[] { "__main_rbtn3", "3", "30", "1000", "true" } };
				foreach (string[] mode in modes)
				{
					StartRound(p, mode[0]);
					Assert.Equal(mode[1] + " " + mode[2] + " " + mode[3] + " " + mode[4], Var(p, "punkte") + " " + Timer(p).Interval + " " + Var(p, "spielzeit") + " " + Var(p, "showsprite"));
					// Setting tick to 299 makes the next tick the 300th. That tick adds one
					// sprite, plus a bonus with ID SSP when showsprite is true. special_sprite is
					// cleared first so that a bonus from an earlier round isn't mistaken for a new
					// one.
					Set(p, "var__main_tick", "299");
					Set(p, "__main_special_sprite", null);
					int count = Window(p).SpritesCount();
					Tick(p);
					Sprite bonus = Get<Sprite>(p, "__main_special_sprite");
					Assert.Equal(mode[4] == "true", bonus != null && bonus.ID == "SSP");
					Assert.Equal(count + (mode[4] == "true" ? 2 : 1), Window(p).SpritesCount());
				}
				// After the 150th tick, the current star is not a collider.
				Set(p, "var__main_tick", "149");
				Tick(p);
				Assert.False(Get<Sprite>(p, "__main_gegner").IsCollider);
			});
		}

		[Fact]
		public void P5_RoundsEndWithTheNextRoundAndAfterThreeTryAgainRebuilds()
		{
			Run(p =>
			{
				GameWindow first = Window(p);
				// Each of three rounds ends by pushing tick to 700, normal mode's spielzeit. After
				// the third round the button reads Try Again and the mode panel shows again.
				for (int round = 2; round <= 4; round++)
				{
					StartRound(p);
					Set(p, "var__main_tick", "700");
					Tick(p);
					Assert.False(Timer(p).Enabled);
					Assert.True(Get<CEnhancedPanel>(p, "__main_ctlpanel").Visible);
					Assert.Equal(round == 4, Get<CEnhancedPanel>(p, "__main_ctlpanel2").Visible);
					Assert.Equal(round < 4 ? "Start Round " + round : "Try Again", Get<CEnhancedImageButton>(p, "__main_btnretry").Text);
				}
				// Try Again rebuilds the game: the old window's control is disposed, a new
				// GameWindow takes its place, the round count starts over, and the timer stays
				// off.
				ClickStart(p);
				Assert.True(Get<_GameWindow>(first, "gw").IsDisposed);
				Assert.NotSame(first, Window(p));
				Assert.Equal("Start Round 1", Get<CEnhancedImageButton>(p, "__main_btnretry").Text);
				Assert.Equal("Neuer Versuch", Get<CEnhancedLabel>(p, "__main_counter").Text);
				Assert.False(Timer(p).Enabled);
			});
		}

		[Fact]
		public void P6_AnErrorInASubAsksToContinueThenResumesOrCloses()
		{
			b4p program = Run(p =>
			{
				ClickStart(p);
				// A missing graphics folder makes makegegner fail on the 50th tick, and the error
				// box asks whether to go on.
				Set(p, "var__main_dirgrafik", "\\gone");
				Set(p, "var__main_tick", "49");
				// Yes keeps the program running with the timer on; No sets quitFlag and disposes
				// Form1.
				string text = Answer("Yes", () => Tick(p));
				Assert.StartsWith("An error occurred on sub __main_makegegner.", text);
				Assert.True(Timer(p).Enabled);
				Assert.False(p.quitFlag);
				Set(p, "var__main_tick", "49");
				Answer("No", () => Tick(p));
				Assert.True(p.quitFlag);
				Assert.True(Get<CEnhancedForm>(p, "__main_form1").IsDisposed);
			});
		}

		[Fact]
		public void P7_ClosingForm1EndsTheProgramThroughCloseProgram()
		{
			_GameWindow control = null;
			b4p program = Run(p =>
			{
				control = Control(p);
				ClickStart(p);
				// Closing the main form runs CloseProgram from OnClosed. Main then returns, and
				// Run hands back the program.
				Get<CEnhancedForm>(p, "__main_form1").Close();
			});
			// CloseProgram sets quitFlag, empties htControls and disposes the game window's
			// control.
			Assert.True(program.quitFlag);
			Assert.Empty(program.htControls);
			Assert.True(control.IsDisposed);
		}

		[Fact]
		public void EventsAndControlsAreFoundByName()
		{
			Run(p =>
			{
				// The lookup lower-cases the key, so Form1 is found.
				Assert.Same(Get<CEnhancedForm>(p, "__main_form1"), p.CEnhancedObject.GetControlStringOrRef("main", "Form1"));
				Assert.Null(p.CEnhancedObject.GetControlStringOrRef("main", "Form9"));
				CEnhancedPanel panel = Get<CEnhancedPanel>(p, "__main_panel2");
				// An unknown event or an unknown sub hooks nothing, so the click leaves sender
				// empty.
				p.CEnhancedObject.AddRunTimeEvent(panel, "__main_panel2", "NoSuchEvent", "__main_timer1_tick");
				p.CEnhancedObject.AddRunTimeEvent(panel, "__main_panel2", "Click", "__main_no_such_sub");
				Raise(panel, "OnClick", EventArgs.Empty);
				Assert.Equal("", p.sender);
				// Event and sub names match in any case. The hooked tick sub runs once and sets
				// sender to the panel's name.
				p.CEnhancedObject.AddRunTimeEvent(panel, "__main_panel2", "click", "__Main_Timer1_Tick");
				Raise(panel, "OnClick", EventArgs.Empty);
				Assert.Equal("__main_panel2", p.sender);
				Assert.Equal("1", Var(p, "tick"));
			});
		}

		[Fact]
		public void B1_CompareEqualTakesEmptyAndZeroAsEqual()
		{
			// The compare methods are called on a b4p built without its constructor, so no program
			// starts.
			b4p p = (b4p)FormatterServices.GetUninitializedObject(typeof(b4p));
			// CompareEqual counts the empty string and "0" as equal in either order. LCompareEqual
			// does so only when the empty string is on the left, and RCompareEqual only when it is
			// on the right.
			Assert.True(p.CompareEqual("", "0") && p.CompareEqual("0", "") && p.CompareEqual("a", "a"));
			Assert.False(p.CompareEqual("1", "0"));
			Assert.True(p.LCompareEqual("", "0"));
			Assert.False(p.LCompareEqual("0", ""));
			Assert.True(p.RCompareEqual("0", ""));
			Assert.False(p.RCompareEqual("", "0"));
		}
	}
}
