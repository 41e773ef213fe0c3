/*
 * Lets the user edit the list of route entries for a track template before it is saved or printed,
 * using the TrackStartPrintRouteViewModel held in DataContext as the shared state for every
 * handler. On navigation, the page rebuilds TrackRouteTexts from
 * DataConstantService.TrackTextDictionary. It then rebuilds TrackRoutes, either from a template
 * passed as JSON under "PrintContentInfo" or, when that template is missing or has Id 0, from
 * those texts with generated times. Button handlers add, remove and reorder entries by Sequence.
 * Return, save and print first copy the page's TrackRoutes back into TrackTemplate.TrackRoutes so
 * the JSON or dialog sees the edits. Print, PrintFailure and PrintComplete fill a lazily created
 * dialog's view model and show it through TrackDialogHost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using Newtonsoft.Json;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackStartPrintRoutePage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackStartPrintRoutePage : Border, IPage
    {
        /// <summary>
        /// Each dialog is created on first use with this page as its argument and then reused, so
        /// it keeps the same instance across clicks.
        /// </summary>
        private TrackStartPrintSaveDialog trackStartPrintSaveDialog;
        private TrackStartPrintExecutorDialog trackStartPrintExecutorDialog;
        private TrackPrinterLoadingDialog trackPrinterLoadingDialog;
        private TrackPrinterFailureDialog trackPrinterFailureDialog;
        private TrackPrinterCompleteDialog trackPrinterCompleteDialog;

        public TrackStartPrintRoutePage()
        {
            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {

        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {

        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {

        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // The cast throws if DataContext is not a TrackStartPrintRouteViewModel, so the XAML
            // must set one before navigation arrives.
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            if (e.Parameters.ContainsKey("PrintContentInfo"))
            {
                // If the key is absent, TrackTemplate keeps whatever value the view model already
                // had.
                TrackTemplateViewModel trackTemplateViewModel = JsonConvert.DeserializeObject<TrackTemplateViewModel>(e.Parameters["PrintContentInfo"]);
                viewModel.TrackTemplate = trackTemplateViewModel;
            }
            // Cleared first so that navigating to the page again does not append a second copy of
            // every text.
            viewModel.TrackRouteTexts.Clear();
            foreach (var trackTextValue in DataConstantService.TrackTextDictionary)
            {
                string key = trackTextValue.Key;
                int value = trackTextValue.Value;
                TrackRouteTextViewModel trackRouteTextViewModel = new TrackRouteTextViewModel();

                trackRouteTextViewModel.Id = trackTextValue.Value;
                trackRouteTextViewModel.DocText = key;
                viewModel.TrackRouteTexts.Add(trackRouteTextViewModel);
            }
            // Empty defaults are used when there is no template, so both placeholder keys below
            // always exist.
            string province = "";
            string enterpriseName = "";

            if (viewModel.TrackTemplate != null)
            {
                // Joined with no separator, so the parts appear back to back, in the order
                // province, city, district.
                province = viewModel.TrackTemplate.EnterpriseProvinceName + viewModel.TrackTemplate.EnterpriseCityName +
                           viewModel.TrackTemplate.EnterpriseDistrictName;
                enterpriseName = viewModel.TrackTemplate.EnterpriseName;
            }

            // One dictionary instance is assigned by reference to every route built below.
            Dictionary<string, string> translationKeyValues = new Dictionary<string, string>();
            translationKeyValues.Add("#省市县镇",province);
            translationKeyValues.Add("#公司名称", enterpriseName);

            viewModel.TrackRoutes.Clear();
            // A template with Id 0 is handled like no template: a default route list is generated
            // from TrackRouteTexts instead of copying the template's routes.
            if (viewModel.TrackTemplate != null && viewModel.TrackTemplate.Id != 0)
            {
                viewModel.TrackRoutes.Clear();
                // ToList takes a snapshot, and each entry is copied into a new
                // TrackRouteViewModel, so page edits reach the template only when a button copies
                // TrackRoutes back.
                foreach (var trackRouteViewModel in viewModel.TrackTemplate.TrackRoutes.ToList())
                {
                    TrackRouteViewModel trackRoute = new TrackRouteViewModel();
                    trackRoute.TranslationDocTexts = translationKeyValues;
                    trackRoute.Id = trackRouteViewModel.Id;
                    trackRoute.DocName = trackRouteViewModel.DocName;
                    trackRoute.TrackTime = trackRouteViewModel.TrackTime;
                    trackRoute.Sequence = trackRouteViewModel.Sequence;
                    viewModel.TrackRoutes.Add(trackRoute);
                }
            }
            else
            {
                // Sequence numbers start at 1 and follow the dictionary's enumeration order.
                int sequence = 1;
                DateTime trackTime = DateTime.Now;
                foreach (var trackRouteText in viewModel.TrackRouteTexts)
                {
                    TrackRouteViewModel trackRoute = new TrackRouteViewModel();
                    trackRoute.TranslationDocTexts = translationKeyValues;
                    trackRoute.Id = 0;
                    trackRoute.DocName = trackRouteText.DocText;
                    trackRoute.Sequence = sequence++;
                    // Each entry is 10 days, 1 hour and 23 minutes after the previous one,
                    // counting from now. For example, starting at day D 08:00, the first entry is
                    // D+10 09:23 and the second is D+20 10:46.
                    trackTime = trackTime.AddDays(10).AddHours(1).AddMinutes(23);
                    trackRoute.TrackTime = trackTime;
                    viewModel.TrackRoutes.Add(trackRoute);
                }
            }
            // Run after the list is complete, because the flags depend on the final count.
            RefreshFirstLast();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

        }

        private void BtnReturnStartPrintPage_OnClick(object sender, RoutedEventArgs e)
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            // This is the same reference as viewModel.TrackTemplate, not a copy, so the route
            // replacement below is included in the serialized JSON.
            TrackTemplateViewModel copyTrackTemplateViewModel = viewModel.TrackTemplate;
            // The template's routes are replaced by the page's current entries, in collection
            // order, including any added, removed or moved ones.
            viewModel.TrackTemplate.TrackRoutes.Clear();
            foreach (var trackRouteViewModel in viewModel.TrackRoutes)
            {
                viewModel.TrackTemplate.TrackRoutes.Add(trackRouteViewModel);
            }
            if (copyTrackTemplateViewModel != null)
            {
                // Serialized under the same "PrintContentInfo" key that OnNavigatedTo reads.
                string content = JsonConvert.SerializeObject(copyTrackTemplateViewModel);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PrintContentInfo", content);
                UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackStartPrintPage.xaml", parameters);
            }
            else
            {
                UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackStartPrintPage.xaml", null);
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            if (this.trackStartPrintSaveDialog == null)
            {
                this.trackStartPrintSaveDialog = new TrackStartPrintSaveDialog(this);
            }
            // The routes are synced before the template becomes the dialog's DataContext, so the
            // dialog sees the edited list.
            viewModel.TrackTemplate.TrackRoutes.Clear();
            foreach (var trackRouteViewModel in viewModel.TrackRoutes)
            {
                viewModel.TrackTemplate.TrackRoutes.Add(trackRouteViewModel);
            }

            this.trackStartPrintSaveDialog.DataContext = viewModel.TrackTemplate;
            TrackDialogHost.Show(this.trackStartPrintSaveDialog);
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;

            if (this.trackStartPrintExecutorDialog == null)
            {
                this.trackStartPrintExecutorDialog = new TrackStartPrintExecutorDialog(this);
            }
            viewModel.TrackTemplate.TrackRoutes.Clear();
            foreach (var trackRouteViewModel in viewModel.TrackRoutes)
            {
                viewModel.TrackTemplate.TrackRoutes.Add(trackRouteViewModel);
            }
            // Assumes the executor dialog supplies its own TrackPrinterExecutorViewModel as
            // DataContext; the cast throws otherwise.
            TrackPrinterExecutorViewModel trackPrinterExecutorViewModel = (TrackPrinterExecutorViewModel)this.trackStartPrintExecutorDialog.DataContext;
            trackPrinterExecutorViewModel.TrackTemplate = viewModel.TrackTemplate;
            TrackDialogHost.Show(this.trackStartPrintExecutorDialog);
        }

        private void BtnAddRoute_OnClick(object sender, RoutedEventArgs e)
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;

            TrackRouteViewModel trackRouteViewModel = new TrackRouteViewModel();

            DateTime dateTime = DateTime.Now;

            int sequence = 0;
            if (viewModel.TrackRoutes.Count > 0)
            {
                // Picks the entry with the highest Sequence, which need not be the last item in
                // the collection.
                var lastTrackRouteViewModel = viewModel.TrackRoutes.OrderBy(x => x.Sequence).LastOrDefault();
                // Value throws if that entry has no TrackTime.
                dateTime = lastTrackRouteViewModel.TrackTime.Value;
                sequence = lastTrackRouteViewModel.Sequence;
            }
            // Example: if the highest entry is Sequence 3 at day D 12:00, the new entry gets
            // Sequence 4 at D+10 13:23. With an empty list, it gets Sequence 1 at now plus the
            // same offset.
            DateTime newDateTime = dateTime.AddDays(10).AddHours(1).AddMinutes(23);
            trackRouteViewModel.Sequence = sequence + 1;
            trackRouteViewModel.TrackTime = newDateTime;
            // DocName is left unset, and the entry is appended at the end of the collection.
            viewModel.TrackRoutes.Add(trackRouteViewModel);
            RefreshFirstLast();
        }

        /// <summary>
        /// Flags entries by their position in the collection, not by Sequence. Callers must rerun
        /// this after changing the collection for the flags to match.
        /// </summary>
        public void RefreshFirstLast()
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel) DataContext;
            // An empty list is left as is.
            if (viewModel.TrackRoutes.Count > 0)
            {
                int index = 0;
                foreach (var trackRoute in viewModel.TrackRoutes)
                {
                    // With a single entry this branch wins, so that entry gets FirstIndex true and
                    // LastIndex false.
                    if (index == 0)
                    {
                        trackRoute.FirstIndex = true;
                        trackRoute.LastIndex = false;
                    }
                    else if (index == viewModel.TrackRoutes.Count-1)
                    {
                        trackRoute.FirstIndex = false;
                        trackRoute.LastIndex = true;
                    }
                    else
                    {
                        trackRoute.FirstIndex = false;
                        trackRoute.LastIndex = false;
                    }

                    index++;
                }
            }
        }

        private void TrackStartPrintRoutePage_OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Returns null or whitespace input unchanged. Otherwise, it strips every occurrence of the
        /// placeholder written inside curly quotation marks.
        /// </summary>
        public string TranslateDocName(string docText)
        {
            if (string.IsNullOrWhiteSpace(docText))
            {
                return docText;
            }
            return docText.Replace("“#省市县镇”","");
        }

        public void DirectPrintTemplatePage()
        {
            // Navigates the same frame the other handlers use, passing no parameters.
            UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackPrintTemplatePage.xaml", null);
        }

        /// <summary>
        /// Sets every field on the loading dialog's view model before showing it, so the dialog
        /// reads this call's printer, template, ids and count.
        /// </summary>
        public void Print(string printerName, TrackTemplateViewModel trackTemplateViewModel,List<long> trackIdList,int printCount)
        {
            if (this.trackPrinterLoadingDialog == null)
            {
                this.trackPrinterLoadingDialog = new TrackPrinterLoadingDialog(this);
            }
            TrackPrinterLoadingViewModel trackPrinterLoadingViewModel = (TrackPrinterLoadingViewModel)this.trackPrinterLoadingDialog.DataContext;
            trackPrinterLoadingViewModel.PrintCount = printCount;
            trackPrinterLoadingViewModel.TrackTemplate = trackTemplateViewModel;
            trackPrinterLoadingViewModel.TrackPrintIdList = trackIdList;
            trackPrinterLoadingViewModel.PrintName = printerName;
            TrackDialogHost.Show(trackPrinterLoadingDialog);
        }

        /// <summary>
        /// Mirrors Print, but fills the failure dialog's view model with the same four values.
        /// </summary>
        public void PrintFailure(string printerName, TrackTemplateViewModel trackTemplateViewModel, List<long> trackIdList,int printCount)
        {
            if (this.trackPrinterFailureDialog == null)
            {
                this.trackPrinterFailureDialog = new TrackPrinterFailureDialog(this);
            }
            TrackPrinterFailureViewModel trackPrinterFailureViewModel = (TrackPrinterFailureViewModel)this.trackPrinterFailureDialog.DataContext;

            trackPrinterFailureViewModel.PrintCount = printCount;
            trackPrinterFailureViewModel.TrackPrintIdList = trackIdList;
            trackPrinterFailureViewModel.TrackTemplate = trackTemplateViewModel;
            trackPrinterFailureViewModel.PrintName = printerName;
            TrackDialogHost.Show(trackPrinterFailureDialog);
        }

        /// <summary>
        /// Only the template and count are passed; the completion dialog gets no printer name or id
        /// list.
        /// </summary>
        public void PrintComplete(TrackTemplateViewModel trackTemplateViewModel,int printCount)
        {
            if (this.trackPrinterCompleteDialog == null)
            {
                this.trackPrinterCompleteDialog = new TrackPrinterCompleteDialog(this);
            }
            TrackPrinterCompleteViewModel trackPrinterCompleteViewModel = (TrackPrinterCompleteViewModel) this.trackPrinterCompleteDialog.DataContext;
            
            trackPrinterCompleteViewModel.PrintCount = printCount;
            trackPrinterCompleteViewModel.TrackTemplate = trackTemplateViewModel;

            TrackDialogHost.Show(trackPrinterCompleteDialog);
        }

        private void BtnRouteUp_OnClick(object sender, RoutedEventArgs e)
        {
            //向上移
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            Button btn = (sender as Button);
            // The clicked button's DataContext is the route item it belongs to; any other value
            // makes the handler do nothing.
            TrackRouteViewModel trackRouteViewModel = btn.DataContext as TrackRouteViewModel;

            if (trackRouteViewModel != null)
            {
                // Finds the entry with the nearest lower Sequence, even if it is not the adjacent
                // item in the collection.
                var routes = viewModel.TrackRoutes.Where(x => x.Sequence < trackRouteViewModel.Sequence).ToList();
                if (routes != null)
                {
                    routes = routes.OrderByDescending(x => x.Sequence).ToList();
                }
                var tempTrackRouteViewModel = routes.FirstOrDefault();
                // For the entry with the lowest Sequence there is no neighbour, and nothing
                // changes.
                if (tempTrackRouteViewModel != null)
                {
                    viewModel.TrackRoutes.Remove(trackRouteViewModel);
                    int index = viewModel.TrackRoutes.IndexOf(tempTrackRouteViewModel);
                    // Inserting at the neighbour's index places the clicked entry just before it.
                    // Example: with Sequences 1,2,3, clicking 3 gives the order 1,3,2, and the
                    // swap below renumbers it 1,2,3.
                    viewModel.TrackRoutes.Insert(index,trackRouteViewModel);
                    // The two Sequence values are swapped so that numbering follows the new
                    // collection order.
                    var sequence = trackRouteViewModel.Sequence;
                    trackRouteViewModel.Sequence = tempTrackRouteViewModel.Sequence;
                    tempTrackRouteViewModel.Sequence = sequence;
                }
                
            }
        }

        private void BtnRouteDown_OnClick(object sender, RoutedEventArgs e)
        {
            //向下移
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            Button btn = (sender as Button);
            TrackRouteViewModel trackRouteViewModel = btn.DataContext as TrackRouteViewModel;

            if (trackRouteViewModel != null)
            {
                // Finds the entry with the nearest higher Sequence; for the highest entry there is
                // none, and nothing changes.
                var routes = viewModel.TrackRoutes.Where(x => x.Sequence > trackRouteViewModel.Sequence).ToList();
                if (routes != null)
                {
                    routes = routes.OrderBy(x => x.Sequence).ToList();
                }
                var tempTrackRouteViewModel = routes.FirstOrDefault();
                if (tempTrackRouteViewModel != null)
                {
                    viewModel.TrackRoutes.Remove(trackRouteViewModel);
                    // The index is taken after removal, so it reflects the shortened list.
                    int index = viewModel.TrackRoutes.IndexOf(tempTrackRouteViewModel);
                    // If the neighbour is now last, the clicked entry is appended; otherwise, it
                    // is inserted just after the neighbour.
                    if (index == viewModel.TrackRoutes.Count-1)
                    {
                        viewModel.TrackRoutes.Add(trackRouteViewModel);
                    }
                    else
                    {
                        viewModel.TrackRoutes.Insert(index+1, trackRouteViewModel);
                    }
                    // The Sequence values are swapped as in the up handler. Example: with
                    // Sequences 1,2,3, clicking 1 gives the order 2,1,3, renumbered as 1,2,3.
                    var sequence = trackRouteViewModel.Sequence;
                    trackRouteViewModel.Sequence = tempTrackRouteViewModel.Sequence;
                    tempTrackRouteViewModel.Sequence = sequence;
                }

            }
        }

        private void BtnRouteClose_OnClick(object sender, RoutedEventArgs e)
        {
            TrackStartPrintRouteViewModel viewModel = (TrackStartPrintRouteViewModel)DataContext;
            Button btn = (sender as Button);
            TrackRouteViewModel trackRouteViewModel = btn.DataContext as TrackRouteViewModel;

            if (trackRouteViewModel != null)
            {
                viewModel.TrackRoutes.Remove(trackRouteViewModel);
                // The remaining entries are renumbered from 1 in collection order. Example:
                // removing Sequence 2 from 1,2,3 leaves the entries numbered 1,2.
                int index = 1;
                viewModel.TrackRoutes.Remove(trackRouteViewModel);

                foreach (var routeViewModel in viewModel.TrackRoutes)
                {
                    routeViewModel.Sequence = index++;
                }
            }

        }
    }
}
