/*
 * Main window of the mapper: it shows an introductory notice when created, and each button handler
 * opens one of the application's other windows. The notice describes the two ways to begin,
 * creating new data stores or loading existing ones, and warns that vocabulary lookups need an
 * internet connection.
 */
namespace UniversalMapper_05
{
    using System.Windows;
    using System.Windows.Controls;
    using UniversalMapper_05;

    public partial class Window1 : Window
    {
        /// <summary>
        /// Shown once, from the constructor.
        /// </summary>
        string introMessage = "Welcome to the Universal Mapper. \n\nThis application was developed by the Harborview Surveillance Lab,\nin collaboration with the Riverbend Wellness Bureau\n\nThe developers make no claims to the accuracy or reliability of \nthis application, and are not responsible for bugs that are discovered \nduring its use (though if you let us know, we will endeavor to make fixes).\n\nThis was developed as a project by informaticists at the\nHarborview Surveillance Lab, and is being made available \nfor public use at no cost. For more info, see http://info.example\n\nTo begin using this tool, you can either create new data stores \nfor use (Manage Data Stores), or select existing data stores \n(Load Data Stores) and begin mapping.\nMapped stores can be exported to an access database when completed \n(Manage Data Stores). \n\nThis application accesses the PHIN VADS service, found at \nhttp://phinvads.cdc.gov/vads/SearchVocab.action, \nSo be sure to have an internet connection available if this feature\nis to be used.";


        /// <summary>
        /// InitializeComponent runs first so the controls exist; MessageBox.Show is modal, so
        /// construction waits until the user dismisses the notice, which therefore appears before
        /// this window is shown.
        /// </summary>
        public Window1()
        {
            this.InitializeComponent();
            MessageBox.Show(introMessage);
        }

        /// <summary>
        /// Each handler creates a fresh window and opens it with Show, which does not block, so
        /// clicking twice opens two separate copies and this window stays usable.
        /// </summary>
        private void CreateLocal(object sender, RoutedEventArgs e)
        {
            Window2 newwin = new Window2();
            newwin.Show();
        }

        private void CreateStandard(object sender, RoutedEventArgs e)
        {
            Window3 newwin = new Window3();
            newwin.Show();
        }


        private void UseVads(object sender, RoutedEventArgs e)
        {
            Window5 newwin = new Window5();
            newwin.Show();
        }

        /// <summary>
        /// Window6 lets the user pick the local and standard XML files and stores their paths on
        /// App.Sources when it closes.
        /// </summary>
        private void ChooseData(object sender, RoutedEventArgs e)
        {
            Window6 newwin = new Window6();
            newwin.Show();
        }

        private void MapData(object sender, RoutedEventArgs e)
        {
            Window7 newwin = new Window7();
            newwin.Show();
        }

        private void ExportData(object sender, RoutedEventArgs e)
        {
            Window8 newwin = new Window8();
            newwin.Show();
        }



    }
}
