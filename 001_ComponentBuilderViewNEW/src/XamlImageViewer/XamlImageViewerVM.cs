/*
 * Loads a XAML file picked by the user, shows it as vector content and renders a bitmap preview at
 * a selectable size, reloading when the file changes on disk. OnOpenCommand stores the file and
 * sets up a FileSystemWatcher whose change events restart a two-second DispatcherTimer; its tick
 * calls LoadImage, so a burst of saves leads to one reload. LoadImage parses the file, wraps it in
 * a Viewbox, sizes it from SelectedSize and calls RenderPixelImage, which also runs through
 * Resized. Load and render errors are swallowed, leaving the previous content or a null
 * PixelImage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using SIMULTAN.UI.Services;
using System.Windows.Threading;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.XamlImageViewer
{
    public class XamlImageViewerVM : ServiceProviderVM
    {
        #region Commands


        #region OpenCommand

        public ICommand OpenCommand { get; private set; }

        private void OnOpenCommand()
        {
            var file = base.ServiceProvider.GetService<IOpenFileService>().OpenFile("Select Xaml file", "Xaml Image (*.xaml)|*.xaml|All Files (*.*)|*.*");
            if (file != null)
            {
                currentFile = file;
                // Detaching the previous watcher's handler means only the newly opened file
                // triggers reloads.
                if (currentFileWatcher != null) currentFileWatcher.Changed -= CurrentFileWatcher_Changed;
                // The watcher filters on the exact file name within its directory; events only
                // arrive once EnableRaisingEvents is true.
                currentFileWatcher = new FileSystemWatcher(currentFile.Directory.FullName, currentFile.Name);
                currentFileWatcher.Changed += CurrentFileWatcher_Changed;
                currentFileWatcher.EnableRaisingEvents = true;

                this.LoadImage();
            }

        }

        /// <summary>
        /// Loads the vector image if it's available
        /// </summary>
        private void LoadImage()
        {
            try
            {
                // Before any file is opened, for example while the constructor sets SelectedSize,
                // this does nothing.
                if (currentFile != null)
                {
                    object content;
                    using (var stream = new FileStream(currentFile.FullName, FileMode.Open, FileAccess.Read))
                    {
                        // The stream is closed before the parsed object is used, so the watched
                        // file is not held open.
                        content = XamlReader.Load(stream);
                    }
                    // Content that is not already a Viewbox is wrapped in one; content that is not
                    // a UIElement ends up as a Viewbox with no child.
                    if (!(content is Viewbox))
                    {
                        Viewbox viewbox = new Viewbox() { Child = content as UIElement, UseLayoutRounding = true, SnapsToDevicePixels = true };
                        content = viewbox;
                    }
                    var viewBox = content as Viewbox;
                    if (viewBox != null)
                    {
                        // A nonzero selected size in either dimension wins; the 0x0 entry falls
                        // back to the child's own Width and Height, which stay NaN if the XAML
                        // sets none.
                        if (selectedSize.Size.Height != 0 || selectedSize.Size.Width != 0)
                        {
                            viewBox.Width = selectedSize.Size.Width;
                            viewBox.Height = selectedSize.Size.Height;
                        }
                        else if (viewBox.Child is FrameworkElement fElem)
                        {
                            viewBox.Width = fElem.Width;
                            viewBox.Height = fElem.Height;
                        }
                    }
                    // ImageContent is replaced before rendering because RenderPixelImage reads it.
                    ImageContent = content;

                    this.RenderPixelImage(this.SelectedSize.Size);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #endregion


        #region Properties

        #region Sizes

        /// <summary>
        /// Seven square preview sizes, plus 0x0, which means use the image's own size.
        /// </summary>
        public List<SizeVM> Sizes { get; private set; }

        private SizeVM selectedSize;
        public SizeVM SelectedSize
        {
            get
            {
                return selectedSize;

            }
            set
            {
                // Every selection reloads the file from disk rather than only re-rendering, so the
                // Viewbox size is applied again.
                selectedSize = value;
                this.NotifyPropertyChanged("SelectedSize");
                this.LoadImage();
            }
        }

        #endregion

        #region PixelImage

        private ImageSource pixelImage;
        public ImageSource PixelImage
        {
            get { return pixelImage; }
            private set
            {
                pixelImage = value;
                this.NotifyPropertyChanged("PixelImage");
            }
        }


        #endregion

        private object imageContent;
        public object ImageContent
        {
            get
            {
                return imageContent;
            }
            set
            {
                imageContent = value;
                this.NotifyPropertyChanged("ImageContent");
            }
        }

        #endregion

        #region Constructor

        public XamlImageViewerVM(IServicesProvider serviceProvider) : base(serviceProvider)
        {
            Sizes = new List<SizeVM>()
            {
                new SizeVM(new Size(16,16)),
                new SizeVM(new Size(24,24)),
                new SizeVM(new Size(32,32)),
                new SizeVM(new Size(48,48)),
                new SizeVM(new Size(64,64)),
                new SizeVM(new Size(128,128)),
                new SizeVM(new Size(256,256)),
                new SizeVM(new Size(0,0))
            };
            // The setter calls LoadImage, which does nothing here because currentFile is still
            // null, so the timer not existing yet does no harm.
            this.SelectedSize = Sizes[0];
            

            // The timer is bound to the constructing thread's dispatcher, so Tick and thus
            // LoadImage run on that thread rather than on the watcher's thread.
            dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            timer = new DispatcherTimer(DispatcherPriority.Normal, dispatcher);
            timer.Interval = new TimeSpan(0, 0, 2);
            timer.Tick += Timer_Tick;

            this.OpenCommand = new LCommand((x) => { this.OnOpenCommand(); });
            
        }



        #endregion


        #region FileWatcher

        private FileInfo currentFile = null;
        private FileSystemWatcher currentFileWatcher = null;

        private Dispatcher dispatcher;
        private DispatcherTimer timer;

        /// <summary>
        /// Each change event restarts the countdown: with saves at 0 s and 1 s, the reload happens
        /// at about 3 s.
        /// </summary>
        private void CurrentFileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            timer.Stop();
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping first means a burst causes one reload instead of one every two seconds.
            timer.Stop();
            this.LoadImage();
        }

        #endregion

        private void RenderPixelImage(Size size)
        {
            //Calculate correct size
            if (size.Width == 0 && size.Height == 0)
            {
                // 0x0 means native size: the Viewbox child's Width and Height are used, so a
                // Canvas declared as 100x50 renders at 100x50.
                var canvas = (ImageContent as Viewbox)?.Child as FrameworkElement;
                if (canvas != null)
                {
                    size = new System.Windows.Size(canvas.Width, canvas.Height);
                }
            }

            //Render
            try
            {
                if (ImageContent is Visual visual)
                {
                    // Sizes are truncated to whole pixels at 96 DPI, one pixel per
                    // device-independent unit.
                    var target = new RenderTargetBitmap((int)(size.Width), (int)(size.Height), 96d, 96d, PixelFormats.Pbgra32);
                    target.Render(visual);
                    PixelImage = target;
                }
                else
                {
                    PixelImage = null;
                }
            }
            catch (Exception)
            {
                // Any exception while creating or rendering the bitmap clears the preview instead
                // of propagating.
                PixelImage = null;
            }
        }

        /// <summary>
        /// The window calls this on load and when the image area resizes; it re-renders the current
        /// content without reloading the file.
        /// </summary>
        public void Resized()
        {
            this.RenderPixelImage(this.SelectedSize.Size);
        }
    }
}
