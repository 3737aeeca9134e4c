using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SpriteLibrary
{
    //defines an object that can be drawn and animated on screen
    public class _Sprite
    {
        private ImageAttributes imaTransparency;
        private bool m_bIsActive, m_bIsAnimated, m_bIsCollider, m_bIsContained, m_bIsVisible, m_bMarkedForDelete;
        private Bitmap[] m_bmFrames;
        private int m_iCurFrame, m_iDirAngle;
        private bool m_bFrameForward;
        private int m_iFrameHeight;
        public int m_HLast;
        private int m_iFrameSpeed, m_iFrameWidth;
        public int m_WLast;
        private int m_iLifeTimeCounter, m_iTotalFrames, m_iVelocity, m_XLoc;
        public int m_XLocLast;
        private double m_XSpd;
        private int m_YLoc;
        public int m_YLocLast;
        private double m_YSpd;
        private string m_id;
        private string m_data;
        private string[] m_dataArray;
        private bool m_bHasDestination;
        private int m_iDestX, m_iDestY, m_iCounter;
        public int DirectionBackward, DirectionForward;

        public _Sprite(Bitmap Bitmap, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            _SpriteCommon();
            Load(Bitmap, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }

        public _Sprite(string FileName, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            _SpriteCommon();
            Load(FileName, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }

        public _Sprite(Bitmap[] Frames, int FrameCount, int FrameWidth, int FrameHeight)
        {
            _SpriteCommon();
            Load(Frames, FrameCount, FrameWidth, FrameHeight);
        }

        private void _SpriteCommon()
        {
            m_iCurFrame = 0;            //current frame displayed in sprite
            m_bFrameForward = true;     //direction frame animates in (true = forward, false = backward)
            // -1 means no lifetime limit.
            m_iLifeTimeCounter = -1;
            imaTransparency = new ImageAttributes();
            IsActive = true;
            IsAnimated = true;
            IsCollider = true;
            IsContained = true;
            IsVisible = true;
            m_id = "";
            m_data = "";
            m_bHasDestination = false;
            m_iDestX = 0;
            m_iDestY = 0;
            m_iCounter = 0;
        }

        // Set sprite to next frame
        private void NextFrame()
        {
            // Wraps back to frame 0 after the last frame; FrameCount must be at least 1 or this
            // divides by zero.
            m_iCurFrame = (m_iCurFrame + 1) % m_iTotalFrames;
        }

        // Set sprite to previous frame
        private void PrevFrame()
        {
            m_iCurFrame--;
            if (m_iCurFrame < 0)
            {
                // Wraps from frame 0 to the last frame, so backward animation loops like forward
                // animation.
                m_iCurFrame = m_iTotalFrames - 1;
            }
        }

        //increment sprite location by speed
        public void Move()
        {
            // increment coordinates by speed
            m_XLoc = m_XLoc + Convert.ToInt32(Math.Round(m_XSpd));
            m_YLoc = m_YLoc + Convert.ToInt32(Math.Round(m_YSpd));
            // A counter of -1 means no lifetime timer; counting down stops once it reaches -1.
            if (LifeTimeCounter >= 0)
            {
                LifeTimeCounter -= 1;
                // Only the step from 0 to -1 deactivates, so a counter set to 3 leaves the sprite
                // active for 3 more moves and makes it inactive on the 4th.
                if (LifeTimeCounter == -1)	//counter has just finished
                {
                    IsActive = false;
                }
            }
        }

        //draw image to screen
        public void Display(Graphics g)
        {
            // Prepare for erasure of sprite
            m_XLocLast = m_XLoc;
            m_YLocLast = m_YLoc;
            m_HLast = m_iFrameHeight;
            m_WLast = m_iFrameWidth;
            //define and draw source image rectangle
            Rectangle R1 = new Rectangle(m_XLoc, m_YLoc, m_iFrameWidth, m_iFrameHeight);
            // The ImageAttributes overload is used so the colour key set by SetTransparentColor is
            // applied; without it the key colour would be drawn as solid pixels.
            g.DrawImage(m_bmFrames[m_iCurFrame], R1, 0, 0, m_iFrameWidth, m_iFrameHeight, GraphicsUnit.Pixel, imaTransparency);

            // Animate frames if animated is true
            if (m_bIsAnimated)
            {
                // FrameSpeed is the number of frames stepped per Display call; 0 holds the current
                // frame, and a negative value also never advances it.
                for (int j = 1; j <= m_iFrameSpeed; j++)
                {
                    if (m_bFrameForward)
                    {
                        NextFrame();
                    }
                    else
                    {
                        PrevFrame();
                    }
                }
            }
        }

        //erase the sprite from screen
        public void EraseSprite(Graphics g, Bitmap bmBack)
        {
            // Clear sprite graphic (by redrawing background over it)
            Rectangle ScreenRect = new Rectangle(m_XLocLast, m_YLocLast, m_WLast, m_HLast); //define source and destination image rectangles
            // The same rectangle is used as source and destination, so bmBack must be the same
            // size and alignment as the drawing surface for the erased area to line up.
            g.DrawImage(bmBack, ScreenRect, ScreenRect, GraphicsUnit.Pixel);
        }

        // Detect intersection with point
        public bool IntersectsPoint(int x, int y)
        {
            // Hit test is inclusive on the left and top edges and exclusive on the right and
            // bottom, so a 32x32 sprite at (10,10) is hit by x in 10..41 and y in 10..41.
            bool intersects = (x >= m_XLoc) && (x < m_XLoc + m_iFrameWidth) && (y >= m_YLoc) && (y < m_iFrameHeight + m_YLoc);
            return intersects;
        }

        //load a sprite from a bitmap using the supplied parameters
        public void Load(Bitmap b, int iFrameCount, int iFrameWidth, int iFrameHeight, int iFramesPerRow)
        {
            m_bmFrames = new Bitmap[iFrameCount];
            m_iTotalFrames = iFrameCount;
            // Frame size is checked before any bitmaps are allocated, but m_bmFrames and the frame
            // count have already been replaced when this throws.
            if (iFrameWidth < 1 | iFrameHeight < 1)
            {
                throw new System.Exception("_Sprite.Load: Invalid frame size.");
            }
            for (int i = 0; i < iFrameCount; i++)
            {
                m_bmFrames[i] = new Bitmap(iFrameWidth, iFrameHeight);
            }
            int x = 0;
            int y = 0;

            for (int i = 0; i < iFrameCount; i++)
            {
                // Starts a new row every iFramesPerRow frames; with 4 per row and 32x32
                // frames, frame 5 is taken from (32,32). iFramesPerRow must not be 0.
                if (i > 0 & i % iFramesPerRow == 0)
                {
                    y += iFrameHeight;
                    x = 0;
                }
                Graphics g = Graphics.FromImage(m_bmFrames[i]);
                Rectangle r = new Rectangle(0, 0, iFrameWidth, iFrameHeight); //destination
                Rectangle r2 = new Rectangle(x, y, iFrameWidth, iFrameHeight); //source
                // Each frame is copied into its own bitmap so it can later be drawn
                // independently of the sheet.
                g.DrawImage(b, r, r2, GraphicsUnit.Pixel);
                x += iFrameWidth;
                g.Dispose();
            }
            m_iFrameWidth = iFrameWidth;
            m_iFrameHeight = iFrameHeight;
        }

        //load a sprite from a file using the supplied parameters
        public void Load(string sFileName, int iFrameCount, int iFrameWidth, int iFrameHeight, int iFramesPerRow)
        {
            Bitmap BM = new Bitmap(sFileName.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            Load(BM, iFrameCount, iFrameWidth, iFrameHeight, iFramesPerRow);
            BM.Dispose();
        }

        //load a sprite from a bitmap using the supplied parameters
        public void Load(Bitmap[] baFrames, int iFrameCount, int iFrameWidth, int iFrameHeight)
        {
            // Keeps the caller's array rather than copying it, so later changes to the array show
            // up in the sprite.
            m_bmFrames = baFrames;
            m_iFrameWidth = iFrameWidth;
            m_iFrameHeight = iFrameHeight;
            m_iTotalFrames = iFrameCount;
        }

        //specify a color to be drawn with a clear background
        public void SetTransparentColor(Color col)
        {
            imaTransparency.SetColorKey(col, col);
        }

        public int Counter
        {
            get { return m_iCounter; }
            set { m_iCounter = value; }
        }

        //gets or sets the frame to display as the current frame
        public int CurrentFrame
        {
            get { return m_iCurFrame; }
            // No range check is made; the value must be below FrameCount or Display will index
            // past the frames.
            set { m_iCurFrame = value; }
        }

        public string Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public string[] DataArray
        {
            get { return m_dataArray; }
            set { m_dataArray = value; }
        }

        public int DestinationX
        {
            get { return m_iDestX; }
            set { m_iDestX = value; }
        }

        public int DestinationY
        {
            get { return m_iDestY; }
            set { m_iDestY = value; }
        }

        //gets or sets the angle the sprite is facing
        public int Direction
        {
            get { return m_iDirAngle; }
            set
            {
                m_iDirAngle = value;
                // Degrees are converted to radians; with screen y growing downward, 90 degrees
                // moves down.
                double a = Convert.ToDouble(m_iDirAngle) * 2 * Math.PI / 360;
                // Speeds are recomputed here and in Velocity, so both can be set in either order;
                // velocity 5 at 0 degrees gives an x speed of 5 and a y speed of 0.
                m_XSpd = m_iVelocity * Math.Cos(a);
                m_YSpd = m_iVelocity * Math.Sin(a);
            }
        }

        //gets of sets the frames of animation for a sprite
        public Bitmap[] FrameBitmaps
        {
            get { return m_bmFrames; }
            set { m_bmFrames = value; }
        }

        //gets or sets the number of animation frames to display for a sprite
        public int FrameCount
        {
            get { return m_iTotalFrames; }
            set { m_iTotalFrames = value; }
        }

        // gets or sets the animation direction
        public bool FrameForward
        {
            get { return m_bFrameForward; }
            set { m_bFrameForward = value; }
        }

        //gets or sets the animation speed
        public int FrameSpeed
        {
            get { return m_iFrameSpeed; }
            set { m_iFrameSpeed = value; }
        }

        public bool HasDestination
        {
            get { return m_bHasDestination; }
            set { m_bHasDestination = value; }
        }

        //gets or sets the height of the sprite
        public int Height
        {
            get { return m_iFrameHeight; }
            set { m_iFrameHeight = value; }
        }
        //gets or sets a string sprite identifier
        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        // Gets or sets the sprites state. When a sprite is not active it will not be processed in any way by the game engines. The default is True.
        public bool IsActive
        {
            get { return m_bIsActive; }
            set { m_bIsActive = value; }
        }

        // Gets or sets if the sprites animation is enabled. The default is True.
        public bool IsAnimated
        {
            get { return m_bIsAnimated; }
            set { m_bIsAnimated = value; }
        }

        // Gets or sets the sprites collision flag. If True the sprite will be being checked against other sprites in the TestSpriteCollision call. The default is True.
        public bool IsCollider
        {
            get { return m_bIsCollider; }
            set { m_bIsCollider = value; }
        }

        // Gets or sets the sprites containment flag. If True the sprite will be removed from the game when it exits the window bounds in the TestSpriteContains call. The default is True.
        public bool IsContained
        {
            get { return m_bIsContained; }
            set { m_bIsContained = value; }
        }

        // Gets or sets the sprites visible state. The default is True.
        public bool IsVisible
        {
            get { return m_bIsVisible; }
            set { m_bIsVisible = value; }
        }

        // Gets or sets the lifetime timer flag. A value of 0 or greater indicates a lifetime timer is active. The default is -1.
        public int LifeTimeCounter
        {
            get { return m_iLifeTimeCounter; }
            set
            {
                m_iLifeTimeCounter = value;
                // Only a positive value reactivates the sprite; setting 0 leaves IsActive
                // unchanged and makes the next Move deactivate it.
                if (m_iLifeTimeCounter > 0)
                {
                    IsActive = true;
                }
            }
        }

        // Gets or sets the sprites delete flag. If the flag is set the sprite is removed from the game loop and therefore cannot be referenced afterwards. The default is False.
        public bool MarkedForDelete
        {
            get { return m_bMarkedForDelete; }
            set
            {
                m_bMarkedForDelete = value;
                // Clearing the flag does not set IsActive back to true.
                if (m_bMarkedForDelete)
                {
                    IsActive = false;
                }
            }
        }

        // Gets the x value the sprite will be relocated to next cycle.
        public int NextX
        {
            // Uses the same rounding as Move, so it predicts exactly where the next Move will
            // place the sprite.
            get { return m_XLoc + Convert.ToInt32(Math.Round(m_XSpd)); }
        }

        // Gets the y value the sprite will be relocated to next cycle.
        public int NextY
        {
            get { return m_YLoc + Convert.ToInt32(Math.Round(m_YSpd)); }
        }

        // Gets or sets the sprites speed in pixels per cycle. The default is 0.
        public int Velocity
        {
            get { return m_iVelocity; }
            set
            {
                m_iVelocity = value;
                double a = Convert.ToDouble(m_iDirAngle) * 2 * Math.PI / 360;
                m_XSpd = m_iVelocity * Math.Cos(a);
                m_YSpd = m_iVelocity * Math.Sin(a);
            }
        }

        // Gets or sets the width of the sprite
        public int Width
        {
            get { return m_iFrameWidth; }
            set { m_iFrameWidth = value; }
        }

        // Gets or sets the sprites x location 
        public int X
        {
            get { return m_XLoc; }
            set { m_XLoc = value; }
        }

        // Gets or sets the sprites y location 
        public int Y
        {
            get { return m_YLoc; }
            set { m_YLoc = value; }
        }
    }

}
