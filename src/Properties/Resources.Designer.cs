using System.Resources;

namespace App.Updater.Properties
{
    /// <summary>
    /// The display texts of Resources.resx, read through App.Updater.Resources.GetString.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("App.Updater.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
    }
}
