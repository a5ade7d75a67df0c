/*
 * Runs the sign-in window, which hosts a LoginView, opens the main BraledorWindow for the saved
 * account, and registers new centers from a join form. CreateCenter validates the form's logical
 * tree and checks the id and email with the server, shaking the form on any failure. It then hands
 * off to NewCenter, which posts the center, copies its logo into local app data, and prefills the
 * login view model for auto login. Login queries the server asynchronously and makes its UI
 * changes through Dispatcher.Invoke.
 */
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using MahApps.Metro;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Braledor.Manager.Views.Center
{
    /// <summary>
    /// SignInWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignInWindow : MetroWindow
    {
        public SignInWindow()
        {
            this.InitializeComponent();

            // The window is sized from the login view, with 66 added to the height.
            var view = new LoginView();
            SignInContent.Content = view;
            Width = view.Width;
            Height = view.Height + 66;
            var app = System.Windows.Application.Current as App;
        }

        private void WindowCloseOnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        public void Login()
        {
            var settings = Settings.Default;
            var app = System.Windows.Application.Current as App;
            // Asynchronous lookup of the account id kept in settings. It assumes
            // Application.Current is an App. On an OK status the returned account goes to a new
            // BraledorWindow and this window closes; any other status only closes the dialog host.
            app.BraledorRestClient.Center.Find(settings.AccountId, null, (restResponse, asyncHandle) =>
            {
                if (restResponse.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Dispatcher.Invoke(() =>
                    {
                        SingInDialogHost.IsOpen = false;
                        var braledorWindow = new BraledorWindow
                        {
                            Account = restResponse.Data
                        };
                        braledorWindow.Show();
                        Close();
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        SingInDialogHost.IsOpen = false;
                    });
                }
            });
        }

        private bool NewCenter(Api.Model.Center center)
        {
            string sourceLogoPath = center.CenterLogoImgSrc;
            // Synchronous create request. The local logo path is sent as centerLogoImgSrc and kept
            // in sourceLogoPath for the copy below.
            var response = (System.Windows.Application.Current as App).BraledorRestClient.Center.Create(new Dictionary<string, object>()
            {
                ["centerId"] = center.CenterId,
                ["centerPassword"] = center.CenterPassword,
                ["centerName"] = center.CenterName,
                ["centerAddress"] = center.CenterAddress,
                ["centerAddressEtc"] = center.CenterAddressEtc,
                ["centerPhone"] = center.CenterPhone,
                ["centerEmail"] = center.CenterEmail,
                ["centerLogoImgSrc"] = center.CenterLogoImgSrc
            });

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                center.CenterLogoImg = response.Content;

                string logoPath = string.Empty;
                if (!string.IsNullOrEmpty(center.CenterLogoImg))
                {
                    // The file name is the center id plus the extension of the returned logo name.
                    // For id "abc" and response "logo.png", this gives LocalAppDataPath +
                    // "abc.png". No separator is inserted, so LocalAppDataPath must end with one.
                    logoPath = Settings.Default.LocalAppDataPath + center.CenterId + "." + center.CenterLogoImg.Split('.').Last();
                    File.Copy(sourceLogoPath, logoPath, true);
                }
                // With no logo returned, logoPath stays empty, File.Exists fails, and an empty
                // path is saved.
                Settings.Default.CenterLogoPath = File.Exists(logoPath) ? logoPath : string.Empty;
                Settings.Default.Save();

                // The server has already accepted the center here. If no LoginView with a
                // LoginViewModel is hosted, the credentials can't be prefilled and false is
                // returned.
                if (!(SignInContent.Content is LoginView view))
                {
                    return false;
                }

                if (!(view.DataContext is LoginViewModel viewModel))
                {
                    return false;
                }

                viewModel.AccountId = center.CenterId;
                viewModel.AccountPassword = center.CenterPassword;
                viewModel.IsAutoLogin = true;

                return true;
            }

            return false;
        }

        public bool CreateCenter(CenterJoinView view)
        {
            if (!(view?.DataContext is CenterJoinViewModel viewModel))
            {
                return false;
            }

            // If the ShakeAnimation resource is missing, the method returns false before any
            // validation or server call.
            if (!(FindResource("ShakeAnimation") is Storyboard shakeStoryboard))
            {
                return false;
            }

            if (!this.IsValid(view))
            {
                view.BeginStoryboard(shakeStoryboard);
                return false;
            }

            var app = System.Windows.Application.Current as App;
            // An OK status means the id already exists.
            var response = app.BraledorRestClient.Center.Find(viewModel.CenterId, null);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The rule's flag is set first, so that UpdateSource re-runs validation and shows
                // the duplicate-id error on the id box.
                view.ValidationRuleCenterId.IsDuplicateId = true;
                viewModel.CenterIdBoxBinding.UpdateSource();
                view.BeginStoryboard(shakeStoryboard);
                
                return false;
            }

            var email = string.IsNullOrEmpty(viewModel.CenterEmailAccount) || string.IsNullOrEmpty(viewModel.CenterEmailDomain)
                ? string.Empty
                : $"{viewModel.CenterEmailAccount}@{viewModel.CenterEmailDomain}";

            // When an email exists and the email lookup does not return OK, it is flagged as
            // duplicate and the account box binding is refreshed to show the error.
            if (!string.IsNullOrEmpty(email) && 
                app.BraledorRestClient.Center.Find("email", new Dictionary<string, object>() { ["centerEmail"] = email}).StatusCode != System.Net.HttpStatusCode.OK)
            {
                viewModel.IsEmailDuplicate = true;
                viewModel.AccoutBoxBinding.UpdateSource();
                view.BeginStoryboard(shakeStoryboard);

                return false;
            }

            var center = new Api.Model.Center
            {
                CenterId        = viewModel.CenterId,
                CenterPassword  = viewModel.CenterPassword,
                CenterName      = viewModel.CenterName,
                CenterEmail     = email,
                CenterAddress   = viewModel.CenterAddress,
                CenterAddressEtc= viewModel.CenterAddressExtra,
                CenterPhone     = viewModel.CenterPhoneNumber,
                CenterLogoImgSrc= viewModel.CenterLogoPath
            };
            return NewCenter(center);
        }

        private bool IsValid(DependencyObject obj)
        {
            // Walks the logical tree recursively and stops at the first element that has a
            // validation error. Logical children that are not DependencyObjects, such as plain
            // strings, are skipped.
            return !System.Windows.Controls.Validation.GetHasError(obj) &&
            LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>().All(IsValid);
        }
    }
}
