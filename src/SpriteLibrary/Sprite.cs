/*
 * Wraps a single _Sprite and forwards every member to it. Value exposes the wrapped object, which
 * is what GameWindow.SpriteAdd and the other window methods take. The constructors with arguments
 * build the wrapped sprite from a file, a sheet bitmap or a frame array. The parameterless
 * constructor leaves it null, so Value must be assigned before any other member is used. Most
 * flags here are read by the window on each Tick to decide which sprites move, draw and raise
 * events.
 */
using System.Windows.Forms;
using System.Drawing;
using SpriteLibrary;

namespace SpriteLibrary
{
    public class Sprite
    {
        private _Sprite sp;


        public Sprite()
        {
        }

        public Sprite(string FileName, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            sp = new _Sprite(FileName, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }
        public Sprite(System.Drawing.Bitmap Bitmap, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            sp = new _Sprite(Bitmap, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }
        public Sprite(System.Drawing.Bitmap[] Frames, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            sp = new _Sprite(Frames, FrameCount, FrameWidth, FrameHeight);
        }

        public bool IntersectsPoint(int x, int y)
        {
            return sp.IntersectsPoint(x, y);
        }

        public void LoadBitmap(System.Drawing.Bitmap Bitmap, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            sp.Load(Bitmap, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }
        public void LoadFile(string FileName, int FrameCount, int FrameWidth, int FrameHeight, int FramesPerRow)
        {
            sp.Load(FileName, FrameCount, FrameWidth, FrameHeight, FramesPerRow);
        }
        public void LoadFrames(System.Drawing.Bitmap[] frames, int FrameCount, int FrameWidth, int FrameHeight)
        {
            sp.Load(frames, FrameCount, FrameWidth, FrameHeight);
        }
        public void SetFrameDirection(bool Forward)
        {
            sp.FrameForward = Forward;
        }

        /// <summary>
        /// A positive counter is decremented once per Tick while the sprite is active, and the
        /// window raises its count event on the tick it reaches zero; setting 3 fires on the third
        /// Tick. Negative values are stored as zero, so -5 disables the count event just as 0 does.
        /// </summary>
        public int Counter
        {
            get
            {
                return sp.Counter;
            }
            set
            {
                sp.Counter = (value > 0 ? value : 0);
            }
        }
        public int CurrentFrame
        {
            get
            {
                return sp.CurrentFrame;
            }
            set
            {
                sp.CurrentFrame = value;
            }
        }
        public string Data
        {
            get
            {
                return sp.Data;
            }
            set
            {
                sp.Data = value;
            }
        }
        public string[] DataArray
        {
            get
            {
                return sp.DataArray;
            }
            set
            {
                sp.DataArray = value;
            }
        }
        /// <summary>
        /// While HasDestination is true, the destination event fires on every Tick in which this
        /// point lies inside the sprite's rectangle.
        /// </summary>
        public int DestinationX
        {
            get
            {
                return sp.DestinationX;
            }
            set
            {
                sp.DestinationX = value;
            }
        }
        public int DestinationY
        {
            get
            {
                return sp.DestinationY;
            }
            set
            {
                sp.DestinationY = value;
            }
        }

        public int Direction
        {
            get
            {
                return sp.Direction;
            }
            set
            {
                sp.Direction = value;
            }
        }

        public System.Drawing.Bitmap[] FrameBitmaps
        {
            get
            {
                return sp.FrameBitmaps;
            }
            set
            {
                sp.FrameBitmaps = value;
            }
        }
        public int FrameCount
        {
            get
            {
                return sp.FrameCount;
            }
            set
            {
                sp.FrameCount = value;
            }
        }
        public bool FrameForward
        {
            get
            {
                return sp.FrameForward;
            }
            set
            {
                sp.FrameForward = value;
            }
        }
        public int FrameSpeed
        {
            get
            {
                return sp.FrameSpeed;
            }
            set
            {
                sp.FrameSpeed = value;
            }
        }
        /// <summary>
        /// Only sprites with this flag set are tested against their destination point each Tick.
        /// </summary>
        public bool HasDestination
        {
            get
            {
                return sp.HasDestination;
            }
            set
            {
                sp.HasDestination = value;
            }
        }
        public int Height
        {
            get
            {
                return sp.Height;
            }
            set
            {
                sp.Height = value;
            }
        }
        /// <summary>
        /// The key for GetSpriteID and SpriteOnScreenID. The window keeps sprites in a Hashtable by
        /// ID, so it must not be null. A repeated ID replaces the earlier sprite in that lookup,
        /// while both stay in the draw list.
        /// </summary>
        public string ID
        {
            get
            {
                return sp.ID;
            }
            set
            {
                sp.ID = value;
            }
        }
        /// <summary>
        /// Inactive sprites are not moved, drawn, checked for collisions or hit by mouse clicks.
        /// They are still erased each Tick and still found by SpriteIntersectsPoint.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return sp.IsActive;
            }
            set
            {
                sp.IsActive = value;
            }
        }
        public bool IsAnimated
        {
            get
            {
                return sp.IsAnimated;
            }
            set
            {
                sp.IsAnimated = value;
            }
        }
        /// <summary>
        /// Sprite-to-sprite collisions are reported only between two active sprites that both have
        /// this flag set, and only while the window's collision checking is on.
        /// </summary>
        public bool IsCollider
        {
            get
            {
                return sp.IsCollider;
            }
            set
            {
                sp.IsCollider = value;
            }
        }
        /// <summary>
        /// Enables edge events when the sprite's rectangle touches or passes the window bounds.
        /// </summary>
        public bool IsContained
        {
            get
            {
                return sp.IsContained;
            }
            set
            {
                sp.IsContained = value;
            }
        }
        /// <summary>
        /// Hides the sprite from drawing only; it still moves and raises events.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return sp.IsVisible;
            }
            set
            {
                sp.IsVisible = value;
            }
        }
        public int LifeTimeCounter
        {
            get
            {
                return sp.LifeTimeCounter;
            }
            set
            {
                sp.LifeTimeCounter = value;
            }
        }

        /// <summary>
        /// Read by DeleteMarkedSprites, which removes flagged sprites; setting it alone changes
        /// nothing until that call.
        /// </summary>
        public bool MarkedForDelete
        {
            get
            {
                return sp.MarkedForDelete;
            }
            set
            {
                sp.MarkedForDelete = value;
            }
        }
        /// <summary>
        /// Read-only; the window's collision and point queries use NextX and NextY when asked to
        /// look at the next move.
        /// </summary>
        public int NextX
        {
            get
            {
                return sp.NextX;
            }
        }
        public int NextY
        {
            get
            {
                return sp.NextY;
            }
        }
        /// <summary>
        /// Setting this swaps the wrapped sprite, and every other member then acts on the new one.
        /// </summary>
        public _Sprite Value
        {
            get
            {
                return sp;
            }
            set
            {
                sp = value;
            }
        }
        public int Velocity
        {
            get
            {
                return sp.Velocity;
            }
            set
            {
                sp.Velocity = value;
            }
        }
        public int Width
        {
            get
            {
                return sp.Width;
            }
            set
            {
                sp.Width = value;
            }
        }
        public int X
        {
            get
            {
                return sp.X;
            }
            set
            {
                sp.X = value;
            }
        }
        public int Y
        {
            get
            {
                return sp.Y;
            }
            set
            {
                sp.Y = value;
            }
        }

    }

}
