using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public static class NORRALINResources
    {
        /// <summary>
        /// Adds the shared resources the views resolve by key.
        /// </summary>
        public static void InitialiseResources(ResourceDictionary resources)
        {
            resources["BooleanToVisibilityConverter"] = new BooleanToVisibilityConverter();
        }
    }
}
