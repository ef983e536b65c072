/*
 * Works out how a device icon's border is drawn from four flags: selected, highlighted,
 * network-highlighted and blinking. Style, color, thickness and the grown size, location and
 * rectangle are all derived from these flags each time they are read. Setting Selected,
 * Highlighted or Blinking calls InvalidateHandler so the owner can repaint. The precedence among
 * the flags differs from one property to another, so blinking plus network-highlighted gives a
 * green solid border four pixels thick.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DataNetBase.DeviceIconBox
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal class BorderStyling
    {

        /// <summary>
        /// Called with no arguments after Selected, Highlighted or Blinking changes. It may stay
        /// null, in which case those setters only store the value.
        /// </summary>
        public DeviceIconBox.InvalidateDelegate InvalidateHandler;
        private Rectangle _Rectangle = new Rectangle();
        private Size _Size = new Size();
        private bool _Selected;
        private bool _Highlighted;
        private bool _NetworkHighlighted;
        private bool _Blinking;
        /// <summary>
        /// Base location as set by the caller; the Location getter shifts it while selected.
        /// </summary>
        private Point _Location;
        /// <summary>
        /// Only stored and returned by Offset; no other member of this class reads it.
        /// </summary>
        private bool _Offset;

        public BorderStyling()
        {
        }

        public bool Offset
        {
            get
            {
                return _Offset;
            }

            set
            {
                _Offset = value;
            }
        }


        public Point Location
        {
            get
            {
                // While selected the border moves one pixel up and left, so a stored (10, 20)
                // reads back as (9, 19).
                if (this.Selected)
                {
                    return new Point(_Location.X - 1, _Location.Y - 1);
                }
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }

        public Size Size
        {
            get
            {
                // Grows only for Selected or NetworkHighlighted. A base 32x32 with Selected alone
                // (Thickness 2) reads 36x36, and with Selected and Blinking (Thickness 4) it reads
                // 40x40. Highlighted or Blinking alone leaves it at 32x32.
                if (this.Selected | this.NetworkHighlighted)
                {
                    return new Size(_Size.Width + (2 * this.Thickness), _Size.Height + (2 * this.Thickness));
                }
                return _Size;
            }

            set
            {
                _Size = value;
            }
        }
        public bool Selected
        {
            get
            {
                return _Selected;
            }

            set
            {
                _Selected = value;
                // Deselecting also clears Highlighted, whose setter raises InvalidateHandler as
                // well, so the handler runs twice when Selected is set to false.
                if (!value)
                {
                    this.Highlighted = value;
                }
                if (this.InvalidateHandler != null)
                {
                    this.InvalidateHandler();
                }
            }
        }

        public bool Highlighted
        {
            get
            {
                return _Highlighted;
            }

            set
            {
                _Highlighted = value;
                if (this.InvalidateHandler != null)
                {
                    this.InvalidateHandler();
                }
            }
        }

        public bool NetworkHighlighted
        {
            get
            {
                return _NetworkHighlighted;
            }

            set
            {
                // Unlike Selected, Highlighted and Blinking, this setter does not call
                // InvalidateHandler.
                _NetworkHighlighted = value;
            }
        }

        public bool Blinking
        {
            get
            {
                return _Blinking;
            }

            set
            {
                _Blinking = value;
                if (InvalidateHandler != null)
                {
                    this.InvalidateHandler();
                }
            }
        }

        public ButtonBorderStyle Border
        {
            // Flags are checked in the order NetworkHighlighted, Highlighted, Blinking, Selected,
            // and the first one set wins. A highlighted and selected icon therefore gets a dashed
            // border.
            get
            {
                if (this.NetworkHighlighted)
                    return ButtonBorderStyle.Solid;
                if (this.Highlighted)
                    return ButtonBorderStyle.Dashed;
                if (Blinking)
                    return ButtonBorderStyle.Outset;
                if (this.Selected)
                    return ButtonBorderStyle.Solid;
                return ButtonBorderStyle.None;
            }
        }

        public int Thickness
        {
            // Blinking is tested first here, unlike in Border and Color, so any blinking icon gets
            // 4 whatever else is set. Each other flag gives 2, and no flag gives 0.
            get
            {
                if (this.Blinking)
                    return 4;
                if (this.NetworkHighlighted)
                    return 2;
                if (this.Highlighted)
                    return 2;
                if (this.Selected)
                    return 2;
                return 0;
            }
        }

        /// <summary>
        /// Constant 2, independent of the current flags; equal to what Thickness returns for
        /// Selected alone.
        /// </summary>
        public int ThicknessWhenSelected
        {
            get
            {
                return 2;
            }
        }


        public Color Color
        {
            // Same precedence as Border. White is returned when no flag is set, which pairs with a
            // None border style.
            get
            {
                if (this.NetworkHighlighted)
                    return Color.Green;
                if (this.Highlighted)
                    return Color.OrangeRed;
                if (Blinking)
                    return Color.Crimson;
                if (this.Selected)
                    return Color.PaleGoldenrod;
                return Color.White;
            }
        }
        public Rectangle Rectangle
        {
            // Unlike Size, this always widens by twice Thickness, and X and Y are never shifted. A
            // stored 0,0,32,32 reads 0,0,36,36 while selected and stays 32x32 with no flag set.
            get
            {
                return new Rectangle(_Rectangle.X, _Rectangle.Y,
                                     _Rectangle.Width + (2 * this.Thickness),
                                     _Rectangle.Height + (2 * this.Thickness));
            }

            set
            {
                _Rectangle = value;
            }
        }
    }
}
