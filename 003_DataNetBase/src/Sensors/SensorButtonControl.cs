using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace DataNetBase.Sensors {
    /// <summary>
    /// This class represents the buttons present in the "sensor selection panel"
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SensorButtonControl : System.Windows.Forms.Label {
        //*** FIELDS
        //general
        /// <summary>
        /// Used to determine if the cursor is moving the button or not
        /// </summary>
        protected static Boolean Dragging = false;
        /// <summary>
        /// An integer representing the number of button that have been created
        /// </summary>
        protected static int NumberOfDevices = 0;
        /// <summary>
        /// A Point for the button Location before it was moved
        /// </summary>
        public static Point BeforeMoveLocation;
        //Mouse clicks
        protected static int startx = 0;
        protected static int starty = 0;
        //ToolTip to be displayed next to the button when hovering over it
        public Boolean DisplayToolTip;
        //When downloading
        internal Boolean Downloading;
        //*** EVENTS
        //Sensor was moved
        public event SensorButtonWasMovedEventHandler SensorButtonWasMovedEvent; //Used when the button was moved
        public event SensorButtonMouseDownEventHandler SensorButtonMouseDownEvent; //Used when the mouse was pressed on the button
        public event RemoveSensorButtonEventHandler RemoveSensorButtonEvent; //Used to delete the button
        public event SensorButtonDoubleClickEventHandler SensorButtonDoubleClickEvent; //Used to display the setting if double clicking on the button
        /// <summary>
        /// Taken from the static counter in the constructor; the counter only ever goes up, so an
        /// index is not reused after a button is removed.
        /// </summary>
        public int DeviceIndex; //Position of the button in the sensor selection panel (!! not the same as the Sensor Index !!)

        //*** METHODS
        //constructor
        public SensorButtonControl() {
            //Property declarations
            this.DisplayToolTip = false; //ToolTip set to false initially
            this.AutoEllipsis = false;
            //gives an index to the device connected
            this.DeviceIndex = NumberOfDevices;
            //increments the number of devices by one
            NumberOfDevices += 1;
        }

        /// <summary>
        /// The image drawn at the centre of a canvas the size of Bounds, as a centred PictureBox shows it.
        /// </summary>
        internal static Image GetCenteredImage(Image Source, Rectangle Bounds) {
            Bitmap Canvas = new Bitmap(Math.Max(1, Bounds.Width), Math.Max(1, Bounds.Height));
            if (Source != null)
                using (Graphics G = Graphics.FromImage(Canvas))
                    G.DrawImage(Source, (Canvas.Width - Source.Width) / 2, (Canvas.Height - Source.Height) / 2, Source.Width, Source.Height);
            return Canvas;
        }

        //*** METHODS
        /// <summary>
        /// Calls the RemoveSensorButtonEvent handler
        /// </summary>
        public void Remove() {
            // The button does not remove itself; the owner that handles this event does.
            this.RemoveSensorButtonEvent(this, new EventArgs());
        }
        //override button behavior
        //mousedown event
        protected override void OnMouseDown(MouseEventArgs e) {
            // Dragging, startx, starty and BeforeMoveLocation are static, so all buttons share one
            // drag state and only one button can be dragged at a time.
            Dragging = true;
            // Kept so that mouse-up can tell a real move from a plain click.
            BeforeMoveLocation = this.Location;
            // The grab point is relative to the button, so the button keeps the same offset under
            // the cursor while dragging.
            startx = e.X;
            starty = e.Y;
            //raises the SensorButtonMouseDownEvent event
            this.SensorButtonMouseDownEvent(this, new EventArgs());
            //passes on the event to the base class
            base.OnMouseDown(e);
        }
        //mousemove event (when dragging)
        protected override void OnMouseMove(MouseEventArgs e) {
            if (Dragging) {
                //change the cursor design
                this.Cursor = Cursors.SizeAll;
                // e.X is relative to the button, so this adds the cursor's shift from the grab
                // point; with Left 100, grabbed at x 10 and the cursor now at 25, left becomes
                // 115.
                int left = this.Left + e.X - startx;
                int top = this.Top + e.Y - starty;

                //If the new left point is less than zero move button to zero for left
                left = left < 0 ? 0 : (left + this.Width) > this.Parent.ClientRectangle.Width ? this.Parent.ClientRectangle.Width - this.Width : left;
                // Keeps the button inside the parent's client area; with a parent 200 high and a
                // button 30 high, a top of 190 becomes 170.
                top = top < 0 ? 0 : (top + this.Height) > this.Parent.ClientRectangle.Height ? this.Parent.ClientRectangle.Height - this.Height : top;
                //sets the new Left and Top for the button
                this.Left = left;
                this.Top = top;
            }
            // Passed on whether or not dragging, so MouseMove subscribers still get every move.
            base.OnMouseMove(e);
        }
        //overrides the mouseup event
        protected override void OnMouseUp(MouseEventArgs e) {
            // The moved event is raised only when the location changed since mouse-down, so a
            // click without movement does not raise it.
            Dragging = false;
            this.Cursor = Cursors.Arrow; //sets the cursor back to its original look
            //Mouse was dragged, new window selection
            if(BeforeMoveLocation != this.Location)
                this.SensorButtonWasMovedEvent(this, new EventArgs());
            //passes the event on to the base class event
            base.OnMouseUp(e);
        }
        //Double click
        protected override void OnMouseDoubleClick(MouseEventArgs e) {
            this.SensorButtonDoubleClickEvent(this, new EventArgs());
            base.OnMouseDoubleClick(e);
        }

        //*** DELEGATES
        //SensorButtonWasMoved
        public delegate void SensorButtonWasMovedEventHandler(object sender, EventArgs e);
        //SensorButtonMouseDown
        public delegate void SensorButtonMouseDownEventHandler(object sender, EventArgs e);
        //RemoveSensorButton Event
        public delegate void RemoveSensorButtonEventHandler(object sender, EventArgs e);
        //SensorButtonDoubleClick
        public delegate void SensorButtonDoubleClickEventHandler(object sender, EventArgs e);
    }
}
