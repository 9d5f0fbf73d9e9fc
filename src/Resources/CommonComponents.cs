namespace LanmeLia.Resources
{
    /// <summary>
    ///     The common components styles.
    /// </summary>
    public partial class CommonComponents : ResourceDictionary
    {
        public CommonComponents()
        {
            // Loads this dictionary's XAML entries; skipping the call leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
