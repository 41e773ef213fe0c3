/*
 * Runs a feedback form in which five image buttons and one submit button share the view model
 * taken from DataContext. Each image button lets the user pick a file, uploads it on a background
 * work item, and stores the upload's returned value in its own image slot. Submit checks the text,
 * gathers the filled slots, and sends everything on a background work item. Images therefore have
 * to finish uploading before submit is clicked, or they are not included. Results and errors are
 * sent back to the UI thread through the Dispatcher.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;
using Microsoft.Win32;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// 联系我们页面
    /// </summary>
    public partial class ProfileContactMePage : Border
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProfileContactMePage()
        {
            InitializeComponent();
        }

        private void ProfileContactMePage_OnLoaded(object sender, RoutedEventArgs e)
        {


        }

        private void BtnImage1_OnClick(object sender, RoutedEventArgs e)
        {
            // The view model is read here on the UI thread, and the lambda captures it, so the
            // worker writes to this same instance.
            var viewModel = DataContext as ProfileContactMeViewModel;

            var openDialog = GetOpenFIleDialog();

            // ShowDialog returns a nullable bool, and cancelling gives false or null; only an
            // explicit true goes on to queue an upload.
            if (openDialog.ShowDialog() != true)
            {
                return;
            }

            // The upload runs off the UI thread so the window stays responsive during the remote
            // call; the chosen path is read from the closed dialog inside the worker.
            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.ImageService.Upload(openDialog.FileName);
                if (!resVo.Flag)
                {
                    // The failure is reported on the UI thread, and the slot keeps whatever value
                    // it had before.
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                // The slot receives the upload's returned value rather than the local path, and
                // submit later sends that value.
                viewModel.ImageFile1 = resVo.Data;
            });
        }

        /// <summary>
        /// Same pick-and-upload flow as the first button, but the result goes into slot 2.
        /// </summary>
        private void BtnImage2_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileContactMeViewModel;

            var openDialog = GetOpenFIleDialog();

            if (openDialog.ShowDialog() != true)
            {
                return;
            }

            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.ImageService.Upload(openDialog.FileName);
                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                viewModel.ImageFile2 = resVo.Data;
            });
        }

        /// <summary>
        /// Same flow as the first button, filling slot 3.
        /// </summary>
        private void BtnImage3_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileContactMeViewModel;

            var openDialog = GetOpenFIleDialog();

            if (openDialog.ShowDialog() != true)
            {
                return;
            }

            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.ImageService.Upload(openDialog.FileName);
                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                viewModel.ImageFile3 = resVo.Data;
            });
        }

        /// <summary>
        /// Same flow as the first button, filling slot 4.
        /// </summary>
        private void BtnImage4_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileContactMeViewModel;

            var openDialog = GetOpenFIleDialog();

            if (openDialog.ShowDialog() != true)
            {
                return;
            }

            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.ImageService.Upload(openDialog.FileName);
                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                viewModel.ImageFile4 = resVo.Data;
            });
        }

        /// <summary>
        /// Same flow as the first button, filling slot 5.
        /// </summary>
        private void BtnImage5_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileContactMeViewModel;

            var openDialog = GetOpenFIleDialog();

            if (openDialog.ShowDialog() != true)
            {
                return;
            }

            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.ImageService.Upload(openDialog.FileName);
                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                viewModel.ImageFile5 = resVo.Data;
            });
        }

        /// <summary>
        /// 获取选择图片的对话框控件
        /// </summary>
        private OpenFileDialog GetOpenFIleDialog()
        {
            // A new dialog is built on each call, so no state carries over between picks.
            // FilterIndex is 1-based, so the png entry, the first of three filter pairs, is
            // preselected. RestoreDirectory resets the current directory after the dialog closes.
            var openDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Title = "选择图片",
                Filter = "png图片|*.png|jpg文件|*.jpg|所有文件|*.*",
                FileName = string.Empty,
                FilterIndex = 1,
                RestoreDirectory = true,
                DefaultExt = "png"
            };

            return openDialog;
        }

        private void BtnFeedBack_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileContactMeViewModel;

            // Contact and content are captured on the UI thread before queuing, so edits made
            // after the click do not change what gets sent.
            var contact = viewModel.Contact;
            var content = viewModel.Content;

            var files = new List<string>();

            // Whitespace-only content stops the submit before any work starts, while contact is
            // not checked and may be empty.
            if (string.IsNullOrWhiteSpace(content))
            {
                Growl.Error("反馈内容不能为空");
                return;
            }


            // A slot is skipped if it is null, whitespace, or the literal "none". The list keeps
            // slot order, so if only slots 1 and 3 are filled, files holds two entries: slot 1's
            // value, then slot 3's.
            if (!string.IsNullOrWhiteSpace(viewModel.ImageFile1) && viewModel.ImageFile1 != "none")
            {
                files.Add(viewModel.ImageFile1);
            }
            if (!string.IsNullOrWhiteSpace(viewModel.ImageFile2) && viewModel.ImageFile2 != "none")
            {
                files.Add(viewModel.ImageFile2);
            }
            if (!string.IsNullOrWhiteSpace(viewModel.ImageFile3) && viewModel.ImageFile3 != "none")
            {
                files.Add(viewModel.ImageFile3);
            }
            if (!string.IsNullOrWhiteSpace(viewModel.ImageFile4) && viewModel.ImageFile4 != "none")
            {
                files.Add(viewModel.ImageFile4);
            }
            if (!string.IsNullOrWhiteSpace(viewModel.ImageFile5) && viewModel.ImageFile5 != "none")
            {
                files.Add(viewModel.ImageFile5);
            }

            // The indicator is shown on the UI thread before the worker is queued, and the worker
            // hides it.
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.PurchaserService.SaveFeedback(contact, content, files);

                // The indicator is hidden before the result is checked, so it is cleared on both
                // the success path and the failure path.
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                // Reset runs only after a successful save, so after a failure the typed content
                // and uploaded images stay in place for another try.
                Dispatcher.Invoke(() =>
                {
                    Growl.Success("提交成功");

                    viewModel.Reset();
                });
            });
        }
    }
}
