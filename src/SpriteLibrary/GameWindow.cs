/*
 * Wraps a _GameWindow control as a game surface for the host program. The constructor creates the
 * control, sizes it, adds it to the given parent and builds its drawing buffers, and most methods
 * and properties then pass straight through to it. Each low-level sprite event is turned into a
 * plain EventHandler event. Before raising it, the handler stores the sprites, edge code or mouse
 * position in public members, so subscribers read the details from this object rather than from
 * EventArgs. Callers drive the animation by calling Tick once per frame.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SpriteLibrary;

namespace SpriteLibrary
{
    public class GameWindow : System.IDisposable
    {

        private _GameWindow gw;

        public static object B4P_AutoScale;
        /// <summary>
        /// Each of these arrays holds this instance and an event name and is passed as the sender
        /// of the matching event, so one handler can tell which window and which event fired;
        /// EventArgs is always null.
        /// </summary>
        private object[] CollisionObject;
        private object[] CollisionCountObject;
        private object[] CollisionDestObject;
        private object[] CollisionEdgeObject;
        private object[] CollisionMouseObject;

        private int iEdge;
        private object[] NoCollisionMouseObject;
        /// <summary>
        /// Sprite1 and Sprite2 hold the sprites of the most recent event and are overwritten by the
        /// next one, so read them inside the handler.
        /// </summary>
        public _Sprite Sprite1;
        public _Sprite Sprite2;
        /// <summary>
        /// Pointer coordinates from the last mouse press, stored for hits and misses alike.
        /// </summary>
        private int iX;
        private int iY;
        public event System.EventHandler Collision;
        public event System.EventHandler CollisionCount;
        public event System.EventHandler CollisionDestination;
        public event System.EventHandler CollisionEdge;
        public event System.EventHandler CollisionMouse;
        public event System.EventHandler NoCollisionMouse;

        public GameWindow(System.Windows.Forms.Control Form, int Left, int Top, int Width, int Height)
        {
            gw = new _GameWindow();
            gw.SpriteCollision += new _GameWindow._SpriteCollisionEventHandler(gw_SpriteCollision);
            gw.SpriteCollisionCount += new _GameWindow._SpriteCollisionCountEventHandler(gw_SpriteCollisionCount);
            gw.SpriteCollisionDest += new _GameWindow._SpriteCollisionDestEventHandler(gw_SpriteCollisionDest);
            gw.SpriteCollisionEdge += new _GameWindow._SpriteCollisionEdgeEventHandler(gw_SpriteCollisionEdge);
            gw.SpriteCollisionMouse += new _GameWindow._SpriteCollisionMouseEventHandler(gw_SpriteCollisionMouse);

            // The size must be set before getDrawInit, which sizes the off-screen buffers from the
            // client area at that moment; a later resize is not picked up by the buffers.
            gw.Left = Left;
            gw.Top = Top;
            gw.Width = Width;
            gw.Height = Height;

            this.CollisionObject = new object[2] { this, "Collision" };
            this.CollisionCountObject = new object[2] { this, "CollisionCount" };
            this.CollisionDestObject = new object[2] { this, "CollisionDestination" };
            this.CollisionEdgeObject = new object[2] { this, "CollisionEdge" };
            this.CollisionMouseObject = new object[2] { this, "CollisionMouse" };
            this.NoCollisionMouseObject = new object[2] { this, "NoCollisionMouse" };

            Form.Controls.Add(gw);

            gw.getDrawInit();

        }

        /// <summary>
        /// Raised once per overlapping pair of collider sprites during a Tick; only the two sprites
        /// are stored here, and X and Y keep their previous values.
        /// </summary>
        private void gw_SpriteCollision(_Sprite sprSprite1, _Sprite sprSprite2, int iX, int iY)
        {
            this.Sprite1 = sprSprite1;
            this.Sprite2 = sprSprite2;
            if (this.Collision != null)
            {
                this.Collision(this.CollisionObject, null);
            }
        }

        /// <summary>
        /// Raised on the Tick in which the sprite's Counter has just been decremented to zero.
        /// </summary>
        private void gw_SpriteCollisionCount(_Sprite sprSprite)
        {
            this.Sprite1 = sprSprite;
            if (this.CollisionCount != null)
            {
                this.CollisionCount(this.CollisionCountObject, null);
            }
        }

        private void gw_SpriteCollisionDest(_Sprite sprSprite)
        {
            this.Sprite1 = sprSprite;
            if (this.CollisionDestination != null)
            {
                this.CollisionDestination(this.CollisionDestObject, null);
            }
        }

        /// <summary>
        /// Edge codes: 1 right, 3 bottom, 5 left, 7 top; 2, 4, 6 and 8 are the bottom-right,
        /// bottom-left, top-left and top-right corners.
        /// </summary>
        private void gw_SpriteCollisionEdge(_Sprite sprSprite, int iEdge)
        {
            this.Sprite1 = sprSprite;
            this.Edge = iEdge;
            if (this.CollisionEdge != null)
            {
                this.CollisionEdge(this.CollisionEdgeObject, null);
            }
        }

        /// <summary>
        /// The control calls this once for each sprite under the pointer, topmost first, so one
        /// click can raise CollisionMouse several times with Sprite1 changing each time. A null
        /// sprite means no active sprite was hit, and NoCollisionMouse is raised instead.
        /// </summary>
        private void gw_SpriteCollisionMouse(_Sprite sprSprite, int ix, int iy)
        {
            this.iX = ix;
            this.iY = iy;
            if (sprSprite != null)
            {
                this.Sprite1 = sprSprite;
                if (this.CollisionMouse != null)
                {
                    this.CollisionMouse(this.CollisionMouseObject, null);
                }
            }
            else if (this.NoCollisionMouse != null)
            {
                this.NoCollisionMouse(this.NoCollisionMouseObject, null);
            }
        }

        /// <summary>
        /// Returns sprite indexes as strings ending with a "-1" entry; the control's method decides
        /// which rectangles are compared.
        /// </summary>
        public string[] CheckForSpriteCollision(int index, int x, int y, bool allActiveSprites, bool nextMove)
        {
            return gw.CheckForSpriteCollision(index, x, y, allActiveSprites, nextMove);
        }

        public void DeleteMarkedSprites()
        {
            gw.DeleteMarkedSprites();
        }

        public void Dispose()
        {
            if (gw != null)
            {
                gw.Dispose();
            }
        }

        public void DrawBackgroundImage(string Filename)
        {
            gw.DrawBackgroundImage(Filename);
        }

        /// <summary>
        /// The image is stretched over the whole window, and this overload disposes the bitmap it
        /// is given, so the caller must not use it afterwards.
        /// </summary>
        public void DrawBackgroundImage(Bitmap Bitmap)
        {
            gw.DrawBackgroundImage(Bitmap);
        }

        public bool CheckSpriteCollisions
        {
            get
            {
                return gw.CheckCollisions;
            }
            set
            {
                gw.CheckCollisions = value;
            }
        }

        public double DLLVersion
        {
            get
            {
                // Fixed value reported to callers; the library itself never reads it.
                return 1.3;
            }
        }

        public int Edge
        {
            get
            {
                return this.iEdge;
            }
            set
            {
                this.iEdge = value;
            }
        }

        /// <summary>
        /// Read live from the control's client area, which can differ from the buffer size fixed
        /// when the window was built.
        /// </summary>
        public int Height
        {
            get
            {
                return gw.ClientSize.Height;
            }
        }

        /// <summary>
        /// When true, each Tick repaints synchronously; when false, the repaint waits for the
        /// message loop.
        /// </summary>
        public bool PaintImmediately
        {
            get
            {
                return gw.PaintImmediately;
            }
            set
            {
                gw.PaintImmediately = value;
            }
        }

        public _Sprite GetSprite(int Index)
        {
            return gw.GetSprite(Index);
        }

        /// <summary>
        /// Returns null when no sprite has that ID.
        /// </summary>
        public _Sprite GetSpriteID(string id)
        {
            return gw.GetSprite(id);
        }

        public int Width
        {
            get
            {
                return gw.ClientSize.Width;
            }
        }

        public int X
        {
            get
            {
                return this.iX;
            }
            set
            {
                this.iX = value;
            }
        }

        public int Y
        {
            get
            {
                return this.iY;
            }
            set
            {
                this.iY = value;
            }
        }

        /// <summary>
        /// Applies to background images drawn afterwards and to sprites added or replaced
        /// afterwards, so call it before SpriteAdd.
        /// </summary>
        public void SetTransparentColor1(Color clr)
        {
            gw.SetTransparentColor1(clr);
        }

        public void SpriteAdd(_Sprite sprSprite)
        {
            gw.SpriteAdd(sprSprite);
        }

        public int SpriteIndex(_Sprite Sprite)
        {
            return gw.SpriteIndex(Sprite);
        }

        public string[] SpriteIntersectsPoint(int x, int y, bool nextMove)
        {
            return gw.SpriteIntersectsPoint(x, y, nextMove);
        }

        public bool SpriteOnScreen(int index)
        {
            return gw.SpriteOnScreen(index);
        }

        public bool SpriteOnScreenID(string id)
        {
            return gw.SpriteOnScreen(id);
        }

        public void SpriteReplace(_Sprite sprSprite, int index)
        {
            gw.SpriteReplace(sprSprite, index);
        }

        public int SpritesCount()
        {
            return gw.SpritesCount();
        }

        /// <summary>
        /// Advances one frame: erase, move and draw the sprites, then raise the destination, edge,
        /// collision and count events.
        /// </summary>
        public void Tick()
        {
            gw.Tick();
        }

    }

}
