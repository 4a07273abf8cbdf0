/*
 * Plays a looping frame-by-frame animation. Start reads an XML frame list from a resource URI and
 * loads each image into an observable collection bound to a ListBox. Once the item containers
 * exist, it animates one container's opacity at a time. A key-frame timeline keeps a frame visible
 * for FrameInterval milliseconds; its Completed handler moves that frame to the front of the
 * collection, hides it and starts a new clock on the container now at frameIndex. Start and Stop
 * guard on status, and Stop detaches the handlers and clears the list so that a later Start
 * rebuilds everything.
 */
using JalmeBex.Utility.Misc;
using log4net;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net.Cache;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using VideoClient.Utils;
using VideoClient.ViewModels;

namespace VideoClient.UserControls
{
    /// <summary>
    /// 帧动画
    /// </summary>
    public partial class FrameAnimationUserControl : UserControl
    {
        /// <summary>
        /// Milliseconds each frame stays visible; this is the time of the second key frame, so it
        /// sets each clock's length.
        /// </summary>
        private const int FrameInterval = 100;

        #region Priviate Fields

        private static ILog logger = LogManager.GetLogger("FrameAnimationUserControl");

        /// <summary>
        /// Rebuilt on each Start; every frame clock is created from it, and its Completed event
        /// drives the loop until Stop detaches the handler.
        /// </summary>
        private DoubleAnimationUsingKeyFrames doubleAnimationFrames;
        /// <summary>
        /// The clock of the frame being shown. A clock keeps the Completed handler it was created
        /// with, so only this one may advance the loop.
        /// </summary>
        private AnimationClock frameClock;
        /// <summary>
        /// Bound as the ListBox items; its order rotates on every frame, so while playing it does
        /// not keep the configuration's order.
        /// </summary>
        private ObservableCollection<FrameViewModel> frameList;
        /// <summary>
        /// Read only by the Loaded handler; setting it to false leaves playback to an explicit
        /// Start call.
        /// </summary>
        private bool autoStart = true;
        /// <summary>
        /// Start sets it to the last index and nothing changes it afterwards; the rotation brings a
        /// different frame to that position each time.
        /// </summary>
        private int frameIndex;
        /// <summary>
        /// Guards against a double Start or a double Stop; only those two methods change it.
        /// </summary>
        private AnimationStatusEnum status = AnimationStatusEnum.Stopped;

        #endregion Priviate Fields

        #region Dependency Properties

        // Using a DependencyProperty as the backing store for FrameResource.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FrameResourceProperty = DependencyProperty.Register("FrameResource", typeof(string), typeof(FrameAnimationUserControl));

        #endregion Dependency Properties

        #region Public Properties

        /// <summary>
        /// Resource URI of the XML frame list that Start reads; when it is empty, Start binds
        /// whatever frameList currently holds.
        /// </summary>
        public string FrameResource
        {
            get
            {
                return GetValue(FrameResourceProperty) as string;
            }
            set
            {
                SetValue(FrameResourceProperty, value);
            }
        }

        public bool AutoStart
        {
            get
            {
                return autoStart;
            }
            set
            {
                autoStart = value;
            }
        }

        public AnimationStatusEnum Status
        {
            get
            {
                return status;
            }
        }

        #endregion Public Properties

        #region Constructor

        public FrameAnimationUserControl()
        {
            InitializeComponent();

            InitializeUserControl();
        }

        private void InitializeUserControl()
        {
            this.frameList = new ObservableCollection<FrameViewModel>();
        }

        #endregion Constructor

        #region Priviate Methods

        /// <summary>
        /// Starts a fresh clock on the container at frameIndex; if no container exists at that
        /// index, nothing is animated and no further Completed event follows.
        /// </summary>
        private void DisplayNextFrame()
        {
            ListBoxItem continer = ListBoxFrameList.ItemContainerGenerator.ContainerFromIndex(frameIndex) as ListBoxItem;
            if (continer != null)
            {
                // The shared timeline holds opacity 1 for FrameInterval, and its Completed event
                // advances the loop.
                frameClock = doubleAnimationFrames.CreateClock();
                // The clock was stored in frameClock before it is applied, so its Completed event
                // passes the sender check in the handler.
                continer.ApplyAnimationClock(UIElement.OpacityProperty, frameClock);
            }
        }

        /// <summary>
        /// Returns the parsed configuration, or logs and returns null when reading or parsing
        /// throws; the reader and the resource stream are closed in either case.
        /// </summary>
        private FrameAnimation.FrameAnimationCfg ReadFrameAnimation(string frameListUri)
        {
            StreamResourceInfo info = Application.GetResourceStream(new Uri(frameListUri));
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(info.Stream);
                return XmlHelper.Parse<FrameAnimation.FrameAnimationCfg>(reader.ReadToEnd());
            }
            catch (Exception exp)
            {
                logger.Error("读取帧动画信息异常",exp);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                info.Stream.Close();
                info.Stream.Dispose();
            }

            // Reached only after an exception was caught.
            return null;
        }

        #endregion Priviate Methods

        #region Public Methods

        /// <summary>
        /// Loads the frames and sets up the loop; the first frame is shown later, when the ListBox
        /// has generated its item containers.
        /// </summary>
        public void Start()
        {
            TextBlockMsg.Text = string.Empty;
            // A second Start while running is ignored, so frames are not loaded twice.
            if (status == AnimationStatusEnum.Started)
            {
                return;
            }
            status = AnimationStatusEnum.Started;

            if (!string.IsNullOrEmpty(FrameResource))
            {
                VideoClient.UserControls.FrameAnimation.FrameAnimationCfg faConfig = ReadFrameAnimation(FrameResource);
                if (faConfig == null)
                {
                    return;
                }
                // Frames whose image fails to load are skipped, so the list can be shorter than
                // the file's FrameList.
                foreach (FrameAnimation.FrameInfo fi in faConfig.FrameList)
                {
                    BitmapImage bitmapImage;
                    if (ClientUtils.TryCreateBitmapSource(fi.ImageUri, out bitmapImage))
                    {
                        // Any StretchMode number outside the documented range is still cast and
                        // becomes a Stretch value with no named member.
                        FrameViewModel fvm = new FrameViewModel()
                        {
                            BitmapImage = bitmapImage,
                            StretchMode = (Stretch)fi.StretchMode
                        };
                        this.frameList.Add(fvm);
                    }
                }
            }

            // Binding after loading makes the ListBox generate containers for the new items.
            this.ListBoxFrameList.ItemsSource = this.frameList;

            //从最后一帧开始显示，这样才能让第一帧停留最长的时间
            this.frameIndex = this.frameList.Count - 1;
            //动画
            this.doubleAnimationFrames = new DoubleAnimationUsingKeyFrames();
            // Both key frames hold opacity 1, so the timeline does not fade; it only keeps the
            // frame visible from 0 to FrameInterval milliseconds and then completes.
            this.doubleAnimationFrames.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0))));
            this.doubleAnimationFrames.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(FrameInterval))));
            // Subscribed on the new timeline at each Start; Stop removes it, and the sender check
            // ignores clocks from any earlier run.
            this.doubleAnimationFrames.Completed += new EventHandler(DoubleAnimationFrames_Completed);

            // The item containers are generated by the next layout pass; the first frame starts then.
            this.ListBoxFrameList.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        /// <summary>
        /// Detaches the loop, then unbinds and clears the frames; the same collection is reused by
        /// the next Start.
        /// </summary>
        public void Stop()
        {
            TextBlockMsg.Text = string.Empty;
            if (status == AnimationStatusEnum.Stopped)
            {
                return;
            }
            status = AnimationStatusEnum.Stopped;

            if (this.doubleAnimationFrames != null)
            {
                // Removing with a new delegate works because delegates for the same method and
                // target compare equal.
                this.doubleAnimationFrames.Completed -= new EventHandler(DoubleAnimationFrames_Completed);
                this.doubleAnimationFrames = null;
            }
            // Clearing the current clock makes any clock still running fail the sender check when
            // it completes.
            this.frameClock = null;
            // Needed when Stop comes before the containers were generated, because the handler has
            // not yet unsubscribed itself.
            this.ListBoxFrameList.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;

            this.ListBoxFrameList.ItemsSource = null;
            this.frameList.Clear();
        }

        public void SetShowMessage(string msg)
        {
            this.TextBlockMsg.Text = msg;
        }
        #endregion Public Methods

        #region Events

        /// <summary>
        /// Starts playback when the control loads at run time; nothing plays in the designer or
        /// when AutoStart is false.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if (!autoStart)
            {
                return;
            }
            Start();
        }

        /// <summary>
        /// The generator can raise several status changes; only ContainersGenerated starts
        /// playback.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (ListBoxFrameList.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return;
            }
            // Unsubscribing here means the first frame starts only once per Start, even if
            // containers are regenerated later.
            ListBoxFrameList.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
            DisplayNextFrame();
        }

        private void DoubleAnimationFrames_Completed(object sender, EventArgs e)
        {
            // A clock that ran before Stop, or before a restart, no longer drives the loop.
            if (sender != frameClock)
            {
                return;
            }
            // frameIndex is still the last index, so this is the frame that just finished.
            FrameViewModel fvm = this.frameList[frameIndex];

            //将fvm换到最后，下次循环时darwing context就会在后面显示
            frameList.Remove(fvm);
            // After the Remove and Insert(0), the frame just shown is at the front and the former
            // second-to-last frame sits at frameIndex; with frames A, B, C the order shown is C,
            // B, A, C, and so on.
            frameList.Insert(0, fvm);

            //关闭掉可见性，防止前面的帧重合显示
            ListBoxItem lbi = ListBoxFrameList.ItemContainerGenerator.ContainerFromItem(fvm) as ListBoxItem;
            // The container is looked up by item because moving the item changes its index; if no
            // container is found, the frame's opacity is left as it is.
            if (lbi != null)
            {
                lbi.Opacity = 0;
            }

            //显示下一帧
            DisplayNextFrame();
        }

        #endregion Events

        #region FrameViewModel

        private class FrameViewModel : ViewModelBase
        {
            public BitmapImage BitmapImage { get; set; }
            public Stretch StretchMode { get; set; }
        }

        #endregion FrameViewModel

        /// <summary>
        /// Values reported by Status; a new control starts as Stopped.
        /// </summary>
        public enum AnimationStatusEnum
        {
            Started,
            Stopped
        }
    }
}
