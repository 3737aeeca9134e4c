/*
 * Tests the sprite library on a 100 by 100 GameWindow inside a plain 200 by 200 form, without
 * running the program. The constructor hooks each of the window's events to append a line to
 * events. Each test then compares what a Tick or a mouse press raised, in order, against the
 * expected lines. Add puts a single-frame white square on the window, and sprite indexes follow
 * the order of the Add calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dbasic;
using SpriteLibrary;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class SpriteLibraryTests : IDisposable
	{
		readonly Form form = new Form();
		readonly GameWindow window;
		readonly List<string> events = new List<string>();

		public SpriteLibraryTests()
		{
			form.ClientSize = new Size(200, 200);
			window = new GameWindow(form, 0, 0, 100, 100);
			// Sprite1, Sprite2, Edge, X and Y are read from the window while the event runs, so
			// each line records their values at the time the event was raised.
			window.Collision += (s, e) => events.Add("Collision " + window.SpriteIndex(window.Sprite1) + " " + window.SpriteIndex(window.Sprite2));
			window.CollisionEdge += (s, e) => events.Add("Edge " + window.Sprite1.ID + " " + window.Edge);
			window.CollisionCount += (s, e) => events.Add("Count " + window.Sprite1.ID);
			window.CollisionDestination += (s, e) => events.Add("Destination " + window.Sprite1.ID);
			window.CollisionMouse += (s, e) => events.Add("Mouse " + window.Sprite1.ID + " " + window.X + " " + window.Y);
			window.NoCollisionMouse += (s, e) => events.Add("NoMouse " + window.X + " " + window.Y);
		}

		public void Dispose()
		{
			window.Dispose();
			form.Dispose();
		}

		static Bitmap Filled(int width, int height, Color color)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(color);
			return bitmap;
		}

		Sprite Add(string id, int x, int y, int size = 10)
		{
			Sprite sprite = new Sprite(new[] { Filled(size, size, Color.White) }, 1, size, size, 1) { ID = id, X = x, Y = y };
			window.SpriteAdd(sprite.Value);
			return sprite;
		}

		[Fact]
		public void S1_FramesCutFromASheetFileByFramesPerRowAndAnimated()
		{
			Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Yellow };
			Bitmap sheet = new Bitmap(20, 20);
			// Four 10 by 10 cells, two to a row: cell i sits at (i % 2 * 10, i / 2 * 10), so blue,
			// with i = 2, is at (0, 10).
			using (Graphics g = Graphics.FromImage(sheet))
				for (int i = 0; i < 4; i++)
					g.FillRectangle(new SolidBrush(colors[i]), i % 2 * 10, i / 2 * 10, 10, 10);
			string dir = Path.Combine(Path.GetTempPath(), "sprite-sheet");
			Directory.CreateDirectory(dir);
			sheet.Save(Path.Combine(dir, "sheet.png"));
			// The sheet file is cut into 4 frames of 10 by 10, 2 to a row; the path is given with
			// a backslash.
			Sprite sprite = new Sprite(dir + "\\sheet.png", 4, 10, 10, 2) { ID = "anim", FrameSpeed = 1 };
			for (int i = 0; i < 4; i++)
				Assert.Equal(colors[i].ToArgb(), sprite.FrameBitmaps[i].GetPixel(5, 5).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), new Sprite(sheet, 4, 10, 10, 2).FrameBitmaps[2].GetPixel(0, 0).ToArgb());
			window.SpriteAdd(sprite.Value);
			// Each tick moves CurrentFrame by FrameSpeed and wraps around. Here 0 + 1 = 1, then 1
			// + 3 = 4 wraps to 0, and after the direction flips, 0 - 1 wraps to 3.
			window.Tick();
			Assert.Equal(1, sprite.CurrentFrame);
			sprite.FrameSpeed = 3;
			window.Tick();
			Assert.Equal(0, sprite.CurrentFrame);
			sprite.SetFrameDirection(false);
			sprite.FrameSpeed = 1;
			window.Tick();
			Assert.Equal(3, sprite.CurrentFrame);
		}

		[Fact]
		public void S2_MovesByVelocityAndDirectionWithLifeTimeAndCounter()
		{
			Sprite sprite = Add("mover", 20, 20);
			sprite.Velocity = 5;
			sprite.Direction = 90;
			// Direction 90 points down, so velocity 5 adds to Y only.
			Assert.Equal(20, sprite.NextX);
			Assert.Equal(25, sprite.NextY);
			window.Tick();
			Assert.Equal(25, sprite.Y);
			// With both counters at 2, two ticks raise CollisionCount once and leave the sprite
			// active. The third tick leaves it inactive with no further event.
			sprite.LifeTimeCounter = 2;
			sprite.Counter = 2;
			window.Tick();
			window.Tick();
			Assert.True(sprite.IsActive);
			Assert.Equal(new[] { "Count mover" }, events);
			window.Tick();
			Assert.False(sprite.IsActive);
			Assert.Single(events);
			// A negative Counter reads back as 0.
			sprite.Counter = -4;
			Assert.Equal(0, sprite.Counter);
		}

		[Fact]
		public void S3_TickRaisesEachCollidingPairOnceWithTheLowerIndexFirst()
		{
			// a, b and c overlap each other. The non-collider and the inactive sprite sit on them
			// but add no pairs.
			Add("a", 40, 40);
			Add("b", 45, 45);
			Add("c", 42, 42);
			Add("off", 40, 40).IsCollider = false;
			Add("inactive", 40, 40).IsActive = false;
			window.Tick();
			Assert.Equal(new[] { "Collision 0 1", "Collision 0 2", "Collision 1 2" }, events);
			// With CheckSpriteCollisions off, a tick raises no further collision.
			window.CheckSpriteCollisions = false;
			window.Tick();
			Assert.Equal(3, events.Count);
		}

		[Fact]
		public void EdgeCodesNameTheEdgeOrCornerTouched()
		{
			// Places for a 10 by 10 sprite, one for each edge code, clockwise: 1 right, 2 bottom
			// right, 3 bottom, 4 bottom left, 5 left, 6 top left, 7 top, 8 top right. The two top
			// corners use Y = -1.
			int[][] places = { new[] { 95, 50 }, new[] { 95, 95 }, new[] { 50, 95 }, new[] { 0, 95 }, new[] { 0, 50 }, new[] { 0, -1 }, new[] { 50, 0 }, new[] { 95, -1 } };
			for (int i = 0; i < places.Length; i++)
				Add("s" + (i + 1), places[i][0], places[i][1]).IsCollider = false;
			// A sprite clear of every edge raises nothing. All of these sprites are non-colliders,
			// so only edge events come.
			Add("inside", 50, 50).IsCollider = false;
			window.Tick();
			Assert.Equal(new[] { "Edge s1 1", "Edge s2 2", "Edge s3 3", "Edge s4 4", "Edge s5 5", "Edge s6 6", "Edge s7 7", "Edge s8 8" }, events);
		}

		[Fact]
		public void S3_DestinationAndMouseEvents()
		{
			Sprite sprite = Add("target", 30, 30);
			// The first tick, with DestinationY at 39, raises no event. The Destination event
			// comes on the tick after it is set to 40.
			sprite.HasDestination = true;
			sprite.DestinationX = 35;
			sprite.DestinationY = 39;
			window.Tick();
			sprite.DestinationY = 40;
			window.Tick();
			Control control = Get<_GameWindow>(window, "gw");
			// A press inside the sprite raises CollisionMouse with the window's X and Y set to the
			// point. A press on empty space raises NoCollisionMouse.
			Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 31, 32, 0));
			Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 70, 80, 0));
			Assert.Equal(new[] { "Destination target", "Mouse target 31 32", "NoMouse 70 80" }, events);
		}

		[Fact]
		public void S4_QueriesEndWithMinusOneAndListWorkKeepsIds()
		{
			Sprite a = Add("a", 10, 10);
			Sprite b = Add("b", 15, 15);
			Sprite c = Add("c", 50, 50);
			c.IsCollider = false;
			// Results list the indexes of overlapping sprites as strings and end with "-1". Here
			// sprite 0's box is tried at (10, 10) and meets b.
			Assert.Equal(new[] { "1", "-1" }, window.CheckForSpriteCollision(0, 10, 10, false, false));
			Assert.Equal(new[] { "-1" }, window.CheckForSpriteCollision(0, 45, 45, false, false));
			// The non-collider c is found only when the fourth argument is true.
			Assert.Equal(new[] { "2", "-1" }, window.CheckForSpriteCollision(0, 45, 45, true, false));
			c.Velocity = 20;
			// With the fifth argument true, c at velocity 20 counts as meeting the box at (65,
			// 50), which its present place at (50, 50) does not.
			Assert.Equal(new[] { "-1" }, window.CheckForSpriteCollision(0, 65, 50, true, false));
			Assert.Equal(new[] { "2", "-1" }, window.CheckForSpriteCollision(0, 65, 50, true, true));
			// A point hits a sprite from X to X + 9 and from Y to Y + 9. So (15, 15) is in a and
			// b, (20, 24) is only in b, and (25, 25) is in neither.
			Assert.Equal(new[] { "0", "1", "-1" }, window.SpriteIntersectsPoint(15, 15, false));
			Assert.Equal(new[] { "1", "-1" }, window.SpriteIntersectsPoint(20, 24, false));
			Assert.Equal(new[] { "-1" }, window.SpriteIntersectsPoint(25, 25, false));
			Assert.True(window.SpriteOnScreenID("c"));
			// At X = 100, c lies wholly past the window's right side. Unknown IDs and indexes also
			// give false.
			c.X = 100;
			Assert.False(window.SpriteOnScreenID("c"));
			Assert.False(window.SpriteOnScreenID("none"));
			Assert.False(window.SpriteOnScreen(9));
			Assert.Same(b.Value, window.GetSpriteID("b"));
			Sprite d = new Sprite(new[] { Filled(10, 10, Color.White) }, 1, 10, 10, 1) { ID = "d" };
			// SpriteReplace puts d at index 1 in b's place, so b is no longer found by its ID.
			window.SpriteReplace(d.Value, 1);
			Assert.Null(window.GetSpriteID("b"));
			Assert.Equal(1, window.SpriteIndex(d.Value));
			a.MarkedForDelete = true;
			// Deleting the marked a moves d down to index 0.
			window.DeleteMarkedSprites();
			Assert.Equal(2, window.SpritesCount());
			Assert.Null(window.GetSpriteID("a"));
			Assert.Same(d.Value, window.GetSprite(0));
		}

		[Fact]
		public void S5_BackgroundImageAndTransparentColour()
		{
			// A _GameWindow painted before its drawing is set up must not throw.
			_GameWindow bare = new _GameWindow();
			form.Controls.Add(bare);
			using (Graphics g = bare.CreateGraphics())
				Raise(bare, "OnPaint", new PaintEventArgs(g, bare.ClientRectangle)); // a paint before getDrawInit
			string file = Path.Combine(Path.GetTempPath(), "background.png");
			Filled(100, 100, Color.Green).Save(file);
			window.DrawBackgroundImage(file.Replace('/', '\\'));
			// Red pixels in frames are left out when drawn. At (21, 21) the green background
			// shows, while the frame's blue pixel lands at (25, 25).
			window.SetTransparentColor1(Color.Red);
			Bitmap frame = Filled(10, 10, Color.Red);
			frame.SetPixel(5, 5, Color.Blue);
			Sprite sprite = new Sprite(new[] { frame }, 1, 10, 10, 1) { X = 20, Y = 20 };
			window.SpriteAdd(sprite.Value);
			window.Tick();
			Bitmap buffer = Get<Bitmap>(Get<_GameWindow>(window, "gw"), "m_bmDoubleBuffer");
			Assert.Equal(Color.Green.ToArgb(), buffer.GetPixel(90, 90).ToArgb());
			Assert.Equal(Color.Green.ToArgb(), buffer.GetPixel(21, 21).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), buffer.GetPixel(25, 25).ToArgb());
		}

		[Fact]
		public void D1_DDoubleMultiplyIsPower()
		{
			// Multiplying a double by a DDouble raises the double to that power: 2 to the 3 is 8,
			// and 2 to the -2 is 0.25.
			Assert.Equal(8, 2.0 * new DDouble(3));
			Assert.Equal(0.25, 2.0 * new DDouble(-2));
		}
	}
}
