/*
 * Plays an introduction video for the track feature, first downloading it into the resources
 * directory if it is not there yet. On load, a missing file triggers a background work item that
 * asks GBiz.TrackSysService.Video() for a URL and starts an asynchronous WebClient download. The
 * download's progress and completion handlers go back through the dispatcher to update a
 * percentage label and then start playback, or to delete the partial file and show an error. If
 * the file exists, it plays at once. After media opens, a one-second DispatcherTimer copies the
 * playback position into a slider, and moving the slider seeks the player.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Binding = System.Windows.Data.Binding;
using Brush = System.Windows.Media.Brush;
using UserControl = System.Windows.Controls.UserControl;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackFunctionIntroducePage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackFunctionIntroducePage : Border
    {
        /// <summary>
        /// Created on the first MediaOpened and then reused. It stays null until then, so the load
        /// and completion paths restart it only if it exists.
        /// </summary>
        private DispatcherTimer timer;

        private Boolean downloading = false;

        /// <summary>
        /// Created on the first load that finds no video. Handlers are attached only at creation,
        /// so later loads do not subscribe twice, and the client is kept so IsBusy can detect a
        /// download still in progress.
        /// </summary>
        private WebClient webClient;

        public TrackFunctionIntroducePage()
        {
            InitializeComponent();
        }
        private void TrackFunctionIntroducePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The completion handler builds this same path, and both must match for the downloaded
            // file to be the one that plays.
            String videoPath = System.IO.Path.Combine((SystemUtils.ResourcesDir()), "track.mp4");
            this.GrdLoading.Visibility = Visibility.Hidden;
            if (!File.Exists(videoPath))
            {
                if (webClient == null)
                {
                    webClient = new WebClient();
                    webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                    webClient.DownloadFileCompleted += WebClient_DownloadDataCompleted;
                }
                // A download started by an earlier load is still running, and its completion
                // handler will start playback, so no second request is made.
                if (webClient.IsBusy)
                {
                    return;
                }
                // The service call runs off the UI thread, so each control update inside it goes
                // through Dispatcher.Invoke.
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo<String> bizVo = GBiz.TrackSysService.Video();
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            Growl.Error("TrackGrowlPanel", "加载介绍视频失败了");
                        });
                        return;
                    }
                    String videourl = bizVo.Data;
                    // A successful result with a blank URL ends quietly, with no loading overlay
                    // and no error.
                    if (!String.IsNullOrWhiteSpace(videourl))
                    {
                        Uri sourceUri = new Uri(videourl);
                        this.Dispatcher.Invoke(() =>
                        {
                            this.GrdLoading.Visibility = Visibility.Visible;
                            this.TxtBlk.Text = "0%";
                        });
                        webClient.DownloadFileAsync(sourceUri, videoPath);
                    }
                }, WorkItemPriority.Normal);
            }
            else
            {
                // The file can already exist while a download is still writing to it, so in that
                // case the overlay stays visible.
                if (webClient != null && webClient.IsBusy)
                {
                    this.GrdLoading.Visibility = Visibility.Visible;
                }
                else
                {
                    this.GrdLoading.Visibility = Visibility.Hidden;
                }
                this.MeIntroduce.Source = new Uri(videoPath);
                this.MeIntroduce.Play();
                this.BtnPay.Visibility = Visibility.Hidden;
                this.BtnPause.Visibility = Visibility.Visible;
                if (this.timer != null)
                {
                    this.timer.Start();
                }
            }
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Example: 3,410,000 of 10,000,000 bytes gives 34.1, which Math.Ceiling rounds up to
            // 35.
            double percentage = Math.Ceiling(e.BytesReceived / Convert.ToDouble(e.TotalBytesToReceive) * 100);
            this.Dispatcher.Invoke(() =>
            {
                this.TxtBlk.Text = $"{percentage} %";
            });
        }

        private void WebClient_DownloadDataCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Controls are touched here, so the whole handler runs on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                this.GrdLoading.Visibility = Visibility.Hidden;
                this.downloading = false;
                String videoPath = System.IO.Path.Combine((SystemUtils.ResourcesDir()), "track.mp4");
                // The load path checks only File.Exists, so the partial file left by a failed or
                // cancelled download is deleted to make the next load try again.
                if (e.Error != null || e.Cancelled)
                {
                    File.Delete(videoPath);
                    Growl.Error("TrackGrowlPanel", "加载介绍视频失败了");
                    return;
                }
                this.MeIntroduce.Source = new Uri(videoPath);
                this.MeIntroduce.Play();
                this.BtnPay.Visibility = Visibility.Hidden;
                this.BtnPause.Visibility = Visibility.Visible;
                if (this.timer != null)
                {
                    this.timer.Start();
                }
            });
        }

        /// <summary>
        /// Closing the player releases the media. The timer is only stopped, not discarded, so a
        /// later load or download completion can restart it.
        /// </summary>
        private void TrackFunctionIntroducePage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.MeIntroduce.Close();
            if (this.timer != null)
            {
                this.timer.Stop();
            }
        }

        private void MeIntroduce_OnMediaOpened(object sender, RoutedEventArgs e)
        {
            // Occurs when media is opened

            // Set the slider
            SliderNatural.Maximum = MeIntroduce.NaturalDuration.TimeSpan.TotalSeconds;

            // Create a timer
            if (this.timer == null)
            {
                // Created only on the first open. After that, the load and completion paths
                // restart this same instance.
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += TimerOnTick;
                timer.Start();
            }
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            // Setting the value raises SliderNatural_OnValueChanged, which writes this position
            // back to the player on every tick.
            SliderNatural.Value = MeIntroduce.Position.TotalSeconds;
        }

        private void SliderNatural_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Runs both for user drags and for the timer's updates.
            MeIntroduce.Position = TimeSpan.FromSeconds(SliderNatural.Value);
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // The control zone is visible only while the pointer is over the grid.
            this.GridOptZone.Opacity = 1;
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            this.GridOptZone.Opacity = 0;
        }

        private void BtnPay_OnClick(object sender, RoutedEventArgs e)
        {
            this.BtnPay.Visibility = Visibility.Hidden;
            this.BtnPause.Visibility = Visibility.Visible;
            this.RefreshPlayerPause();
        }

        private void BtnPause_OnClick(object sender, RoutedEventArgs e)
        {
            this.BtnPay.Visibility = Visibility.Visible;
            this.BtnPause.Visibility = Visibility.Hidden;
            this.RefreshPlayerPause();
        }

        /// <summary>
        /// 刷新处理视频播放还是暂停
        /// </summary>
        private void RefreshPlayerPause()
        {
            // A hidden play button means playing. The click handlers swap the button visibility
            // first and then call this method to match the player to it.
            if (this.BtnPay.Visibility != Visibility.Visible)
            {
                this.MeIntroduce.Play();
            }
            else
            {
                this.MeIntroduce.Pause();
            }
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            // Steps back five seconds, and the slider catches up on the next timer tick.
            this.MeIntroduce.Position -= TimeSpan.FromSeconds(5);
        }

        private void BtnForward_OnClick(object sender, RoutedEventArgs e)
        {
            this.MeIntroduce.Position += TimeSpan.FromSeconds(5);
        }
    }
}
