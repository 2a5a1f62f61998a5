/*
 * Wraps the WinForms CDiagramInfoField in a WPF user control and links it to its DataContext
 * through dependency properties. Images and the visibility and clickable flags come in through the
 * default bindings, and change callbacks copy them onto the info field. The sizes the info field
 * reports, and the coordinates of a click on it, go back to the DataContext through OneWayToSource
 * bindings. Sizes are pushed out when the info field resizes, when the control loads, when sound
 * visibility changes, and whenever RefreshImageSizes is called. The bindings have no source, so
 * they resolve against whatever DataContext the control is given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace BrowserControlLib.WPF
{
    using Size = System.Drawing.Size;
    using Image = System.Drawing.Image;

    public partial class ProductDiagramsUC : UserControl, IDisposable
    {
        private CDiagramInfoField m_infoField;

        /// <summary>
        /// Each of these callbacks casts d to ProductDiagramsUC, which matches the owner type every
        /// property is registered with.
        /// </summary>
        public static readonly DependencyProperty DiagramImageProperty =
            DependencyProperty.Register("DiagramImage", typeof(Image), typeof(ProductDiagramsUC), new UIPropertyMetadata(null, DiagramImageChanged));

        public static readonly DependencyProperty SoundImageProperty =
            DependencyProperty.Register("SoundImage", typeof(Image), typeof(ProductDiagramsUC), new UIPropertyMetadata(null, SoundImageChanged));

        /// <summary>
        /// The size properties default to Size.Empty until RefreshImageSizes or the Loaded handler
        /// copies real sizes from the info field.
        /// </summary>
        public static readonly DependencyProperty DiagramImageSizeProperty =
            DependencyProperty.Register("DiagramImageSize", typeof(Size), typeof(ProductDiagramsUC), new UIPropertyMetadata(Size.Empty));

        public static readonly DependencyProperty SoundImageSizeProperty =
            DependencyProperty.Register("SoundImageSize", typeof(Size), typeof(ProductDiagramsUC), new UIPropertyMetadata(Size.Empty));

        public static readonly DependencyProperty SoundImageVisibleProperty =
            DependencyProperty.Register("SoundImageVisible", typeof(bool), typeof(ProductDiagramsUC), new UIPropertyMetadata(false, SoundImageVisibleChanged));

        public static readonly DependencyProperty DiagramClickXProperty =
            DependencyProperty.Register("DiagramClickX", typeof(int), typeof(ProductDiagramsUC), new UIPropertyMetadata(0));

        public static readonly DependencyProperty DiagramClickYProperty =
            DependencyProperty.Register("DiagramClickY", typeof(int), typeof(ProductDiagramsUC), new UIPropertyMetadata(0));

        public static readonly DependencyProperty IsDiagramClickableProperty =
            DependencyProperty.Register("IsDiagramClickable", typeof(bool), typeof(ProductDiagramsUC), new PropertyMetadata(true, IsClickableChanged));

        public ProductDiagramsUC()
        {
            InitializeComponent();

            // The info field must exist before the bindings below are set, because their change
            // callbacks write to it as soon as a value arrives.
            this.m_infoField = new CDiagramInfoField();
            this.m_infoField.diagramClicked += m_infoField_diagramClicked;
            this.m_infoField.SizeChanged += new EventHandler(m_infoField_SizeChanged);

            this.HostDiagrams.Child = this.m_infoField;

            SetBinding(DiagramImageProperty, new Binding("DiagramImage"));
            SetBinding(SoundImageProperty, new Binding("SoundSpectrumImage"));

            // OneWayToSource makes the control the writer, so the DataContext learns the rendered
            // image size rather than supplying it.
            Binding b = new Binding("DiagramImageSize");
            b.Mode = BindingMode.OneWayToSource;
            SetBinding(DiagramImageSizeProperty, b);

            b = new Binding("SoundSpectrumImageSize");
            b.Mode = BindingMode.OneWayToSource;
            SetBinding(SoundImageSizeProperty, b);

            SetBinding(SoundImageVisibleProperty, new Binding("SoundSpectrumVisible"));
            // This binding keeps the info field's clickable flag in step with the source's
            // DiagramClickable value.
            SetBinding(IsDiagramClickableProperty, new Binding("DiagramClickable"));

            b = new Binding("DiagramClickPointX");
            b.Mode = BindingMode.OneWayToSource;
            SetBinding(DiagramClickXProperty, b);

            b = new Binding("DiagramClickPointY");
            b.Mode = BindingMode.OneWayToSource;
            SetBinding(DiagramClickYProperty, b);
        }

        void m_infoField_SizeChanged(object sender, EventArgs e)
        {
            RefreshImageSizes();
        }

        /// <summary>
        /// X is written before Y, each going straight to its own source property. Code that reacts
        /// to the X update therefore still reads the previous Y.
        /// </summary>
        void m_infoField_diagramClicked(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DiagramClickX = e.X;
            DiagramClickY = e.Y;
        }

        public Image DiagramImage
        {
            get { return (Image)GetValue(DiagramImageProperty); }
            set { SetValue(DiagramImageProperty, value); }
        }

        public Image SoundImage
        {
            get { return (Image)GetValue(SoundImageProperty); }
            set { SetValue(SoundImageProperty, value); }
        }

        public Size DiagramImageSize
        {
            get { return (Size)GetValue(DiagramImageSizeProperty); }
            set { SetValue(DiagramImageSizeProperty, value); }
        }

        public Size SoundImageSize
        {
            get { return (Size)GetValue(SoundImageSizeProperty); }
            set { SetValue(SoundImageSizeProperty, value); }
        }

        public bool SoundImageVisible
        {
            get { return (bool)GetValue(SoundImageVisibleProperty); }
            set { SetValue(SoundImageVisibleProperty, value); }
        }

        public int DiagramClickX
        {
            get { return (int)GetValue(DiagramClickXProperty); }
            set { SetValue(DiagramClickXProperty, value); }
        }

        public int DiagramClickY
        {
            get { return (int)GetValue(DiagramClickYProperty); }
            set { SetValue(DiagramClickYProperty, value); }
        }

        public bool IsDiagramClickable
        {
            get { return (bool)GetValue(IsDiagramClickableProperty); }
            set { SetValue(IsDiagramClickableProperty, value); }
        }

        /// <summary>
        /// Writing these properties sends the info field's current sizes to the DataContext through
        /// the OneWayToSource bindings. ProductPropertiesUC calls this after it changes the
        /// DataContext.
        /// </summary>
        public void RefreshImageSizes()
        {
            this.DiagramImageSize = this.m_infoField.diagramSize;
            this.SoundImageSize = this.m_infoField.soundGraphSize;
        }

        public void Dispose()
        {
            HostDiagrams.Dispose();
        }

        static void DiagramImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductDiagramsUC diagramUC = (ProductDiagramsUC)d;
            // The as cast turns any value that is not a System.Drawing.Image into null, which
            // clears the picture.
            diagramUC.m_infoField.diagramPicture = e.NewValue as Image;
        }

        static void SoundImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductDiagramsUC diagramUC = (ProductDiagramsUC)d;
            diagramUC.m_infoField.soundGraphPicture = e.NewValue as Image;
        }

        static void SoundImageVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductDiagramsUC diagramUC = (ProductDiagramsUC)d;
            diagramUC.m_infoField.soundGraphVisible = (bool)e.NewValue;
            // Sizes are refreshed after a visibility change because showing or hiding the sound
            // graph can change what the info field reports.
            diagramUC.RefreshImageSizes();
        }

        static void IsClickableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductDiagramsUC diagramUC = (ProductDiagramsUC)d;

            // Returns without effect if the info field has not been created yet.
            if (diagramUC.m_infoField == null)
                return;

            diagramUC.m_infoField.diagramClickable = (bool)e.NewValue;
        }

        /// <summary>
        /// Sends the initial sizes once the control is loaded, before any resize of the info field
        /// has happened.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DiagramImageSize = this.m_infoField.diagramSize;
            SoundImageSize = this.m_infoField.soundGraphSize;
        }

    }
}
