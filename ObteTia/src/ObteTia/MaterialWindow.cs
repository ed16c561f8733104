/*
 * A custom-drawn WPF window whose control template supplies the title-bar buttons, a dragging
 * area, named resize rectangles and a navigation drawer. OnApplyTemplate looks these parts up by
 * name and attaches handlers, and it hooks the Win32 window procedure. Resizing sends the system
 * sizing command to the window handle captured in SourceInitialized, so hwndSource must be set
 * before any resize rectangle is pressed. The hook answers WM_GETMINMAXINFO so that a maximized
 * window fills the monitor's work area, enlarged on each side by ShadowMargin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using ObteTia.Controls;

namespace ObteTia
{
    public class MaterialWindow : Window
    {
        #region VISUAL STUDIO PROPERTIES

        public static double ShadowMarginShift = 10;

        /// <summary>
        /// Default for TitleMinHeightProperty, so the title area starts at 30 units unless a style
        /// or caller sets it.
        /// </summary>
        public const double TitleMinHeightDefault = 30;

        #region STATIC MEMBERS

        /// <summary>
        /// When this action is set, PART_CloseButton_Click calls it instead of Close, so the window
        /// stays open unless the action closes it; the default is null.
        /// </summary>
        public static readonly DependencyProperty OnCloseButtonClickProperty =
            DependencyProperty.Register(nameof(OnCloseButtonClick), typeof(Action), typeof(MaterialWindow), new PropertyMetadata());

        /// <summary>
        /// Read only once, in OnApplyTemplate; changing it later neither adds nor removes the drag
        /// handler.
        /// </summary>
        public static readonly DependencyProperty CanMoveProperty =
            DependencyProperty.Register(nameof(CanMove), typeof(bool), typeof(MaterialWindow), new PropertyMetadata(true));

        /// <summary>
        /// Read only once, in OnApplyTemplate, like CanMove; setting it to false afterwards leaves
        /// the resize handlers attached.
        /// </summary>
        public static readonly DependencyProperty CanResizeProperty =
            DependencyProperty.Register(nameof(CanResize), typeof(bool), typeof(MaterialWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty IsMaximizeAllowedProperty =
            DependencyProperty.Register(nameof(IsMaximizeAllowed), typeof(bool), typeof(MaterialWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty IsMinimizeAllowedProperty =
            DependencyProperty.Register(nameof(IsMinimizeAllowed), typeof(bool), typeof(MaterialWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty TitleBackgroundBrushProperty =
            DependencyProperty.Register(nameof(TitleBackgroundBrush), typeof(Brush), typeof(MaterialWindow), new PropertyMetadata());

        public static readonly DependencyProperty TitleHoveredElementsBackgroundBrushProperty =
            DependencyProperty.Register(nameof(TitleHoveredElementsBackgroundBrush), typeof(Brush), typeof(MaterialWindow), new PropertyMetadata());

        public static readonly DependencyProperty TitleMinHeightProperty =
            DependencyProperty.Register(nameof(TitleMinHeight), typeof(double), typeof(MaterialWindow), new PropertyMetadata(TitleMinHeightDefault));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(MaterialWindow), new PropertyMetadata());

        public static readonly DependencyProperty TitleContentProperty =
            DependencyProperty.Register(nameof(TitleContent), typeof(FrameworkElement), typeof(MaterialWindow), new PropertyMetadata());

        /// <summary>
        /// Left 9, Top 12, Right 12, Bottom 18 by default; WmGetMinMaxInfo uses these values to
        /// push a maximized window past the work area.
        /// </summary>
        public static readonly DependencyProperty ShadowMarginProperty =
            DependencyProperty.Register(nameof(ShadowMargin), typeof(Thickness), typeof(MaterialWindow), new PropertyMetadata(new Thickness(9, 12, 12, 18)));

        public static readonly DependencyProperty NavigationMenuContentProperty =
            DependencyProperty.Register(nameof(NavigationMenuContent), typeof(FrameworkElement), typeof(MaterialWindow), new PropertyMetadata());

        #endregion

        #region INSTANCE MEMBERS

        public System.Action OnCloseButtonClick
        {
            get { return (System.Action)GetValue(OnCloseButtonClickProperty); }
            set { SetValue(OnCloseButtonClickProperty, value); }
        }

        public bool CanMove
        {
            get { return (bool)GetValue(CanMoveProperty); }
            set { SetValue(CanMoveProperty, value); }
        }

        public bool CanResize
        {
            get { return (bool)GetValue(CanResizeProperty); }
            set { SetValue(CanResizeProperty, value); }
        }

        public bool IsMaximizeAllowed
        {
            get { return (bool)GetValue(IsMaximizeAllowedProperty); }
            set { SetValue(IsMaximizeAllowedProperty, value); }
        }

        public bool IsMinimizeAllowed
        {
            get { return (bool)GetValue(IsMinimizeAllowedProperty); }
            set { SetValue(IsMinimizeAllowedProperty, value); }
        }

        public Brush TitleBackgroundBrush
        {
            get { return (Brush)GetValue(TitleBackgroundBrushProperty); }
            set { SetValue(TitleBackgroundBrushProperty, value); }
        }

        public Brush TitleHoveredElementsBackgroundBrush
        {
            get { return (Brush)GetValue(TitleHoveredElementsBackgroundBrushProperty); }
            set { SetValue(TitleHoveredElementsBackgroundBrushProperty, value); }
        }

        public double TitleMinHeight
        {
            get { return (double)GetValue(TitleMinHeightProperty); }
            set { SetValue(TitleMinHeightProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public FrameworkElement TitleContent
        {
            get { return (FrameworkElement)GetValue(TitleContentProperty); }
            set { SetValue(TitleContentProperty, value); }
        }

        public Thickness ShadowMargin
        {
            get { return (Thickness)GetValue(ShadowMarginProperty); }
            set { SetValue(ShadowMarginProperty, value); }
        }

        /// <summary>
        ///     Menu content panel that appears inside the Drawer.
        /// </summary>
        public FrameworkElement NavigationMenuContent
        {
            get { return (FrameworkElement)GetValue(NavigationMenuContentProperty); }
            set { SetValue(NavigationMenuContentProperty, value); }
        }

        #endregion

        #endregion

        #region DLL IMPORTS

        /// <summary>
        /// Used synchronously by ResizeWindow to post the sizing system command, which runs the
        /// system's own sizing loop until the mouse is released.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern IntPtr MonitorFromWindow(IntPtr handle, uint flags);

        [DllImport("user32.dll")]
        static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        #endregion

        #region PROPERTIES TEMPLATE GETTERS

        /// <summary>
        /// Each getter performs a fresh GetTemplateChild lookup and returns null when the template
        /// lacks the part; the direct casts throw if a part exists with another type, while
        /// PART_ResizeGrid uses 'as' and yields null instead.
        /// </summary>
        private Button PART_CloseButton => (Button)GetTemplateChild("PART_CloseButton");

        private Button PART_MinimizeButton => (Button)GetTemplateChild("PART_MinimizeButton");

        private Button PART_MaximizeButton => (Button)GetTemplateChild("PART_MaximizeButton");

        private FrameworkElement PART_DraggingArea => (FrameworkElement)GetTemplateChild("PART_DraggingArea");

        private Grid PART_ResizeGrid => GetTemplateChild("PART_ResizeGrid") as Grid;

        #endregion

        #region PRIVATE MEMBERS

        /// <summary>
        /// Fallback flags for MonitorFromWindow; only DEFAULTTONEAREST is used, so a window lying
        /// on no monitor still gets the closest one rather than a zero handle.
        /// </summary>
        private const int MONITOR_DEFAULTTONULL = 0x00000000;
        private const int MONITOR_DEFAULTTOPRIMARY = 0x00000001;
        private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        /// <summary>
        /// The numbers are added to the sizing command in ResizeWindow and select which edge or
        /// corner the system drags, so they must stay 1 through 8 in this order.
        /// </summary>
        enum ResizeDirection
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8,
        }

        /// <summary>
        /// Set in OnApplyTemplate; both may be null if the template has no such parts.
        /// </summary>
        private Drawer nvgDrawer;
        private ToggleButton nvgToggleButton;

        /// <summary>
        /// Captured in InitializeSource; ResizeWindow reads its Handle, so it must be assigned
        /// before any resize begins.
        /// </summary>
        private HwndSource hwndSource;

        #endregion

        #region TEMPLATE INIT HANDLING

        static MaterialWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialWindow), new FrameworkPropertyMetadata(typeof(MaterialWindow)));
        }

        /// <summary>
        /// Subscribes before the Win32 handle exists so that hwndSource is filled as soon as
        /// SourceInitialized fires.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            SourceInitialized += InitializeSource;

            base.OnInitialized(e);
        }

        private void InitializeSource(Object sender, EventArgs args)
        {
            hwndSource = (HwndSource)PresentationSource.FromVisual(this);
        }

        /// <summary>
        /// Runs each time the template is applied; handlers are attached to whatever parts the
        /// current template contains, and missing parts are simply skipped.
        /// </summary>
        public override void OnApplyTemplate()
        {
            #region TEMPLATES FOR DRAWER

            nvgDrawer = (Drawer)GetTemplateChild("PART_NavigationDrawer");
            nvgToggleButton = (ToggleButton)GetTemplateChild("PART_NavigationToggleButton");
            if (nvgDrawer != null)
                nvgDrawer.OutsideMouseDown += NavigationDrawer_OutsideMouseDown;

            // Routes every message of this window through WindowProc, which is how
            // WM_GETMINMAXINFO reaches WmGetMinMaxInfo.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            source.AddHook(new HwndSourceHook(WindowProc));

            #endregion

            #region TITLE BAR HANDLING

            base.OnApplyTemplate();

            if (PART_CloseButton != null)
                PART_CloseButton.Click += PART_CloseButton_Click;

            if (PART_MaximizeButton != null)
                PART_MaximizeButton.Click += PART_MaximizeButton_Click;

            if (PART_MinimizeButton != null)
                PART_MinimizeButton.Click += PART_MinimizeButton_Click;

            // Dragging is wired only when both the part exists and CanMove is true at this moment.
            if (PART_DraggingArea != null && CanMove)
                PART_DraggingArea.PreviewMouseLeftButtonDown += PART_DraggingArea_PreviewMouseLeftButtonDown;

            #endregion

            #region RESIZE LINE HANDLING

            // Only Rectangle children of the grid get handlers, and their Name values must match
            // the strings in the two switch statements below.
            if (PART_ResizeGrid != null && CanResize)
            {
                PreviewMouseMove += OnPreviewMouseMove;
                foreach (var child in PART_ResizeGrid.Children)
                {
                    if (child is Rectangle resizeRectangle)
                    {
                        resizeRectangle.PreviewMouseDown += ResizeRectangle_PreviewMouseDown;
                        resizeRectangle.MouseMove += ResizeRectangle_MouseMove;
                    }
                }
            }

            #endregion
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Tunnels on the window before a rectangle's bubbling MouseMove, so the cursor returns to
        /// an arrow when leaving a resize rectangle, yet a rectangle can still set its sizing
        /// cursor afterwards; while the left button is held the cursor is kept, so it stays a
        /// sizing arrow during a resize.
        /// </summary>
        protected void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Names not listed leave the cursor unchanged.
        /// </summary>
        protected void ResizeRectangle_MouseMove(object sender, MouseEventArgs e)
        {
            switch ((sender as Rectangle).Name)
            {
                case "left":
                case "right":
                    Cursor = System.Windows.Input.Cursors.SizeWE;
                    break;
                case "top":
                case "bottom":
                    Cursor = System.Windows.Input.Cursors.SizeNS;
                    break;
                case "topLeft":
                case "bottomRight":
                    Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    break;
                case "topRight":
                case "bottomLeft":
                    Cursor = System.Windows.Input.Cursors.SizeNESW;
                    break;
            }
        }

        /// <summary>
        /// Sets the sizing cursor first and then starts the system resize in the matching
        /// direction; an unmatched name does nothing.
        /// </summary>
        protected void ResizeRectangle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            switch ((sender as Rectangle).Name)
            {
                case "top":
                    Cursor = System.Windows.Input.Cursors.SizeNS;
                    ResizeWindow(ResizeDirection.Top);
                    break;
                case "bottom":
                    Cursor = System.Windows.Input.Cursors.SizeNS;
                    ResizeWindow(ResizeDirection.Bottom);
                    break;
                case "left":
                    Cursor = System.Windows.Input.Cursors.SizeWE;
                    ResizeWindow(ResizeDirection.Left);
                    break;
                case "right":
                    Cursor = System.Windows.Input.Cursors.SizeWE;
                    ResizeWindow(ResizeDirection.Right);
                    break;
                case "topLeft":
                    Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    ResizeWindow(ResizeDirection.TopLeft);
                    break;
                case "topRight":
                    Cursor = System.Windows.Input.Cursors.SizeNESW;
                    ResizeWindow(ResizeDirection.TopRight);
                    break;
                case "bottomRight":
                    Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    ResizeWindow(ResizeDirection.BottomRight);
                    break;
                case "bottomLeft":
                    Cursor = System.Windows.Input.Cursors.SizeNESW;
                    ResizeWindow(ResizeDirection.BottomLeft);
                    break;
            }
        }

        /// <summary>
        /// A maximized window is never resized. Otherwise the command is 0xF000 plus the direction,
        /// e.g. Top gives 0xF003 and BottomRight gives 0xF008.
        /// </summary>
        private void ResizeWindow(ResizeDirection direction)
        {
            if (!(this.WindowState == WindowState.Maximized))
                SendMessage(hwndSource.Handle, 0x112 /*WM_SYSCOMMAND*/, (IntPtr)(0xF000 + (int)direction), IntPtr.Zero);
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Closes an open drawer on a click outside it, unless the click lands on the toggle
        /// button, which is left to the toggle's own handling so the two do not fight over
        /// IsOpened.
        /// </summary>
        private void NavigationDrawer_OutsideMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (nvgDrawer.IsOpened && VisualTreeHelper.HitTest(nvgToggleButton, Mouse.GetPosition(nvgToggleButton)) == null)
                nvgDrawer.IsOpened = false;
        }

        private void PART_MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Toggles between Maximized and Normal; from Minimized it also goes to Maximized.
        /// </summary>
        private void PART_MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState != WindowState.Maximized)
                this.WindowState = WindowState.Maximized;
            else
                this.WindowState = WindowState.Normal;
        }

        private void PART_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnCloseButtonClick != null)
                OnCloseButtonClick();
            else
                Close();
        }

        /// <summary>
        /// Marks only WM_GETMINMAXINFO as handled; every other message falls through to default
        /// processing, and zero is returned in all cases.
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            switch (msg)
            {
                // WM_GETMINMAXINFO message handling
                case 0x0024:
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return IntPtr.Zero;
        }

        // Fits the maximized window to the work area of the monitor the window sits on.
        private void WmGetMinMaxInfo(System.IntPtr hwnd, System.IntPtr lParam)
        {
            // Copies the MINMAXINFO that Windows passed by pointer, so edits are made on a local
            // copy and written back at the end.
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            // With a zero monitor handle the structure is written back unchanged.
            if (monitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();
                // GetMonitorInfo requires cbSize to be set to the structure size before the call.
                monitorInfo.cbSize = Marshal.SizeOf(monitorInfo);
                GetMonitorInfo(monitor, ref monitorInfo);

                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;

                // Offsets are relative to the monitor's origin. With a monitor and work area both
                // at 0,0 and the default margin, the position becomes (-9, -12); a left taskbar 48
                // pixels wide gives X = 48 - 9 = 39.
                mmi.ptMaxPosition.X = System.Math.Abs(rcWorkArea.Left - rcMonitorArea.Left) - (int)ShadowMargin.Left;
                mmi.ptMaxPosition.Y = System.Math.Abs(rcWorkArea.Top - rcMonitorArea.Top) - (int)ShadowMargin.Top;
                // Widens by both side margins: a 1920 by 1040 work area gives a maximum size of
                // 1920 + 12 + 9 = 1941 by 1040 + 18 + 12 = 1070, so the shadow area falls just
                // outside the work area.
                mmi.ptMaxSize.X = System.Math.Abs(rcWorkArea.Right - rcWorkArea.Left) + (int)ShadowMargin.Right + (int)ShadowMargin.Left;
                mmi.ptMaxSize.Y = System.Math.Abs(rcWorkArea.Bottom - rcWorkArea.Top) + (int)ShadowMargin.Bottom + (int)ShadowMargin.Top;

                // MinWidth and MinHeight are truncated to whole pixels so manual sizing cannot go
                // below them.
                mmi.ptMinTrackSize.X = (int)this.MinWidth;
                mmi.ptMinTrackSize.Y = (int)this.MinHeight;
            }

            // The 'true' argument lets the marshaller release any old content at the pointer
            // before writing the edited structure back for Windows to read.
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// A double-click toggles Normal and Maximized before the drag starts; from Minimized it
        /// goes to Normal.
        /// </summary>
        private void PART_DraggingArea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
                this.WindowState = (WindowState == WindowState.Normal) ? WindowState.Maximized : WindowState.Normal;
            // DragMove throws when the left button is no longer pressed, for example after the
            // state change above, and any such exception is swallowed.
            try { DragMove(); } catch (Exception) { }
        }

        #endregion

        #region INTERNAL METHODS

        /// <summary>
        /// Structs default to sequential layout, so these mirror the Win32 POINT, RECT, MINMAXINFO
        /// and MONITORINFO layouts for marshalling.
        /// </summary>
        private struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        }

        /// <summary>
        /// Field order must match the Win32 structure exactly because it is read from and written
        /// to the lParam pointer.
        /// </summary>
        private struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        /// <summary>
        /// rcMonitor is the full monitor rectangle and rcWork excludes areas such as the taskbar;
        /// WmGetMinMaxInfo uses the difference between them.
        /// </summary>
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        #endregion
    }
}
