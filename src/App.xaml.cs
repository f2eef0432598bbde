/*
 * Starts the WPF application on Window1 and keeps one SourceData object that all windows share.
 */
namespace UniversalMapper_05
{
    using System;
    using System.Windows;

    public class App : Application
    {
        /// <summary>
        /// Windows reach it through (App)Application.Current, for example to store chosen file
        /// paths.
        /// </summary>
        public SourceData Sources = new SourceData();

        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// WPF needs a single-threaded apartment UI thread.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }

}
