using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Drawing.Drawing2D;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase.DeviceIconBox
{
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]

    class DeviceBox : PictureBox
    {
        internal delegate void DeviceBoxFinishMovingEventHandler(object sender, EventArgs e);
        public delegate void DeviceBoxStartMovingEventHandler(object sender, EventArgs e);
        internal delegate void DeviceBoxDoubleClickEventHandler(object sender, EventArgs e);

        /// <summary>
        /// indica si se permite mover los controles DeviceBox
        /// </summary>
        public static bool LockMovement = false;
        /// <summary>
        /// almacenar la hora de cuando fué el último click en el botón izquierdo del mouse (para 
        /// permitir movimiento del DeviceIcon sobr el Map). Este click no tiene que ser
        /// sobre el control DeviceBox que implementa este Map
        /// </summary>
        public static DateTime LastClickTime = DateTime.Now;
        /// <summary>
        /// controla si se está moviendo el control DeviceBox
        /// </summary>
        protected static bool Dragging = false;
        /// <summary>
        /// cuenta el número de dispositivos que hay en memoria
        /// </summary>
        protected static int NumberOfDevices = 0;

        //propiedades públicas para manejar el rectángulo de selección del Map
        public static int startx = 0;
        public static int starty = 0;
        //variables que guardan el desplazamiento en el eje x y en el eje y, 
        //respectivamente, de un control DeviceBox, para aplicar similar desplazamiento a
        //los controles DeviceBox seleccionados
        /// <summary>
        /// almacena el desplazamiento en el eje x de un control DeviceBox, para aplicar similar desplazamiento
        /// a los otros controles DeviceBox seleccionados
        /// </summary>
        public static int DeltaX = 0;
        /// <summary>
        /// almacena el desplazamiento en el eje y de un control DeviceBox, para aplicar similar desplazamiento
        /// a los otros controles DeviceBox seleccionados
        /// </summary>
        public static int DeltaY = 0;
        /// <summary>
        /// ImageList a partir del cual, se generan los íconos que se despliegan en el Map
        /// </summary>
        public static ImageList DeviceStatesImageList = null;
        /// <summary>
        /// color del sector en el anillo
        /// </summary>
        private static Color PieColor = Color.RoyalBlue;
        /// <summary>
        /// color del sector en el anillo utilizado cuando el dispositivo está descargando 
        /// el historial de eventos o archivos de configuración
        /// </summary>
        private static Color DownloadingPieColor = Color.SeaGreen;
        /// <summary>
        /// pincel que se utiliza para mostrar el anillo que indica el progreso de descarga en la cola de
        /// historias o archivos de configuración
        /// </summary>
        private static SolidBrush PieBrush = new SolidBrush(Color.FromArgb((int)(0.75 * PieColor.A), PieColor));
        /// <summary>
        /// pincel utilizado para para mostrar el anillo que indica el progreso de descarga en la cola de
        /// historias o archivos de configuración (cuando el dispositivo está descargando
        /// el historial de eventos o los archivos de configuración
        /// </summary>
        private static SolidBrush DownloadingPieBrush = new SolidBrush(Color.FromArgb((int)(0.75 * DownloadingPieColor.A), DownloadingPieColor));
        /// <summary>
        /// pincel para indicar el progreso de actualizar los estados de los enrutadores hijos en la pantalla
        /// del Map para aplicaciones del tipo Repeater
        /// </summary>
        private static SolidBrush RepeaterRefreshPieBrush = new SolidBrush(Color.FromArgb((int)(0.5 * Color.Purple.A), Color.Purple));
        /// <summary>
        /// objeto que sincroniza la mezcla de las imágenes de los íconos
        /// </summary>
        private static object LockWhileMergingImage = new object();
        //objeto que controla el estilo del borde del ícono del dispositivo
        private BorderStyling Style = new BorderStyling();
        /// <summary>
        /// ToolTip que muestra mensajes en el Map
        /// </summary>
        public ToolTip MessageToolTip = new ToolTip();
        public event DeviceBoxDoubleClickEventHandler DeviceBoxDoubleClickEvent;
        public event DeviceBoxStartMovingEventHandler DeviceBoxStartMovingEvent;
        public event DeviceBoxFinishMovingEventHandler DeviceBoxFinishMovingEvent;
        internal delegate void BringControlToTopDelegate(Control ctrl);
        public BringControlToTopDelegate BringControlToTop;
        internal BackgroundStatesEnum BackgroundState;
        internal BatteryStatesEnum BatteryState;
        internal AntennaStatesEnum AntennaState;
        internal UpdateImageDelegate UpdateImage;
        /// <summary>
        /// tamaño original con que se creó el control DeviceBox
        /// </summary>
        private Size OriginalSize;
        /// <summary>
        /// porcentaje relativo de la localización en el eje x con respecto al Parent que lo contiene
        /// </summary>
        public float RelativeX = 0.5f;
        /// <summary>
        /// porcentaje relativo de la localización en el eje y con respecto al Parent que lo contiene
        /// </summary>
        public float RelativeY = 0.5f;
        /// <summary>
        /// porcentaje relativo de la localización en el eje x del texto con respecto al Parent que lo contiene
        /// </summary>
        public float DeviceLabelRelativeX = 0.5f;
        /// <summary>
        /// porcentaje relativo de la localización en el eje y del texto con respecto al Parent que lo contiene
        /// </summary>
        public float DeviceLabelRelativeY = 0.5f;
        /// <summary>
        /// indica si el control DeviceBox fué seleccionado (por ejemplo, para arrastrarlo o copiarlo) o no
        /// </summary>
        public bool Selected;
        /// <summary>
        /// indica si el control DeviceBox está resaltado o no
        /// </summary>
        public bool Highlighted;
        /// <summary>
        /// indica si el control DeviceBox pertenece a una red que está resaltada o no
        /// </summary>
        public bool NetworkHighlighted;
        /// <summary>
        /// indica el número consecutivo de las DLLs de dispositivos del mismo tipo en el Map
        /// </summary>
        public int DeviceIndex;
        /// <summary>
        /// indica que el control DeviceBox puede desplegar un tooltip con el contenido del mensaje (MessageToolTipText) o no
        /// </summary>
        public bool DisplayToolTip;
        /// <summary>
        /// indica el porcentaje de progreso en el proceso de descarga de archivos de configuración o
        /// historias de eventos del dispositivo
        /// </summary>
        protected byte _QueueProgress;
        /// <summary>
        /// indica si el dispositivo se está descargando los mensajes en la cola de historias o archivos de configuración
        /// </summary>
        public bool Downloading;
        /// <summary>
        /// indica si el ícono del dispositivo debe ser actualizado
        /// </summary>
        public bool IconImageMustBeUpdated;
        /// <summary>
        /// indica el porcentaje de enrutadores hijos que han sido actualizados
        /// </summary>
        public byte RefreshChildrenConnectionsProgress;
        /// <summary>
        /// objeto que permite sincronizar las sobreescrituras de los controles
        /// </summary>
        protected object paintLock = new object();
        /// <summary>
        /// texto que despliega el Label que acompaña al DeviceBox
        /// </summary>
        public Label DeviceLabel;
        /// <summary>
        /// clase de dispositivos declarada en el plugin correspondiente que contiene la información del dispositivo
        /// </summary>
        public GenericDevice DeviceInfo;
        /// <summary>
        /// objeto para parpadear el control DeviceBox
        /// </summary>
        protected BackgroundWorker Blinker = new BackgroundWorker();
        /// <summary>
        /// barra de progreso
        /// </summary>
        protected System.Windows.Forms.ProgressBar progressBar = new ProgressBar();
        protected object ProgressBarLock = new object();

        private delegate void IntCallback(int obj);
        private delegate void ObjectCallback(object obj);

        internal void ShowProgressBar(int Miliseconds)
        {
            if (this.progressBar.InvokeRequired)
            {
                IntCallback d = new IntCallback(ShowProgressBar);
                this.progressBar.Invoke(d, new object[] { Miliseconds });
            }
            else
            {
                try
                {
                    this.progressBar.Visible = true;
                    this.progressBar.BringToFront();
                    // The wait runs on its own thread so the marshalled UI call returns at once
                    // and the bar stays visible while the message loop keeps painting.
                    Thread Aux = new Thread(ShowProgressBarAux);
                    Aux.Name = "ShowProgressBarAux";
                    Aux.Start(Miliseconds);
                }
                catch (Exception ex)
                {
                    DeviceInfo.Log(ex);
                }
            }
        }
        private void ShowProgressBarAux(object Miliseconds)
        {
            // Convert.ToInt16 limits the duration to 32767 milliseconds; a larger value throws
            // here on the helper thread.
            int Milisecs = Convert.ToInt16(Miliseconds);
            bool LockTaken = false;
            // A zero duration skips the lock and only hides the bar, which is how the marshalled
            // re-entry below finishes; a nonzero duration proceeds only if no other timer holds
            // the lock, so overlapping calls do not stack sleeps and the first timer alone decides
            // when the bar hides.
            if (Milisecs == 0 || (LockTaken = System.Threading.Monitor.TryEnter(this.ProgressBarLock)))
            {
                try
                {
                    if (Milisecs != 0)
                    {
                        // Monitor is re-entrant, so this nested lock on the same object succeeds
                        // while TryEnter already holds it; the sleep runs on the helper thread and
                        // never blocks the UI thread.
                        lock (this.ProgressBarLock)
                        {
                            Thread.Sleep(Milisecs);
                        }
                    }
                    // The helper thread cannot touch the control, so it re-enters this method on
                    // the UI thread with 0, which takes the hide-only path without sleeping or
                    // locking again.
                    if (this.progressBar.InvokeRequired)
                    {
                        ObjectCallback d = new ObjectCallback(ShowProgressBarAux);
                        this.progressBar.Invoke(d, new object[] { 0 });
                    }
                    else
                    {
                        this.progressBar.Visible = false;
                    }
                }
                catch (Exception)
                {
                    this.progressBar.Visible = false;
                }
                finally
                {
                    // Only the thread that actually acquired the lock through TryEnter releases
                    // it; the zero path never took it and must not exit it.
                    if (LockTaken)
                    {
                        System.Threading.Monitor.Exit(this.ProgressBarLock);
                    }
                }
            }
        }

        /// <summary>
        /// constructor del control DeviceBox
        /// </summary>
        /// <param name="UpdateImage">apuntador a función que actualiza el ícono del dispositivo cuando cambian su estado</param>
        /// <param name="OriginalSize">tamaño original con que se creó el control DeviceBox</param>
        /// <param name="LabelText">texto que despliega el Label que acompaña al DeviceBox</param>
        /// <param name="DeviceInfo">clase de dispositivos declarada en el plugin correspondiente que contiene la información del dispositivo</param>
        public DeviceBox(UpdateImageDelegate UpdateImage, Size OriginalSize, string LabelText, GenericDevice DeviceInfo)
        {
            this.Tag = "DeviceBox";
            this.DeviceInfo = DeviceInfo;
            this.Style.InvalidateHandler = new InvalidateDelegate(this.Invalidate);
            this.SubscribeUpdateImage(UpdateImage);
            DeviceLabel = new Label();
            this.DeviceLabel.Visible = Settings.SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView && LabelText != "";
            this.DeviceLabel.Text = LabelText;
            this.DeviceLabel.Font = DeviceBox.myFontBold;
            this.DeviceLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.DeviceLabel.AutoSize = true;
            this.DeviceLabel.BorderStyle = BorderStyle.FixedSingle;
            this.DeviceLabel.MouseDown += new MouseEventHandler(DeviceLabel_MouseDown);
            this.DeviceLabel.MouseUp += new MouseEventHandler(DeviceLabel_MouseUp);
            this.DeviceLabel.MouseMove += new MouseEventHandler(DeviceLabel_MouseMove);
            this.DeviceLabel.TextChanged += new EventHandler(DeviceLabel_TextChanged);
            this.Selected = false;
            this.OriginalSize = OriginalSize;
            this.Size = OriginalSize;
            this.BackgroundState = BackgroundStatesEnum.NotInitialized;
            this.BatteryState = BatteryStatesEnum.NotInitialized;
            this.AntennaState = AntennaStatesEnum.NotInitialized;
            this.SizeMode = PictureBoxSizeMode.CenterImage;
            this.BorderStyle = BorderStyle.None;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.DisplayToolTip = false;
            DeviceBox.Dragging = false;
            // DeviceIndex comes from a static counter that is only incremented, so indices stay
            // unique but are not reused when an icon is removed.
            this.DeviceIndex = NumberOfDevices;
            NumberOfDevices++;

            // InitializeComponent sets a DeepSkyBlue background that replaces the transparent
            // colour set above.
            this.InitializeComponent();

            //inicializar este objeto después de ejecutar la rutina InitializeComponent
            this.Style.Rectangle = this.ClientRectangle;
            this.Style.Size = this.Size;
            this.Style.Location = this.Location;

            Blinker.DoWork += new DoWorkEventHandler(Blinker_DoWork);
            // The bar is half the icon width and a fifth of its height, centred; for a 48 pixel
            // icon that is 24 by 9 at 12,19.
            this.progressBar.Size = new Size((int)Convert.ToInt16(Width * 0.5f), (int)Convert.ToInt16(Height * 0.2f));
            this.progressBar.Visible = false;
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            Controls.Add(this.progressBar);
            this.progressBar.Location = new Point((Width - this.progressBar.Width) / 2, (Height - this.progressBar.Height) / 2);
        }
        private static Font myFontBold = new Font("Arial", 9, FontStyle.Bold);

        /// <summary>
        /// almacena la cola de progreso en la descarga de configuraciones e historias de eventos
        /// </summary>
        public byte QueueProgress
        {
            get
            {
                return this._QueueProgress;
            }
            set
            {
                this._QueueProgress = value;
            }
        }

        /// <summary>
        /// texto despliegado debajo del ícono del dispositivo que representa al DeviceBox
        /// </summary>
        public string Caption
        {
            get
            {
                return this.DeviceLabel.Text;
            }
            set
            {
                if (this.InvokeRequired)
                {
                    // Text set from a worker thread is marshalled to the UI thread through
                    // SetText, which re-enters this setter.
                    CallbackFunction st = new CallbackFunction(SetText);
                    this.Invoke(st, new object[] { value });
                    return;
                }
                this.DeviceLabel.Text = value;
            }
        }
        private void SetText(string Text)
        {
            this.Caption = Text;
        }
        public string DeviceTypeName
        {
            get
            {
                return this.DeviceInfo.DeviceTypeName;
            }
        }
        /// <summary>
        /// texto despliegado debajo del ícono del dispositivo que representa al DeviceBox
        /// </summary>
        public string DeviceLabelText
        {
            get
            {
                return this.DeviceLabel.Text;
            }
            set
            {
                if (this.InvokeRequired)
                {
                    CallbackFunction st = new CallbackFunction(SetDeviceLabelText);
                    this.Invoke(st, new object[] { value });
                    return;
                }
                if (this.DeviceLabel != null)
                {
                    this.DeviceLabel.Text = value;
                }
            }
        }
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                lock (this.paintLock)
                {
                    base.Size = value;
                }
            }
        }

        /// <summary>
        /// parpadea el control DeviceBox
        /// </summary>
        private void Blinker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Three on and off cycles of 500 ms each, so a blink lasts about three seconds;
                // StartBlinking ignores requests while one is running.
                for (int cont = 0; cont < 3; cont++)
                {
                    this.Style.Blinking = true;
                    System.Threading.Thread.Sleep(500);
                    this.Style.Blinking = false;
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch 
            { }
        }

        private delegate void UpdateCallback();
        internal void UpdateIcon()
        {
            if (this.InvokeRequired)
            {
                UpdateCallback d = new UpdateCallback(UpdateIcon);
                this.Invoke(d, new object[] { });
            }
            else
            {
                this.Update();
            }
        }

        private delegate void ChangeBorderStyleCallback(BorderStyle NewBorderStyle);
        internal void ChangeBorderStyle(BorderStyle NewBorderStyle)
        {
            if (this.InvokeRequired)
            {
                ChangeBorderStyleCallback d = new ChangeBorderStyleCallback(ChangeBorderStyle);
                this.Invoke(d, new object[] { NewBorderStyle });
            }
            else
            {
                this.BorderStyle = NewBorderStyle;
            }
        }

        //pone el t texto en el control Label de este DeviceBox
        private void SetDeviceLabelText(string Text)
        {
            if (this.DeviceLabel != null)
            {
                this.DeviceLabel.Text = Text;
            }
        }

        /// <summary>
        /// subscribir el envento para actualizar el ícono del dispositivo
        /// </summary>
        /// <param name="UpdateImage">evento a subscribir</param>
        public void SubscribeUpdateImage(UpdateImageDelegate UpdateImage)
        {
            // The delegate is wrapped around Invoke of the given one, so a null argument throws
            // here and later reassignments of the source do not affect it.
            this.UpdateImage = new UpdateImageDelegate(UpdateImage.Invoke);
        }

        /// <summary>
        /// cambia el estado de selección de un DeviceBox
        /// </summary>
        /// <param name="Enable">indica si pone o quita el DeviceBox como seleccionado</param>
        public void Select(bool Enable)
        {
            this.Style.Selected = Enable;
            this.Selected = Enable;
        }


        /// <summary>
        /// Resaltar el icono que corresponde a este dispositivo
        /// </summary>
        /// <param name="Enable">indica si el ícono debe ser resaltado o no</param>
        public void HighlightSelected(bool Enable)
        {
            // Removing the highlight also clears any network highlight, while enabling it leaves
            // the network state as it is.
            if (!Enable)
            {
                this.HighlightNetwork(false);
            }
            this.Style.Highlighted = Enable;
            this.Highlighted = Enable;
        }

        /// <summary>
        /// resaltar la red a la que pertenece este dispositivo
        /// </summary>
        /// <param name="Enable">indica si el ícono de la red a la que pertenece este dispositivo debe ser resaltado o no</param>
        public void HighlightNetwork(bool Enable)
        {
            // Only a real change recurses into HighlightSelected, which in turn calls back here
            // only when disabling, so the mutual calls stop after one round.
            if (this.NetworkHighlighted != Enable)
            {
                this.NetworkHighlighted = Enable;
                this.Style.NetworkHighlighted = Enable;
                this.HighlightSelected(Enable);
            }
        }


        /// <summary>
        /// junta en una sola imagen todas las imágenes correspondientes a los diferentes estados de un DeviceBox
        /// </summary>
        /// <param name="BackgroundImage">imagen de fondo del control DeviceBox</param>
        /// <param name="BatteryImage">imagen de la batería del dispositivo</param>
        /// <param name="AntennaImage">imagen de la antena del dispositivo</param>
        private System.Drawing.Image MergeImages(System.Drawing.Image BackgroundImage, System.Drawing.Image BatteryImage, System.Drawing.Image AntennaImage)
        {
            // paintLock is taken before the shared static lock; acquiring them in the other order
            // elsewhere could deadlock two icons.
            lock (this.paintLock)
            {
                lock (LockWhileMergingImage)
                {
                    Image MergedImage = null;
                    try
                    {
                        // Selected icons that are not DataNet devices draw their overlays 3 pixels
                        // further up and left, matching the border thickness drawn around them.
                        int Border = this.Selected && !this.DeviceInfo.IsDataNet ? 3 : 0;
                        int Zero = 0;
                        Graphics g = null;

                        // The clone gives a new bitmap the same size as the background, so the
                        // caller's image is never drawn on and the returned image is owned by the
                        // caller.
                        MergedImage = (Image)BackgroundImage.Clone();
                        g = Graphics.FromImage(MergedImage);
                        g.DrawImageUnscaled(BackgroundImage, -Zero, -Zero);

                        if (BatteryImage != null)
                        {
                            // Icons at least 38 pixels wide inset the battery and antenna overlays
                            // by 3 pixels; smaller icons draw them at the corner.
                            if (this.Size.Width >= 38)
                            {
                                g.DrawImageUnscaled(BatteryImage, 3 - Border, 3 - Border);
                            }
                            else
                            {
                                g.DrawImageUnscaled(BatteryImage, -Border, -Border);
                            }
                        }
                        if (AntennaImage != null)
                        {
                            if (this.Size.Width >= 38)
                            {
                                g.DrawImageUnscaled(AntennaImage, 3 - Border, 3 - Border);
                            }
                            else
                            {
                                g.DrawImageUnscaled(AntennaImage, -Border, -Border);
                            }
                        }
                        // Progress is a percentage; 0 draws no ring and values above 100 are
                        // ignored, for example 25 sweeps 90 degrees clockwise starting from the
                        // top (270).
                        if (this.QueueProgress > 0 && this.QueueProgress <= 100)
                        {
                            if (this.Downloading)
                            {
                                g.FillPie(DeviceBox.DownloadingPieBrush, 3 - Zero, 3 - Zero, this.Width - 6 - 2 * this.Style.Thickness, this.Height - 6 - 2 * this.Style.Thickness, 270, (this.QueueProgress * 360) / 100);
                            }
                            else
                            {
                                g.FillPie(DeviceBox.PieBrush, 3 - Zero, 3 - Zero, this.Width - 6 + 2 * Zero - 2 * this.Style.Thickness, this.Height - 6 + 2 * Zero - 2 * this.Style.Thickness, 270, (this.QueueProgress * 360) / 100);
                            }
                        }
                        if (this.RefreshChildrenConnectionsProgress > 0)
                        {
                            // The refresh ring is inset by 7 pixels so it sits inside the queue
                            // ring; the percentage is not capped here, so values above 100 sweep
                            // more than a full circle.
                            g.FillPie(DeviceBox.RepeaterRefreshPieBrush, 7 - Zero, 7 - Zero, this.Width - 14 + Border - 2 * this.Style.Thickness, this.Height - 14 + Border - 2 * this.Style.Thickness, 270, (this.RefreshChildrenConnectionsProgress * 360) / 100);
                        }
                        System.Drawing.Drawing2D.GraphicsState gs = g.Save();

                        return MergedImage;
                    }
                    catch (Exception)
                    {
                        //cuado salga por una excepción, la imagen podría no ser válida, por lo que se 
                        //pone nula
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// calcular la información de la posición del DeviceBox en términos relativos con respecto al tamaño del Parent actual
        /// </summary>
        public void CalculateRelativePosition()
        {
            // The parent must be set and non-zero in size; a zero width gives an infinite or NaN
            // fraction.
            this.RelativeX = (float)((this.Location.X + Size.Width / 2.0) / this.Parent.ClientSize.Width);
            this.RelativeY = (float)((this.Location.Y + Size.Height / 2.0) / this.Parent.ClientSize.Height);
        }
        public void CalculateDeviceLabelRelativePosition()
        {
            this.DeviceLabelRelativeX = (float)((this.DeviceLabel.Location.X + this.DeviceLabel.Width / 2.0) / this.Parent.ClientSize.Width);
            this.DeviceLabelRelativeY = (float)((this.DeviceLabel.Location.Y + this.DeviceLabel.Height / 2.0) / this.Parent.ClientSize.Height);
        }
        public void CalculateRelativePosition(Size ParentClientSize)
        {
            // The stored position is the centre as a fraction of the parent, for example a 40
            // pixel icon at x 180 in a 400 pixel parent gives (180+20)/400 = 0.5.
            this.RelativeX = (float)(((double)this.Location.X + (double)this.Size.Width / 2.0) / (double)ParentClientSize.Width);
            this.RelativeY = (float)(((double)this.Location.Y + (double)this.Size.Height / 2.0) / (double)ParentClientSize.Height);
            if (this.DeviceLabel != null)
            {
                this.DeviceLabelRelativeX = (float)(((double)this.DeviceLabel.Location.X + (double)this.DeviceLabel.Width / 2.0) / (double)ParentClientSize.Width);
                this.DeviceLabelRelativeY = (float)(((double)this.DeviceLabel.Location.Y + (double)this.DeviceLabel.Height / 2.0) / (double)ParentClientSize.Height);
            }
        }

        /// <summary>
        /// calcular la posición con respecto al Parent actual, del DeviceBox y Label que lo acompaña
        /// </summary>
        /// <param name="ParentClientSize">tamaño del parent con respecto al que se calculará la nueva posición</param>
        public void RePosition(Size ParentClientSize)
        {
            // The inverse of CalculateRelativePosition with rounding by adding 0.5, then clamped
            // to the parent; for 0.5 in an 800 pixel parent a 40 pixel icon lands at 380.
            int x = (int)(this.RelativeX * (double)ParentClientSize.Width - (double)this.Size.Width / 2.0 + 0.5);
            int y = (int)(this.RelativeY * (double)ParentClientSize.Height - (double)this.Size.Height / 2.0 + 0.5);

            // Clamping assumes the control fits in the parent; if it is wider, the right edge rule
            // gives a negative position.
            if (x < 0)
            {
                x = 0;
            }
            else if (x + this.Size.Width > ParentClientSize.Width)
            {
                x = ParentClientSize.Width - this.Size.Width;
            }
            if (y < 0)
            {
                y = 0;
            }
            else if (y + this.Size.Height > ParentClientSize.Height)
            {
                y = ParentClientSize.Height - this.Size.Height;
            }
            this.Location = new Point(x, y);

            if (this.DeviceLabel != null)
            {
                x = (int)(this.DeviceLabelRelativeX * (double)ParentClientSize.Width - (double)this.DeviceLabel.Width / 2.0 + 0.5);
                y = (int)(this.DeviceLabelRelativeY * (double)ParentClientSize.Height - (double)this.DeviceLabel.Height / 2.0 + 0.5);
                if (x < 0)
                {
                    x = 0;
                }
                else if (x + this.DeviceLabel.Width > ParentClientSize.Width)
                {
                    x = ParentClientSize.Width - this.DeviceLabel.Width;
                }
                if (y < 0)
                {
                    y = 0;
                }
                else if (y + this.DeviceLabel.Height > ParentClientSize.Height)
                {
                    y = ParentClientSize.Height - this.DeviceLabel.Height;
                }
                this.DeviceLabel.Location = new Point(x, y);
            }
        }

        /// <summary>
        /// actualiza el ícono del control DeviceBox cuando cambia el porcentaje en el proceso de descarga de
        /// mensajes o historias de eventos y archivos de configuración
        /// </summary>
        /// <param name="QueueProgress">porcentaje en el proceso de descarga de mensajes o historias de eventos y archivos de configuración</param>
        /// <param name="Downloading">indica si se está descargando los mensajes en la cola</param>
        public void UpdateQueueProgress(byte QueueProgress, bool Downloading)
        {
            if (this.QueueProgress != QueueProgress || this.Downloading != Downloading || this.IconImageMustBeUpdated)
            {
                this.Downloading = Downloading;
                this.QueueProgress = QueueProgress;
                this.UpdateImage();
            }
        }
        /// <summary>
        /// actualiza el ícono del control DeviceBox cuando cambia el porcentaje en el proceso de descarga de
        /// mensajes o historias de eventos y archivos de configuración
        /// </summary>
        /// <param name="QueueProgress">porcentaje en el proceso de descarga de mensajes o historias de eventos y archivos de configuración</param>
        public void UpdateQueueProgress(byte QueueProgress)
        {
            if (this.QueueProgress != QueueProgress || this.IconImageMustBeUpdated)
            {
                this.QueueProgress = QueueProgress;
                this.UpdateImage();
            }
        }
        /// <summary>
        /// actualiza el ícono del DeviceBox
        /// </summary>
        public void UpdateQueueProgress()
        {
            this.UpdateImage();
        }

        /// <summary>
        /// obtiene el estado de la batería en forma de enumerado dependiendo del nivel de batería
        /// </summary>
        /// <param name="BatteryLevel">nivel de batería recibido en el VitalStatus</param>
        public BatteryStatesEnum GetBatteryState(byte BatteryLevel)
        {
            // Levels 0 to 100 map to five bands, 200 and above mean AC power, and 101 to 199
            // return NotInitialized, for example 60 gives BatteryLevel3.
            if (BatteryLevel <= 10)
            {
                return BatteryStatesEnum.BatteryLevelEmpty;
            }
            if (BatteryLevel <= 25)
            {
                return BatteryStatesEnum.BatteryLevel1;
            }
            if (BatteryLevel <= 50)
            {
                return BatteryStatesEnum.BatteryLevel2;
            }
            if (BatteryLevel <= 75)
            {
                return BatteryStatesEnum.BatteryLevel3;
            }
            if (BatteryLevel <= 100)
            {
                return BatteryStatesEnum.BatteryLevel4;
            }
            if (BatteryLevel >= 200)
            {
                return BatteryStatesEnum.AC;
            }
            return BatteryStatesEnum.NotInitialized;
        }

        /// <summary>
        /// actualiza el estado de la batería
        /// </summary>
        /// <param name="BatteryLevel">nivel de batería recibido en el VitalStatus</param>
        /// <param name="ForceUpdateImage">indica que actualiza la imagen de estado aún cuando ésta no hay
        /// cambiado</param>
        public void UpdateBatteryState(byte BatteryLevel, bool ForceUpdateImage)
        {
            BatteryStatesEnum NewBatteryState = this.GetBatteryState(BatteryLevel);
            // A changed battery state is stored but the image is redrawn only when forced or after
            // a failed merge, so callers must redraw to show the new level.
            if (NewBatteryState != this.BatteryState || ForceUpdateImage || this.IconImageMustBeUpdated)
            {
                this.BatteryState = NewBatteryState;
                if (ForceUpdateImage || this.IconImageMustBeUpdated)
                {
                    this.UpdateImage();
                }
            }
        }

        /// <summary>
        /// actualiza el estado del radio
        /// </summary>
        /// <param name="NewAntennaState">Nuevo estado del radio</param>
        /// <param name="ForceUpdateImage">indica que actualiza la imagen de estado aún cuando ésta no ha
        /// cambiado</param>
        public void UpdateAntennaState(AntennaStatesEnum NewAntennaState, bool ForceUpdateImage)
        {
            // As with the battery, a new antenna state is stored without a redraw unless forced or
            // a previous merge failed.
            if (NewAntennaState != this.AntennaState || ForceUpdateImage || this.IconImageMustBeUpdated)
            {
                this.AntennaState = NewAntennaState;
                if (ForceUpdateImage || this.IconImageMustBeUpdated)
                {
                    this.UpdateImage();
                }
            }
        }

        /// <summary>
        /// actualiza el estado del icono de fondo
        /// </summary>
        /// <param name="NewBackgroundState">nuevo estado del ícono de fondo</param>
        public void UpdateBackgroundState(BackgroundStatesEnum NewBackgroundState)
        {
            this.BackgroundState = NewBackgroundState;
            this.UpdateImage();
        }

        /// <summary>
        /// actualiza el estado del ícono del control DeviceBox
        /// </summary>
        /// <param name="NewBackgroundState">nuevo estado del ícono del fondo</param>
        /// <param name="NewAntennaState">nuevo estado de la antena</param>
        /// <param name="NewBatteryState">nuevo estado de la batería</param>
        /// <param name="ForceUpdateImage">indica que actualiza la imagen de estado aún cuando ésta no ha
        /// cambiado</param>
        public void UpdateIconState(BackgroundStatesEnum NewBackgroundState, AntennaStatesEnum NewAntennaState, BatteryStatesEnum NewBatteryState, bool ForceUpdateImage)
        {
            bool ShouldUpdate = false;
            if (this.BackgroundState != NewBackgroundState)
            {
                ShouldUpdate = true;
                this.BackgroundState = NewBackgroundState;
            }
            if (this.AntennaState != NewAntennaState)
            {
                ShouldUpdate = true;
                this.AntennaState = NewAntennaState;
            }
            if (this.BatteryState != NewBatteryState)
            {
                ShouldUpdate = true;
                this.BatteryState = NewBatteryState;
            }

            if (ShouldUpdate || ForceUpdateImage || this.IconImageMustBeUpdated)
            {
                this.UpdateImage();
            }
        }

        /// <summary>
        /// mezcla las imágenes que representan al ícono del control DeviceBox en uno solo en el orden:
        /// imagen de fondo, imagen de la batería e imagen de la antena
        /// </summary>
        /// <param name="BackgroundImage">imagen de fondo</param>
        /// <param name="BatteryImage">imagen de batería</param>
        /// <param name="AntennaImage">imagen de radio</param>
        /// <returns>indica si pudo actualizar el Image del DeviceBox o no</returns>
        internal bool UpdateStateImage(Image BackgroundImage, Image BatteryImage, Image AntennaImage)
        {
            try
            {
                Image NewImage = this.MergeImages(BackgroundImage, BatteryImage, AntennaImage);
                // A null merge leaves the current image shown and sets IconImageMustBeUpdated,
                // which makes the next update call redraw even if no state has changed.
                if ((this.IconImageMustBeUpdated = NewImage == null) == false)
                {
                    // Devices update their icons from their own threads: the image is shown on the icon's thread.
                    if (this.InvokeRequired) this.BeginInvoke(new MethodInvoker(() => this.Image = NewImage));
                    else this.Image = NewImage;
                }
                return !this.IconImageMustBeUpdated;
            }
            catch (Exception)
            {
                this.IconImageMustBeUpdated = true;
                return false;
            }
        }

        /// <summary>
        /// inicialización de la clase
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.Resize += new System.EventHandler(this.DeviceBox_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DeviceBox_Paint);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            this.DeviceBoxDoubleClickEvent(this, new EventArgs());
            base.OnMouseDoubleClick(e);
        }

        private delegate void ShowCallback(bool Enable);

        /// <summary>
        /// oculta o muestra la UI (el control DeviceBox y el Label que lo acompaña)
        /// </summary>
        /// <param name="Enable">indica si muestra el control DeviceBox o no</param>
        public void Show(bool Enable)
        {
            if (this.InvokeRequired)
            {
                ShowCallback d = new ShowCallback(Show);
                this.Invoke(d, new object[] { Enable });
            }
            else
            {
                this.Visible = Enable;
            }
        }

        /// <summary>
        /// oculta o muestra el texto que acompaña al control DeviceBox
        /// </summary>
        /// <param name="Enable">indica si muestra o no el texto que acompaña al control</param>
        public void ShowLabel(bool Enable)
        {
            if (this.InvokeRequired)
            {
                ShowCallback d = new ShowCallback(ShowLabel);
                this.Invoke(d, new object[] { Enable });
            }
            else
            {
                if (this.DeviceLabel != null)
                {
                    this.DeviceLabel.Visible = Enable;
                }
            }
        }

        private delegate void EnableIconCallback(bool Enable);
        public void EnableIcon(bool Enable)
        {
        }
        /// <summary>
        /// iniciar el parpadeo del control DeviceBox
        /// </summary>
        internal void StartBlinking()
        {
            if (!this.Blinker.IsBusy)
            {
                this.Blinker.RunWorkerAsync();
            }
        }

        private void DeviceLabel_TextChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                Label MyLabel = (Label)sender;
                // The caption shows only when the map setting allows it, the text is not empty and
                // the icon is visible; the same rule is applied on visibility change and at
                // construction.
                MyLabel.Visible = Settings.SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView && MyLabel.Text != "" && this.Visible;
            }
        }

        private void DeviceLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (DeviceBox.Dragging)
            {
                Label MyLabel = (Label)sender;
                this.Cursor = Cursors.SizeAll;
                int l = MyLabel.Left + e.X - DeviceBox.startx;
                int t = MyLabel.Top + e.Y - DeviceBox.starty;

                // The caption is clamped against the icon's parent, so it must share the same
                // parent as the icon.
                l = l < 0 ? 0 : l + (MyLabel.Width) > this.Parent.ClientRectangle.Width ? this.Parent.ClientRectangle.Width - (MyLabel.Width) : l;
                t = t < 0 ? 0 : t + (MyLabel.Height) > this.Parent.ClientRectangle.Height ? this.Parent.ClientRectangle.Height - (MyLabel.Height) : t;

                MyLabel.Left = l;
                MyLabel.Top = t;
            }
            // This raises the icon's own MouseMove, not the caption's, so listeners on the icon
            // see caption moves too.
            base.OnMouseMove(e);
        }
        private void DeviceLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!DeviceBox.LockMovement)
            {
                DeviceBox.Dragging = true;
                DeviceBox.startx = e.X;
                DeviceBox.starty = e.Y;
            }

            base.OnMouseDown(e);
            this.Style.Selected = true;
        }
        private void DeviceLabel_MouseUp(object sender, MouseEventArgs e)
        {
            //cambiando de posición
            DeviceBox.Dragging = false;
            this.Cursor = Cursors.Arrow;
            this.CalculateDeviceLabelRelativePosition();

            base.OnMouseUp(e);
            this.Style.Selected = false;
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.DeviceLabel != null)
            {
                this.DeviceLabel.Visible = Settings.SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView && this.Visible && this.DeviceLabel.Text != "";
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Without BringControlToTop assigned, mouse down is ignored entirely, including the
            // base handler, so no drag starts.
            if (this.BringControlToTop != null)
            {
                if (!DeviceBox.LockMovement)
                {
                    this.DeviceBoxStartMovingEvent(this, new EventArgs());
                    // Dragging, startx and starty are static, so only one icon or caption can be
                    // dragged at a time across all instances.
                    DeviceBox.LastClickTime = DateTime.Now;
                    DeviceBox.Dragging = true;
                    DeviceBox.startx = e.X;
                    DeviceBox.starty = e.Y;
                }
                base.OnMouseDown(e);
                this.BringControlToTop(this);
                if (this.DeviceLabel != null)
                {
                    this.BringControlToTop(this.DeviceLabel);
                    this.DeviceLabel.ForeColor = Color.Red;
                }
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (DeviceBox.Dragging)
            {
                this.Cursor = Cursors.SizeAll;
                int l = this.Left + e.X - DeviceBox.startx;
                int t = this.Top + e.Y - DeviceBox.starty;

                l = l < 0 ? 0 : (l + this.Width) > this.Parent.ClientRectangle.Width ? this.Parent.ClientRectangle.Width - (this.Width) : l;
                t = t < 0 ? 0 : (t + this.Height) > this.Parent.ClientRectangle.Height ? this.Parent.ClientRectangle.Height - (this.Height) : t;

                // The actual move after clamping is stored statically so the caption, and any
                // other selected icons, can follow by the same amount.
                DeviceBox.DeltaX = l - this.Left;
                DeviceBox.DeltaY = t - this.Top;

                this.Left = l;
                this.Top = t;

                if (this.DeviceLabel != null)
                {
                    l = this.DeviceLabel.Location.X + DeviceBox.DeltaX;
                    t = this.DeviceLabel.Location.Y + DeviceBox.DeltaY;

                    // The caption follows by the same delta but is clamped separately, so near an
                    // edge it can drift relative to the icon.
                    l = l < 0 ? 0 : (l + this.DeviceLabel.Width) > this.Parent.ClientRectangle.Width ? this.Parent.ClientRectangle.Width - (this.DeviceLabel.Width) : l;
                    t = t < 0 ? 0 : (t + this.DeviceLabel.Height) > this.Parent.ClientRectangle.Height ? this.Parent.ClientRectangle.Height - (this.DeviceLabel.Height) : t;

                    this.DeviceLabel.Location = new Point(l, t);
                }
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            //cambiando de posición
            DeviceBox.Dragging = false;
            this.Cursor = Cursors.Arrow;

            // Control-click toggles selection only for background states outside the listed
            // online, offline and uninitialised states.
            if (
                Control.ModifierKeys == Keys.Control &&
                this.BackgroundState != BackgroundStatesEnum.CoordinatorOnline &&
                this.BackgroundState != BackgroundStatesEnum.DeviceIsOffline &&
                this.BackgroundState != BackgroundStatesEnum.RouterOffline &&
                this.BackgroundState != BackgroundStatesEnum.CoordinatorOffline &&
                this.BackgroundState != BackgroundStatesEnum.RouterOnline &&
                this.BackgroundState != BackgroundStatesEnum.NotInitialized
                )
            {
                this.Select(!this.Selected);
            }

            //estas funciones calculan y actualizan la posición relativa al tamaño del Parent (cuando la ventana
            //principal de la aplicación se hace más grande o más chica)
            this.CalculateRelativePosition();
            this.CalculateDeviceLabelRelativePosition();

            // The finish event, like the start and double click events, is raised without a null
            // check, so a handler must be attached before the user interacts.
            this.DeviceBoxFinishMovingEvent(this, new EventArgs());
            base.OnMouseUp(e);
            if (this.DeviceLabel != null)
            {
                this.DeviceLabel.ForeColor = Color.Black;
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            lock (this.paintLock)
            {
                try
                {
                    base.OnPaint(pe);
                }
                catch
                {
                }
            }
        }
        private void DeviceBox_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Paint changes Size and Location, so it shares paintLock with the Size setter,
                // MergeImages and Resize to keep the geometry from changing while an icon is being
                // composed.
                lock (this.paintLock)
                {
                    //establecer el área en la que se va a aplicar la sobre-escritura
                    e.Graphics.SetClip(this.Style.Rectangle);
                    //asignar tamaño según el Style
                    this.Size = this.Style.Size;
                    //reubicar el control
                    this.Offset();
                    //aplicar el Style al rectángulo de selección
                    ControlPaint.DrawBorder(e.Graphics, this.Style.Rectangle, this.Style.Color, this.Style.Thickness, this.Style.Border, this.Style.Color, this.Style.Thickness, this.Style.Border, this.Style.Color, this.Style.Thickness, this.Style.Border, this.Style.Color, this.Style.Thickness, this.Style.Border);
                }
            }
            catch (Exception)
            {
            }
        }
        private void Offset()
        {
            // The exclusive or fires only when the highlight state and the applied shift disagree,
            // so the control moves once on entering selection or network highlight and moves back
            // once on leaving it; repeated paints leave it in place.
            if ((this.Style.Selected || this.Style.NetworkHighlighted) ^ this.Style.Offset)
            {
                // When the shift is already applied it is undone with a positive move, otherwise
                // the control moves up and left by the selection thickness, for example 3 pixels
                // gives a move of -3,-3 and later +3,+3.
                int d = this.Style.Offset ? this.Style.ThicknessWhenSelected : -this.Style.ThicknessWhenSelected;
                Point Location = this.Location;
                Location.Offset(d, d);
                this.Location = Location;
                this.Style.Offset = !this.Style.Offset;
            }
        }
        private void DeviceBox_Resize(object sender, EventArgs e)
        {
            lock (this.paintLock)
            {
                this.Invalidate();
            }
        }
        public void BeginInit()
        {
        }
        public void EndInit()
        {
        }
    }
}
