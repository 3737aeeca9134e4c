/*
 * Keeps a list of sprites on a Windows Forms control and animates them with double buffering.
 * getDrawInit must run once the control has its size: it creates a background bitmap, an
 * off-screen buffer and a screen Graphics. Each Tick erases every sprite by copying the background
 * over it, moves and draws the active sprites into the off-screen buffer, and raises destination,
 * edge, collision and counter events. It then invalidates so OnPaint copies the buffer to the
 * screen. Sprites live both in an ArrayList, whose order is the draw order and gives the indexes
 * callers use, and in a Hashtable keyed by ID.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace SpriteLibrary
{
    public class _GameWindow : System.Windows.Forms.Control
    {
        private ImageAttributes imaTransparency;
        /// <summary>
        /// Holds only the background, so erasing a sprite restores what lay beneath it without
        /// redrawing other sprites.
        /// </summary>
        private Bitmap m_bmBackground;
        private Bitmap m_bmDoubleBuffer;
        private SolidBrush m_brsBackground;
        private Color m_colTrans;
        private Graphics m_gDoubleBuffer;
        private Graphics m_gFrontBuffer;
        /// <summary>
        /// The buffer size captured by getDrawInit; the edge tests and SpriteOnScreen use these
        /// values, not the live client size.
        /// </summary>
        private int m_iBoundsHeight;
        private int m_iBoundsWidth;
        /// <summary>
        /// m_alSprites and m_htSprites must hold the same sprites, and every add, replace and
        /// delete here updates both.
        /// </summary>
        private ArrayList m_alSprites;
        private Hashtable m_htSprites;
        private bool m_checkCollisions;
        private bool m_bUpdate;

        public event _SpriteCollisionEventHandler SpriteCollision;
        public event _SpriteCollisionCountEventHandler SpriteCollisionCount;
        public event _SpriteCollisionDestEventHandler SpriteCollisionDest;
        public event _SpriteCollisionEdgeEventHandler SpriteCollisionEdge;
        public event _SpriteCollisionMouseEventHandler SpriteCollisionMouse;

        public delegate void _SpriteCollisionCountEventHandler(_Sprite sprSprite);
        public delegate void _SpriteCollisionDestEventHandler(_Sprite sprSprite);
        public delegate void _SpriteCollisionEdgeEventHandler(_Sprite sprSprite, int iEdge);
        public delegate void _SpriteCollisionEventHandler(_Sprite sprSprite1, _Sprite sprSprite2, int iX, int iY);
        public delegate void _SpriteCollisionMouseEventHandler(_Sprite sprSprite, int x, int y);

        public _GameWindow()
        {
            this.MouseDown += new MouseEventHandler(this.GameWindow_MouseDown);
            this.m_alSprites = new ArrayList();
            this.m_htSprites = new Hashtable();
            this.m_checkCollisions = true;
            this.imaTransparency = new ImageAttributes();
            this.m_brsBackground = new SolidBrush(Color.Black);
            this.m_bUpdate = true;
        }

        /// <summary>
        /// Left empty so Windows Forms does not clear the control before OnPaint, which would
        /// flicker because the buffer covers the whole area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws through the Graphics from CreateGraphics rather than e.Graphics, so it paints
            // nothing until getDrawInit has made the buffers.
            if (this.m_gFrontBuffer != null)
            {
                this.m_gFrontBuffer.DrawImage(this.m_bmDoubleBuffer, 0, 0);
            }
        }

        /// <summary>
        /// Walks from the last sprite to the first so the one drawn on top is reported first. Each
        /// active hit raises the event, and a click that hits nothing raises one event with a null
        /// sprite.
        /// </summary>
        private void GameWindow_MouseDown(object sender, MouseEventArgs e)
        {
            int hits = 0;
            for (int i = this.m_alSprites.Count - 1; i >= 0; i--)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.IsActive && Sprite.IntersectsPoint(e.X, e.Y))
                {
                    if (this.SpriteCollisionMouse != null)
                    {
                        this.SpriteCollisionMouse.Invoke(Sprite, e.X, e.Y);
                    }
                    hits++;
                }
            }
            if ((hits == 0) && (this.SpriteCollisionMouse != null))
            {
                this.SpriteCollisionMouse.Invoke(null, e.X, e.Y);
            }
        }

        /// <summary>
        /// Only one edge event is raised per call, and corners are tested before single sides. With
        /// bounds 200 by 100, a 20 by 20 sprite at (185, 85) has its right at 205 and bottom at
        /// 105, so code 2 is raised rather than 1 or 3. Touching the edge exactly counts, since the
        /// tests use &gt;= and &lt;=.
        /// </summary>
        private void CheckBoundaryCollisions(_Sprite sprCheck)
        {
            if (((sprCheck.X + sprCheck.Width) >= this.m_iBoundsWidth) & ((sprCheck.Y + sprCheck.Height) >= this.m_iBoundsHeight))
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 2);
                }
            }
            else if ((sprCheck.X <= 0) & ((sprCheck.Y + sprCheck.Height) >= this.m_iBoundsHeight))
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 4);
                }
            }
            else if ((sprCheck.X <= 0) & (sprCheck.Y <= 0))
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 6);
                }
            }
            else if (((sprCheck.X + sprCheck.Width) >= this.m_iBoundsWidth) & (sprCheck.Y <= 0))
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 8);
                }
            }
            else if ((sprCheck.X + sprCheck.Width) >= this.m_iBoundsWidth)
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 1);
                }
            }
            else if ((sprCheck.Y + sprCheck.Height) >= this.m_iBoundsHeight)
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 3);
                }
            }
            else if (sprCheck.X <= 0)
            {
                if (this.SpriteCollisionEdge != null)
                {
                    this.SpriteCollisionEdge.Invoke(sprCheck, 5);
                }
            }
            else if ((sprCheck.Y <= 0) && (this.SpriteCollisionEdge != null))
            {
                this.SpriteCollisionEdge.Invoke(sprCheck, 7);
            }
        }

        /// <summary>
        /// A counter of 3 becomes 2, 1, then 0 on the third call, which raises the event once; at
        /// zero it is left alone and stays silent.
        /// </summary>
        private void CheckCounterCollisions(_Sprite sprCheck)
        {
            if (sprCheck.Counter > 0)
            {
                sprCheck.Counter -= 1;
                if ((sprCheck.Counter == 0) && (this.SpriteCollisionCount != null))
                {
                    this.SpriteCollisionCount.Invoke(sprCheck);
                }
            }
        }

        private void CheckDestinationCollisions(_Sprite sprCheck)
        {
            if (sprCheck.IntersectsPoint(sprCheck.DestinationX, sprCheck.DestinationY) && (this.SpriteCollisionDest != null))
            {
                this.SpriteCollisionDest.Invoke(sprCheck);
            }
        }

        /// <summary>
        /// Only sprites after index are compared, so each pair is reported once per Tick, with the
        /// earlier list entry as the first sprite. The point passed is the centre of the overlap:
        /// an overlap at X 10 with width 5 gives Math.Round(12.5), which is 12 under banker's
        /// rounding.
        /// </summary>
        private void CheckSpriteCollisions(_Sprite sprSpriteCheck, int index)
        {
            Rectangle checkRect = new Rectangle(sprSpriteCheck.X, sprSpriteCheck.Y, sprSpriteCheck.Width, sprSpriteCheck.Height);
            for (int i = index + 1; i < this.m_alSprites.Count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.IsActive && Sprite.IsCollider)
                {
                    Rectangle spriteRect = new Rectangle(Sprite.X, Sprite.Y, Sprite.Width, Sprite.Height);
                    Rectangle overlap = Rectangle.Intersect(checkRect, spriteRect);
                    if (!overlap.IsEmpty && (this.SpriteCollision != null))
                    {
                        this.SpriteCollision.Invoke(sprSpriteCheck, Sprite, (int)Math.Round(overlap.X + overlap.Width / 2.0), (int)Math.Round(overlap.Y + overlap.Height / 2.0));
                    }
                }
            }
        }

        /// <summary>
        /// The sprite at index is tested as if placed at (x, y) with its own size, against every
        /// other active sprite at that sprite's current or next position. Non-colliders count only
        /// when allSprites is true. Hits are returned as index strings followed by "-1", such as
        /// {"1", "3", "-1"}, or just {"-1"} when nothing overlaps.
        /// </summary>
        public string[] CheckForSpriteCollision(int index, int x, int y, bool allSprites, bool nextMove)
        {
            _Sprite Sprite = (_Sprite)this.m_alSprites[index];
            Rectangle checkRect = new Rectangle(x, y, Sprite.Width, Sprite.Height);
            ArrayList list = new ArrayList(this.m_alSprites.Count);
            for (int i = 0; i < this.m_alSprites.Count; i++)
            {
                _Sprite other = (_Sprite)this.m_alSprites[i];
                if ((i != index) && other.IsActive)
                {
                    if (!other.IsCollider && !allSprites)
                    {
                        continue;
                    }
                    Rectangle otherRect;
                    if (nextMove)
                    {
                        otherRect = new Rectangle(other.NextX, other.NextY, other.Width, other.Height);
                    }
                    else
                    {
                        otherRect = new Rectangle(other.X, other.Y, other.Width, other.Height);
                    }
                    if (!Rectangle.Intersect(checkRect, otherRect).IsEmpty)
                    {
                        list.Add(i.ToString());
                    }
                }
            }
            list.Add("-1");
            return (string[])list.ToArray(typeof(string));
        }

        public void DeleteMarkedSprites()
        {
            // Walks backwards so RemoveAt does not shift the indexes still to be visited; each
            // sprite is erased from the buffer before it leaves both collections.
            for (int i = this.m_alSprites.Count - 1; i >= 0; i--)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.MarkedForDelete)
                {
                    this.EraseSprite(i);
                    this.m_htSprites.Remove(Sprite.ID);
                    this.m_alSprites.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The image is stretched to the buffer size and drawn with the transparency color key. It
        /// goes into the background so later erases keep it, and into the off-screen buffer so it
        /// shows on the next paint. The bitmap is disposed here.
        /// </summary>
        public void DrawBackgroundImage(Bitmap bmp)
        {
            Graphics graphics = Graphics.FromImage(this.m_bmBackground);
            Rectangle destRect = new Rectangle(0, 0, this.m_iBoundsWidth, this.m_iBoundsHeight);
            graphics.DrawImage(bmp, destRect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, this.imaTransparency);
            graphics.Dispose();
            this.m_gDoubleBuffer.DrawImage(bmp, destRect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, this.imaTransparency);
            bmp.Dispose();
        }

        public void DrawBackgroundImage(string sFilename)
        {
            // Backslashes are turned into the platform separator so Windows-style paths also
            // resolve on other systems.
            Bitmap bmp = new Bitmap(sFilename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            this.DrawBackgroundImage(bmp);
        }

        /// <summary>
        /// The passes must stay in this order. All sprites are erased at their old places before
        /// any moves, so one sprite's erase cannot wipe another's new image. Drawing goes in list
        /// order, so later sprites appear on top, and the events see positions after the move. The
        /// count is read once, so sprites added by event handlers wait until the next Tick.
        /// </summary>
        public void DrawOffscreenBuffer()
        {
            int count = this.m_alSprites.Count;
            for (int i = 0; i < count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                Sprite.EraseSprite(this.m_gDoubleBuffer, this.m_bmBackground);
            }
            for (int i = 0; i < count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.IsActive)
                {
                    Sprite.Move();
                }
            }
            for (int i = 0; i < count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.IsActive && Sprite.IsVisible)
                {
                    Sprite.Display(this.m_gDoubleBuffer);
                }
            }
            for (int i = 0; i < count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (Sprite.IsActive)
                {
                    if (Sprite.HasDestination)
                    {
                        this.CheckDestinationCollisions(Sprite);
                    }
                    if (Sprite.IsContained)
                    {
                        this.CheckBoundaryCollisions(Sprite);
                    }
                    if (Sprite.IsCollider && this.m_checkCollisions)
                    {
                        this.CheckSpriteCollisions(Sprite, i);
                    }
                    this.CheckCounterCollisions(Sprite);
                }
            }
            // Invalidate queues a paint; Update forces it at once when PaintImmediately is on.
            this.Invalidate();
            if (this.m_bUpdate)
            {
                this.Update();
            }
        }

        public void EraseSprite(int index)
        {
            _Sprite Sprite = (_Sprite)this.m_alSprites[index];
            Sprite.EraseSprite(this.m_gDoubleBuffer, this.m_bmBackground);
        }

        /// <summary>
        /// Must run after the control has its final size. The off-screen buffer starts filled with
        /// the black background brush.
        /// </summary>
        public void getDrawInit()
        {
            this.m_iBoundsWidth = this.ClientSize.Width;
            this.m_iBoundsHeight = this.ClientSize.Height;
            this.m_bmDoubleBuffer = new Bitmap(this.m_iBoundsWidth, this.m_iBoundsHeight);
            this.m_gDoubleBuffer = Graphics.FromImage(this.m_bmDoubleBuffer);
            this.m_gDoubleBuffer.FillRectangle(this.m_brsBackground, 0, 0, this.m_iBoundsWidth, this.m_iBoundsHeight);
            // OnPaint draws through this Graphics from CreateGraphics rather than the one the
            // paint event supplies.
            this.m_gFrontBuffer = this.CreateGraphics();
            this.m_bmBackground = new Bitmap(this.m_iBoundsWidth, this.m_iBoundsHeight);
        }

        public _Sprite GetSprite(int Index)
        {
            return (_Sprite)this.m_alSprites[Index];
        }

        /// <summary>
        /// Hashtable returns null for an unknown ID.
        /// </summary>
        public _Sprite GetSprite(string id)
        {
            return (_Sprite)this.m_htSprites[id];
        }

        /// <summary>
        /// The stored color is applied only to sprites added or replaced later; sprites already in
        /// the list keep their previous setting.
        /// </summary>
        public void SetTransparentColor1(Color clr)
        {
            this.imaTransparency.SetColorKey(clr, clr);
            this.m_colTrans = clr;
        }

        public void SpriteAdd(_Sprite sprSprite)
        {
            sprSprite.SetTransparentColor(this.m_colTrans);
            this.m_alSprites.Add(sprSprite);
            this.m_htSprites[sprSprite.ID] = sprSprite;
        }

        public int SpriteIndex(_Sprite Sprite)
        {
            return this.m_alSprites.IndexOf(Sprite);
        }

        /// <summary>
        /// Every sprite is tested, active or not, with half-open bounds: x must be at least the
        /// left edge and less than the left edge plus Width. The result uses the same
        /// "-1"-terminated index-string format as CheckForSpriteCollision.
        /// </summary>
        public string[] SpriteIntersectsPoint(int x, int y, bool nextMove)
        {
            int x2, y2;
            ArrayList list = new ArrayList(this.m_alSprites.Count);
            for (int i = 0; i < this.m_alSprites.Count; i++)
            {
                _Sprite Sprite = (_Sprite)this.m_alSprites[i];
                if (nextMove)
                {
                    x2 = Sprite.NextX;
                    y2 = Sprite.NextY;
                }
                else
                {
                    x2 = Sprite.X;
                    y2 = Sprite.Y;
                }
                if (((x >= x2) && (x < (x2 + Sprite.Width))) && ((y >= y2) && (y < (Sprite.Height + y2))))
                {
                    list.Add(i.ToString());
                }
            }
            list.Add("-1");
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Any overlap with the window counts as on screen; an index past the end gives false
        /// instead of throwing.
        /// </summary>
        public bool SpriteOnScreen(int SpriteIndex)
        {
            if (SpriteIndex >= this.m_alSprites.Count)
            {
                return false;
            }
            _Sprite Sprite = (_Sprite)this.m_alSprites[SpriteIndex];
            Rectangle screenRect = new Rectangle(0, 0, this.m_iBoundsWidth, this.m_iBoundsHeight);
            Rectangle spriteRect = new Rectangle(Sprite.X, Sprite.Y, Sprite.Width, Sprite.Height);
            return screenRect.IntersectsWith(spriteRect);
        }

        public bool SpriteOnScreen(string id)
        {
            _Sprite Sprite = (_Sprite)this.m_htSprites[id];
            if (Sprite == null)
            {
                return false;
            }
            Rectangle screenRect = new Rectangle(0, 0, this.m_iBoundsWidth, this.m_iBoundsHeight);
            Rectangle spriteRect = new Rectangle(Sprite.X, Sprite.Y, Sprite.Width, Sprite.Height);
            return screenRect.IntersectsWith(spriteRect);
        }

        /// <summary>
        /// The new sprite takes the old one's list slot and so keeps its draw order; the old ID is
        /// removed from the lookup first, so it no longer resolves.
        /// </summary>
        public void SpriteReplace(_Sprite sprSprite, int index)
        {
            this.m_htSprites.Remove(((_Sprite)this.m_alSprites[index]).ID);
            sprSprite.SetTransparentColor(this.m_colTrans);
            this.m_alSprites[index] = sprSprite;
            this.m_htSprites[sprSprite.ID] = sprSprite;
        }

        public int SpritesCount()
        {
            return this.m_alSprites.Count;
        }

        public void Tick()
        {
            this.DrawOffscreenBuffer();
        }

        public bool CheckCollisions
        {
            get
            {
                return this.m_checkCollisions;
            }
            set
            {
                this.m_checkCollisions = value;
            }
        }

        public bool PaintImmediately
        {
            get
            {
                return this.m_bUpdate;
            }
            set
            {
                this.m_bUpdate = value;
            }
        }

    }

}
