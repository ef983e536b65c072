/*
 * Hosts DockItems in a WPF list box whose items panel is a Thriple Panel3D carousel, and turns
 * rotation of that carousel into activation of the front tile. The Panel3D is only known after its
 * ItemsHostLoaded event. A Select made before then stores the index in openingIndex, and
 * OnPanel3DLoaded moves there. When the front item changes, UpdateMainWnd calls Activate on it,
 * which reaches DockItem's SwitchTo callback unless that tile is already Selected. Buttons, clicks
 * and the mouse wheel only move the carousel; they do not call Activate themselves.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Thriple.Panels;

namespace DockControls
{
    /// <summary>
    /// Interaction logic for RotatingPanel.xaml
    /// </summary>
    public partial class RotatingPanel : UserControl, IDisposable
    {
        #region Private alias
        private readonly TimeSpan ANIMATION_LENGTH = TimeSpan.FromSeconds(0.7);
        private ObservableCollection<DockItem> DockItems = new ObservableCollection<DockItem> ();
        private Panel3D _panel3D = null;
        private int openingIndex = 0;
        #endregion

        #region Constructor
        public RotatingPanel()
        {
            InitializeComponent();
            listBox.PreviewKeyDown +=new KeyEventHandler(listBox_PreviewKeyDown);
            listBox.DataContext = DockItems;
            listBox.AddHandler(Panel3D.ItemsHostLoadedEvent, new RoutedEventHandler(OnPanel3DLoaded));
        }
        #endregion Contructor

        private void listBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks Tab as handled so the list box never acts on it; all other keys pass through.
            e.Handled = e.Key == System.Windows.Input.Key.Tab;
        }

        #region Event Methods
        private void OnPanel3DLoaded(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Panel3D)
            {
                this._panel3D = e.OriginalSource as Panel3D;
                this._panel3D.MouseWheel += RotatingPanel_MouseWheel;
                this._panel3D.FrontItemChanged += this._panel3D_FrontItemChanged;
                MoveTo(openingIndex);
            }
        }

        private void _panel3D_FrontItemChanged(object sender, RoutedEventArgs e)
        {
            this.UpdateMainWnd();
        }

        private void UpdateMainWnd()
        {
            int DockedIndex = 0;
            
            // Scans children from index 0 up to the first one whose visible index is not positive,
            // which is the item in front.
            while(this._panel3D.GetVisibleIndexFromChildIndex (DockedIndex) > 0)
            {
                DockedIndex++;
            }
            
            
            (listBox.Items [DockedIndex] as DockItem).Activate();
        }
        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            var item = e.Source as FrameworkElement;
            int index = listBox.Items.IndexOf(item.DataContext);
            int moveAmount = this._panel3D.GetVisibleIndexFromChildIndex(index);
            // A value of zero means the clicked item is already in front. Clicks made during an
            // animation are ignored.
            if (0 < moveAmount && !this._panel3D.IsMovingItems)
            {
                this._panel3D.MoveItems(moveAmount, true);
            }
        }

        #endregion
      
        #region MoveTo Method
        public void MoveTo(int index)
        {
            // Errors are swallowed, including those from calls made before the Panel3D exists.
            try
            {
                var moveFactor = this._panel3D.GetVisibleIndexFromChildIndex(index);
                if (0 < moveFactor && !this._panel3D.IsMovingItems)
                {
                    this._panel3D.MoveItems(moveFactor, true);
                }
            }
            catch (Exception e)
            {}
        }
        #endregion MoveTo Method
      
        #region MoveForward / Back
        public void MoveForward()
        {
            MoveItems(1, true);
        }

        public void MoveBack()
        {
            MoveItems(1, false);
        }
        #endregion MoveForward / Back
        #region Event Methods
        
        private void MoveForwardButtonClicked(object sender, RoutedEventArgs e)
        {
            MoveForward();
        }

        private void MoveBackButtonClicked(object sender, RoutedEventArgs e)
        {
            MoveBack();
        }

        private void PageForwardButtonClicked(object sender, RoutedEventArgs e)
        {
            MoveItems(3, true);
        }

        private void PageBackButtonClicked(object sender, RoutedEventArgs e)
        {
            MoveItems(3, false);
        }
        #endregion Event Methods

        #region MoveItems
        private void MoveItems(int itemCount, bool forward)
        {
            this._panel3D.MoveItems(itemCount, forward, ANIMATION_LENGTH);
        }
        #endregion MoveItems
        
        #region Add
        public void Add(DockItem DockItemInstance)
        {
            DockItems.Add(DockItemInstance);
        }
        public DockItem this[string SNPrefix]
        {
            // Returns the first tile whose Name equals the prefix. With no match, the array index
            // throws.
            get { return DockItems.Where(dockitem => dockitem.Name == SNPrefix).ToArray()[0]; }
        }
        #endregion
        #region Event Methods
        private void RotatingPanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // One wheel notch reports 120, so a delta of 240 moves two items. Convert.ToInt16
            // rounds to the nearest whole number, and to even on ties, so 60 gives 0 and 180 gives
            // 2. The count is capped at the number of items.
            int NumItemsToMove = (int)Convert.ToInt16(Math.Abs(e.Delta) / 120f); if (NumItemsToMove > DockItems.Count)
                NumItemsToMove = DockItems.Count;
            // A negative delta, from rolling the wheel toward the user, rotates forward.
            bool forward = e.Delta < 0; 
            this.MoveItems(NumItemsToMove, forward);
            Console.Write("Moved " + NumItemsToMove + " steps");
        }
        #endregion

        #region Select
        public void Select(String SNPrefix)
        {
            // Selected is set first so that, when the front item changes as a result, Activate
            // skips SwitchTo for this tile.
            DockItem.Selected = this[SNPrefix];
            int index = DockItems.IndexOf(DockItem.Selected);
            if (null == this._panel3D)
            {
                openingIndex = index;
            }
            else
            {
                this.MoveTo(index);
            }
        }
        #endregion Select

        public void Dispose()
        {
            DockItems.Clear();
            // Shuts down the dispatcher of the thread that owns the Panel3D. This needs
            // OnPanel3DLoaded to have run, since _panel3D is null until then.
            this._panel3D.Dispatcher.InvokeShutdown();
        }
    }
}
